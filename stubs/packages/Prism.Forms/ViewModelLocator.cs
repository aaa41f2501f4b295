// Stand-in for Prism.Forms: Prism.Mvvm.ViewModelLocator (attached AutowireViewModel), also reachable as Prism.Navigation.Xaml.ViewModelLocator as one XAML names it.
using Xamarin.Forms;

namespace Prism.Mvvm
{
    public static class ViewModelLocator
    {
        public static readonly BindableProperty AutowireViewModelProperty =
            BindableProperty.CreateAttached("AutowireViewModel", typeof(bool?), typeof(ViewModelLocator), null, propertyChanged: OnAutowireViewModelChanged);

        public static bool? GetAutowireViewModel(BindableObject bindable) => (bool?)bindable.GetValue(AutowireViewModelProperty);

        public static void SetAutowireViewModel(BindableObject bindable, bool? value) => bindable.SetValue(AutowireViewModelProperty, value);

        static void OnAutowireViewModelChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if ((bool?)newValue == true) ViewModelLocationProvider.AutoWireViewModelChanged(bindable, (view, viewModel) => ((BindableObject)view).BindingContext = viewModel);
        }
    }
}

namespace Prism.Navigation.Xaml
{
    public static class ViewModelLocator
    {
        public static readonly BindableProperty AutowireViewModelProperty = Mvvm.ViewModelLocator.AutowireViewModelProperty;

        public static bool? GetAutowireViewModel(BindableObject bindable) => Mvvm.ViewModelLocator.GetAutowireViewModel(bindable);

        public static void SetAutowireViewModel(BindableObject bindable, bool? value) => Mvvm.ViewModelLocator.SetAutowireViewModel(bindable, value);
    }
}
