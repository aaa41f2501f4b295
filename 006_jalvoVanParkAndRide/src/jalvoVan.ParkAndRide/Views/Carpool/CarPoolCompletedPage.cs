/*
 * Code-behind for the completed-carpool page: each time it appears it clears the list's source,
 * gives the view model a fresh collection and placeholder data, then queues the view model's Init.
 * Errors are reported to analytics. The back button is routed to the view model.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace jalvoVan.ParkAndRide.Views.Carpool
{
    public partial class CarPoolCompletedPage : ContentPage
    {
        public CarPoolCompletedPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            try
            {
                // Detaches the old source so the list drops previous rows before the collection is
                // replaced.
                completedRidesListView.ItemsSource = null;
                (BindingContext as ViewModels.Carpool.CarpoolCompletedViewModel).CompletedRides = new System.Collections.ObjectModel.ObservableCollection<Models.Carpool.GetUserCarpoolCompletedData>();
                (BindingContext as ViewModels.Carpool.CarpoolCompletedViewModel).LoadPlaceHolderData();

                // Init is queued rather than awaited, so OnAppearing returns first while the
                // placeholder data is in place.
                Device.BeginInvokeOnMainThread(async () => await (BindingContext as ViewModels.Carpool.CarpoolCompletedViewModel).Init());
            }
            catch (Exception e)
            {
                Core.CustomException.AnalyticsSingleton.GetInstance.Analyze(e);
            }
        }

        protected override bool OnBackButtonPressed()
        {

            (BindingContext as ViewModels.Carpool.CarpoolCompletedViewModel).GoBackMethod();
            // Returning true suppresses the platform's default back navigation, leaving
            // GoBackMethod in control.
            return true;
        }
    }
}
