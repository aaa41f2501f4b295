/*
 * Code-behind for a Xamarin.Forms page of accepted carpool rides, which casts its BindingContext
 * to CarpoolAcceptedViewModel throughout. Each time the page appears it resets the ride list,
 * loads placeholder data and starts the view model's Init in the background. On UWP only, choosing
 * a date pushes formatted date strings into the view model and reloads the rides.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using jalvoVan.Core.DateConstants;
using jalvoVan.ParkAndRide.ViewModels.Carpool;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.ParkAndRide.Views.Carpool
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CarPoolAcceptedPage : ContentPage
    {
        public CarPoolAcceptedPage()
        {
            InitializeComponent();
            // Set once at construction, so the limit is a month from when the page was created,
            // not from each visit.
            DatePicker.MaximumDate = DateTime.Now.AddMonths(1);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                activeRidesListView.ItemsSource = null;
                (BindingContext as CarpoolAcceptedViewModel).ActiveRides = new System.Collections.ObjectModel.ObservableCollection<Models.Carpool.GetUserCarpoolAcceptedData>();
                (BindingContext as CarpoolAcceptedViewModel).LoadPlaceHolderData();
                // Not awaited, so OnAppearing returns at once, and the catch below covers only the
                // synchronous steps.
                Task.Run(() => (BindingContext as CarpoolAcceptedViewModel).Init());
            }
            catch (Exception e)
            {
                Core.CustomException.AnalyticsSingleton.GetInstance.Analyze(e);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            (BindingContext as CarpoolAcceptedViewModel).GoBackMethod();
            // Returning true stops the default back navigation; GoBackMethod decides what happens
            // instead.
            return true;
        }

        private void FutureDatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            // On every other platform this handler does nothing.
            if(Device.RuntimePlatform == "UWP")
            {
                DatePicker picker = sender as DatePicker;
                DateTime dateSelected;
                // Formats and reparses the date with one format; if parsing fails the picker keeps
                // its date.
                if (DateTime.TryParseExact(e.NewDate.ToString(DateFormats.ddmmyyyyString), 
                    DateFormats.ddmmyyyyString, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out dateSelected))
                {
                    picker.Date = dateSelected;
                }
                Device.BeginInvokeOnMainThread(() =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        (BindingContext as CarpoolAcceptedViewModel).DepartDateLabel = picker.Date.ToString(DateFormats.ddmmyyyyString);
                        (BindingContext as CarpoolAcceptedViewModel).APIDepartDate = picker.Date.ToString(DateFormats.yyyymmddString);
                        (BindingContext as CarpoolAcceptedViewModel).EnableDepartDatePickerCommand = false;
                        // The continuation clears IsBusy whether the ride reload succeeded or
                        // faulted.
                        IsBusy = true;
                        await Task.Run(() => { (BindingContext as CarpoolAcceptedViewModel).GetCarpoolActiveRides(); }).
                       ContinueWith((t1) =>
                        {
                            Device.BeginInvokeOnMainThread(() => IsBusy = false);
                        });
                    });
                });
            }
        }
    }
}
