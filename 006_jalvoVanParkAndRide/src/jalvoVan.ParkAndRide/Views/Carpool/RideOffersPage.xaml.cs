/*
 * Builds the page from its compiled XAML and, each time it appears, calls Init on the
 * RideOffersViewModel set as its binding context.
 */
using jalvoVan.ParkAndRide.ViewModels.Carpool;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.ParkAndRide.Views.Carpool
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RideOffersPage : ContentPage
    {
        public RideOffersPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs on every appearance, so Init repeats on each return; the binding context must
        /// already be a RideOffersViewModel.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            (BindingContext as RideOffersViewModel).Init();
        }
    }
}
