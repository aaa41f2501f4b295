/*
 * Code-behind for a Xamarin.Forms page that loads its markup and initializes its bound
 * ride-request view model each time the page appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.ParkAndRide.Views.Carpool
{
    public partial class RideRequestsPage : ContentPage
    {
        public RideRequestsPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs on every appearance, not just the first, so Init executes again on each return;
        /// BindingContext must already be a RideRequestsViewModel.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            (BindingContext as ViewModels.Carpool.RideRequestsViewModel).Init();
        }
    }
}
