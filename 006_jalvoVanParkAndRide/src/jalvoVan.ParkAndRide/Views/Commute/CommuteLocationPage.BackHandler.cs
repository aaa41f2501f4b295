/*
 * Overrides this XAML-compiled page's back-button hook while keeping the default Xamarin.Forms
 * behavior.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace jalvoVan.ParkAndRide.Views.Commute
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommuteLocationPage : ContentPage
    {
        protected override bool OnBackButtonPressed()
        {
            // Returning the base result lets normal back navigation proceed, while returning true
            // would suppress it.
            return base.OnBackButtonPressed();
        }
    }
}
