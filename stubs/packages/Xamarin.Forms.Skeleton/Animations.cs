// Stand-in for Xamarin.Forms.Skeleton: the skeleton animations (kept as their kind; a console screen plays none) and the {sk:DefaultAnimation} markup extension.
using System;
using Xamarin.Forms.Skeleton.Animations;
using Xamarin.Forms.Xaml;

namespace Xamarin.Forms.Skeleton.Animations
{
    public enum AnimationTypes { Beat, Fade, Shimmer }

    public abstract class BaseAnimation { }

    public class DefaultAnimation : BaseAnimation
    {
        public DefaultAnimation(AnimationTypes animationType) { AnimationType = animationType; }

        public AnimationTypes AnimationType { get; }
    }
}

namespace Xamarin.Forms.Skeleton
{
    [ContentProperty(nameof(Source))]
    public class DefaultAnimationExtension : IMarkupExtension<BaseAnimation>
    {
        public AnimationTypes Source { get; set; }

        public BaseAnimation ProvideValue(IServiceProvider serviceProvider) => new DefaultAnimation(Source);

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }
}
