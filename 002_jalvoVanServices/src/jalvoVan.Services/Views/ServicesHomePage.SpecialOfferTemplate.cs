/*
 * Builds, in code, the item template for the special-offer list: a view cell holding an image
 * inside a rounded frame, with a half-opaque title strip laid over it in an absolute layout. Each
 * item's image source, title text and skeleton busy state are bound to SpecialImagePath,
 * SpecialOfferingName and ShowShimmer on the item's binding context. While ShowShimmer is true,
 * the skeleton library plays a fade animation over a grey background. Colors and styles are looked
 * up first in the page's resources, then in the application's.
 */
using System.Collections.Generic;
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Skeleton;
using Xamarin.Forms.Skeleton.Animations;
using Xamarin.Forms.Xaml;
using Skeleton = Xamarin.Forms.Skeleton.Skeleton;

namespace jalvoVan.Services.Views {
    
    
    /// <summary>
    /// ServicesHomePage
    /// </summary>
    public partial class ServicesHomePage : global::Xamarin.Forms.ContentPage {

        /// <summary>
        /// Opaque grey used as the skeleton background on both the image frame and the image while
        /// they are busy.
        /// </summary>
        private static readonly Color ShimmerColor = new Color(0.733333349227905D, 0.733333349227905D, 0.733333349227905D, 1D);
        
        private object LoadDataTemplate() {
            var imageFrame = new Frame {
                HasShadow = false,
                CornerRadius = 4F,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                HeightRequest = 100D,
                WidthRequest = 200D,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // Marks the frame as a skeleton parent of the image it contains.
            imageFrame.SetValue(Skeleton.IsParentProperty, true);
            imageFrame.SetBinding(Skeleton.IsBusyProperty, "ShowShimmer");
            imageFrame.SetValue(Skeleton.AnimationProperty, CreateFadeAnimation());
            imageFrame.SetValue(Skeleton.BackgroundColorProperty, ShimmerColor);

            var image = new CachedImage {
                Aspect = Aspect.AspectFill,
                HeightRequest = 100D,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 200D,
                Margin = new Thickness(0, 0, 0, 0),
                BackgroundColor = (Color)FindTemplateResource("WhiteColor"),
                DownsampleToViewSize = true
            };
            image.SetBinding(CachedImage.SourceProperty, "SpecialImagePath");
            // The string is converted the same way XAML would convert it, giving the image source
            // shown while the bound source loads.
            image.SetValue(CachedImage.LoadingPlaceholderProperty, new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("image_placeholder.png"));
            image.SetBinding(Skeleton.IsBusyProperty, "ShowShimmer");
            image.SetValue(Skeleton.AnimationProperty, CreateFadeAnimation());
            image.SetValue(Skeleton.BackgroundColorProperty, ShimmerColor);
            imageFrame.Content = image;

            var titleFrame = new Frame {
                BackgroundColor = (Color)FindTemplateResource("BlackColor"),
                Opacity = 0.5D,
                CornerRadius = 0F,
                HeightRequest = 30D,
                WidthRequest = 100D,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start
            };
            titleFrame.SetBinding(Skeleton.IsBusyProperty, "ShowShimmer");
            titleFrame.SetValue(Skeleton.AnimationProperty, CreateFadeAnimation());
            // Hide is set only on the title strip, so while busy the strip is hidden rather than
            // given a shimmer background like the image.
            titleFrame.SetValue(Skeleton.HideProperty, true);

            var titleLabel = new Label {
                LineBreakMode = LineBreakMode.TailTruncation,
                Style = (Style)FindTemplateResource("Font14_label_WhiteBold")
            };
            titleLabel.SetBinding(Label.TextProperty, "SpecialOfferingName");
            titleFrame.Content = titleLabel;

            // Neither child is given bounds, so both sit at the layout's origin and the title
            // strip covers the image's top-left corner.
            var layout = new AbsoluteLayout();
            layout.Children.Add(imageFrame);
            layout.Children.Add(titleFrame);
            // Each call builds a new view tree, so list items never share controls or animation
            // objects.
            return new ViewCell { View = layout };
        }

        /// <summary>
        /// Gets a fade animation from the library's markup extension, passing no service provider;
        /// each skeleton view makes its own call.
        /// </summary>
        private static BaseAnimation CreateFadeAnimation() {
            var extension = new DefaultAnimationExtension { Source = AnimationTypes.Fade };
            return ((IMarkupExtension<BaseAnimation>)extension).ProvideValue(null);
        }

        /// <summary>
        /// Matches StaticResource lookup order, where page resources win over application
        /// resources. A missing key throws KeyNotFoundException naming the key, so a misspelled
        /// style fails when the template is built.
        /// </summary>
        private object FindTemplateResource(string key) {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            throw new KeyNotFoundException("StaticResource not found for key " + key);
        }
    }
}
