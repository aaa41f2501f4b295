// Stand-in for Xamarin.Forms.Skeleton: the Skeleton attached properties, stored on the views for the screen to read, and SkeletonLayout.
using Xamarin.Forms.Skeleton.Animations;

namespace Xamarin.Forms.Skeleton
{
    public static class Skeleton
    {
        public static readonly BindableProperty IsParentProperty = BindableProperty.CreateAttached("IsParent", typeof(bool), typeof(View), false);
        /// <summary>
        /// This stub only stores IsBusy. The library's property-changed handler, which starts or
        /// stops the skeleton animation when the value changes, is absent, so setting IsBusy
        /// changes nothing visible.
        /// </summary>
        public static readonly BindableProperty IsBusyProperty = BindableProperty.CreateAttached("IsBusy", typeof(bool), typeof(View), false);
        public static readonly BindableProperty HideProperty = BindableProperty.CreateAttached("Hide", typeof(bool), typeof(View), false);
        public static readonly BindableProperty BackgroundColorProperty = BindableProperty.CreateAttached("BackgroundColor", typeof(Color), typeof(View), Color.Default);
        public static readonly BindableProperty AnimationProperty = BindableProperty.CreateAttached("Animation", typeof(BaseAnimation), typeof(View), null);

        public static void SetIsParent(BindableObject bindable, bool value) => bindable.SetValue(IsParentProperty, value);
        public static bool GetIsParent(BindableObject bindable) => (bool)bindable.GetValue(IsParentProperty);
        public static void SetIsBusy(BindableObject bindable, bool value) => bindable.SetValue(IsBusyProperty, value);
        public static bool GetIsBusy(BindableObject bindable) => (bool)bindable.GetValue(IsBusyProperty);
        public static void SetHide(BindableObject bindable, bool value) => bindable.SetValue(HideProperty, value);
        public static bool GetHide(BindableObject bindable) => (bool)bindable.GetValue(HideProperty);
        public static void SetBackgroundColor(BindableObject bindable, Color value) => bindable.SetValue(BackgroundColorProperty, value);
        public static Color GetBackgroundColor(BindableObject bindable) => (Color)bindable.GetValue(BackgroundColorProperty);
        public static void SetAnimation(BindableObject bindable, BaseAnimation value) => bindable.SetValue(AnimationProperty, value);
        public static BaseAnimation GetAnimation(BindableObject bindable) => (BaseAnimation)bindable.GetValue(AnimationProperty);
    }

    public class SkeletonLayout : ContentView
    {
        public static readonly BindableProperty IsRunningProperty = BindableProperty.Create(nameof(IsRunning), typeof(bool), typeof(SkeletonLayout), false);

        public bool IsRunning
        {
            get => (bool)GetValue(IsRunningProperty);
            set => SetValue(IsRunningProperty, value);
        }
    }
}
