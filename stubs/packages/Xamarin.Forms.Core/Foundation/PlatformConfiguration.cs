// Stand-in for Xamarin.Forms (Xamarin.Forms.Core): platform-specifics (IConfigPlatform, IPlatformElementConfiguration, Android/iOS markers, AndroidSpecific and iOSSpecific calls); they only store their values.
using System;

namespace Xamarin.Forms
{
    public interface IConfigPlatform { }

    public interface IConfigElement<out T> where T : Element
    {
        T Element { get; }
    }

    public interface IPlatformElementConfiguration<out TPlatform, out TElement> : IConfigElement<TElement>
        where TPlatform : IConfigPlatform where TElement : Element { }

    public interface IElementConfiguration<out TElement> where TElement : Element
    {
        IPlatformElementConfiguration<T, TElement> On<T>() where T : IConfigPlatform;
    }

    static class PlatformConfigurationRegistry<TElement> where TElement : Element
    {
        sealed class Configuration<TPlatform> : IPlatformElementConfiguration<TPlatform, TElement> where TPlatform : IConfigPlatform
        {
            public Configuration(TElement element) { Element = element; }
            public TElement Element { get; }
        }

        /// <summary>
        /// Each call wraps the element in a new configuration object. Xamarin.Forms instead keeps
        /// one configuration per platform for each element and returns that same object on later
        /// On&lt;T&gt;() calls. Either way, the values end up stored on the element itself.
        /// </summary>
        public static IPlatformElementConfiguration<TPlatform, TElement> For<TPlatform>(TElement element) where TPlatform : IConfigPlatform
            => new Configuration<TPlatform>(element);
    }
}

namespace Xamarin.Forms.PlatformConfiguration
{
    public sealed class Android : IConfigPlatform { }
    public sealed class iOS : IConfigPlatform { }
    public sealed class Windows : IConfigPlatform { }
}

namespace Xamarin.Forms.PlatformConfiguration.AndroidSpecific
{
    using FormsApplication = Xamarin.Forms.Application;

    public enum WindowSoftInputModeAdjust { Pan, Resize, Unspecified }

    public static class Application
    {
        public static readonly BindableProperty WindowSoftInputModeAdjustProperty = BindableProperty.CreateAttached("WindowSoftInputModeAdjust", typeof(WindowSoftInputModeAdjust), typeof(Application), WindowSoftInputModeAdjust.Pan);

        public static WindowSoftInputModeAdjust GetWindowSoftInputModeAdjust(BindableObject element) => (WindowSoftInputModeAdjust)element.GetValue(WindowSoftInputModeAdjustProperty);
        public static void SetWindowSoftInputModeAdjust(BindableObject element, WindowSoftInputModeAdjust value) => element.SetValue(WindowSoftInputModeAdjustProperty, value);

        public static IPlatformElementConfiguration<Android, FormsApplication> UseWindowSoftInputModeAdjust(this IPlatformElementConfiguration<Android, FormsApplication> config, WindowSoftInputModeAdjust value)
        {
            SetWindowSoftInputModeAdjust(config.Element, value);
            return config;
        }

        public static WindowSoftInputModeAdjust GetWindowSoftInputModeAdjust(this IPlatformElementConfiguration<Android, FormsApplication> config) => GetWindowSoftInputModeAdjust(config.Element);
    }

    public static class TabbedPage
    {
        public static readonly BindableProperty IsSwipePagingEnabledProperty = BindableProperty.CreateAttached("IsSwipePagingEnabled", typeof(bool), typeof(TabbedPage), true);
        public static readonly BindableProperty IsSmoothScrollEnabledProperty = BindableProperty.CreateAttached("IsSmoothScrollEnabled", typeof(bool), typeof(TabbedPage), true);
        /// <summary>
        /// This stub accepts any int, including negative ones. Xamarin.Forms validates this
        /// property, so setting a negative limit there throws ArgumentException.
        /// </summary>
        public static readonly BindableProperty OffscreenPageLimitProperty = BindableProperty.CreateAttached("OffscreenPageLimit", typeof(int), typeof(TabbedPage), 3);

        public static bool GetIsSwipePagingEnabled(BindableObject element) => (bool)element.GetValue(IsSwipePagingEnabledProperty);
        public static void SetIsSwipePagingEnabled(BindableObject element, bool value) => element.SetValue(IsSwipePagingEnabledProperty, value);
        public static bool GetIsSmoothScrollEnabled(BindableObject element) => (bool)element.GetValue(IsSmoothScrollEnabledProperty);
        public static void SetIsSmoothScrollEnabled(BindableObject element, bool value) => element.SetValue(IsSmoothScrollEnabledProperty, value);
        public static int GetOffscreenPageLimit(BindableObject element) => (int)element.GetValue(OffscreenPageLimitProperty);
        public static void SetOffscreenPageLimit(BindableObject element, int value) => element.SetValue(OffscreenPageLimitProperty, value);
    }
}

namespace Xamarin.Forms.PlatformConfiguration.iOSSpecific
{
    using FormsPage = Xamarin.Forms.Page;

    public static class Page
    {
        public static readonly BindableProperty UseSafeAreaProperty = BindableProperty.CreateAttached("UseSafeArea", typeof(bool), typeof(Page), false);

        public static bool GetUseSafeArea(BindableObject element) => (bool)element.GetValue(UseSafeAreaProperty);
        public static void SetUseSafeArea(BindableObject element, bool value) => element.SetValue(UseSafeAreaProperty, value);

        public static IPlatformElementConfiguration<iOS, FormsPage> SetUseSafeArea(this IPlatformElementConfiguration<iOS, FormsPage> config, bool value)
        {
            SetUseSafeArea(config.Element, value);
            return config;
        }
    }
}
