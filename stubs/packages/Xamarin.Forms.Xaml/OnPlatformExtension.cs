// Stand-in for Xamarin.Forms (Xamarin.Forms.Xaml): OnPlatformExtension ({OnPlatform Android=…, iOS=…, UWP=…, Default=…}).
using System;

namespace Xamarin.Forms.Xaml
{
    [ContentProperty("Default")]
    public class OnPlatformExtension : IMarkupExtension
    {
        public object Default { get; set; }
        public object Android { get; set; }
        public object iOS { get; set; }
        public object UWP { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // Only Android, iOS and UWP are checked here. The Xamarin.Forms extension also has
            // values for further platforms such as macOS and Tizen.
            var value = Device.RuntimePlatform == "Android" ? Android : Device.RuntimePlatform == "iOS" ? iOS : Device.RuntimePlatform == "UWP" ? UWP : null;
            var target = serviceProvider?.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;
            if (value == null) value = Default;
            if (value == null) return target?.TargetProperty is BindableProperty bp ? bp.DefaultValue : null;
            return XamlLoader.ConvertForTarget(value, serviceProvider as XamlServiceProvider, target?.TargetProperty as BindableProperty);
        }
    }
}
