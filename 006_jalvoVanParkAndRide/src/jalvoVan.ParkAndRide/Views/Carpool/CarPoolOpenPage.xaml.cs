/*
 * Code-behind for an open-carpool-rides page that hands its work to the CarPoolOpenViewModel held
 * in BindingContext. Each time the page appears, it clears the list and shows placeholder data,
 * then starts the view model's Init on a background task without awaiting it. On UWP, picking a
 * date normalizes it, stores display and API forms on the view model, and reloads ride offers off
 * the UI thread.
 */
using System;
using System.Threading.Tasks;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.DateConstants;
using jalvoVan.ParkAndRide.ViewModels.Carpool;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.ParkAndRide.Views.Carpool
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CarPoolOpenPage : ContentPage
    {
        public CarPoolOpenPage()
        {
            InitializeComponent();
            // Dates can be picked up to one month after the moment the page is constructed.
            DatePicker.MaximumDate = DateTime.Now.AddMonths(1);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                openridesListView.ItemsSource = null;
                (BindingContext as CarPoolOpenViewModel).OpenRides = new System.Collections.ObjectModel.ObservableCollection<Models.Carpool.GetUserCarpoolOpenData>();
                (BindingContext as CarPoolOpenViewModel).LoadPlaceHolderData();
                Task.Run(() => {
                    return (BindingContext as CarPoolOpenViewModel).Init();
                });
            }
            catch (Exception ex)
            {
                // Only exceptions thrown before the background task starts reach this handler,
                // because the task is not awaited.
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            (BindingContext as CarPoolOpenViewModel).GoBackMethod();
            // Returning true stops the default back navigation, so the view model's GoBackMethod
            // decides what happens.
            return true;
        }

        void FutureDatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            if (Device.RuntimePlatform == "UWP")
            {
                var picker = sender as DatePicker;
                DateTime result;
                // Formats and re-parses the date with the same format, and the picker date is left
                // as it is if parsing fails.
                if (DateTime.TryParseExact(e.NewDate.ToString(DateFormats.ddmmyyyyString), DateFormats.ddmmyyyyString, System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat, System.Globalization.DateTimeStyles.None, out result))
                {
                    picker.Date = result;
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        (BindingContext as CarPoolOpenViewModel).DepartDateLabel = picker.Date.ToString(DateFormats.ddmmyyyyString);
                        (BindingContext as CarPoolOpenViewModel).APIDepartDate = picker.Date.ToString(DateFormats.yyyymmddString);
                        (BindingContext as CarPoolOpenViewModel).EnableDepartDatePickerCommand = false;
                        IsBusy = true;
                        // The continuation runs whether GetCarpoolRideOffers succeeds or throws,
                        // so the view model's IsBusy is cleared in both cases.
                        await Task.Run(() => {
                            (BindingContext as CarPoolOpenViewModel).GetCarpoolRideOffers();
                        }).ContinueWith((t1) => { 
                            (BindingContext as CarPoolOpenViewModel).IsBusy = false;
                        });
                    });
                });

            }
        }
    }
}
