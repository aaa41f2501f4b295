/*
 * Runs a carpool home screen with four tabs whose captions show a chosen date, and keeps that date
 * in step with the CarpoolMainViewModel set as BindingContext. On appearing it shares its scroll
 * view through ParkAndRideAppData and replaces empty ride collections. Depending on the
 * isFromLocation flag, it then either starts the view model's Init in the background or resets the
 * captions to today. On disappearing it copies the view model's locations and date strings into
 * ParkAndRideAppData, so a later appearance can restore the captions. On UWP, a date picked from
 * the picker or the calendar popup updates the view model's date fields and calls
 * CallHomeScreenAPIs.
 */
using jalvoVan.Core;
using jalvoVan.Core.Controls;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Popups;
using jalvoVan.Core.Resources;
using jalvoVan.ParkAndRide.Models.Carpool;
using jalvoVan.ParkAndRide.ViewModels.Carpool;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace jalvoVan.ParkAndRide.Views.Carpool
{
    public partial class CarpoolMainPage : ContentPage
    {
        public CarpoolMainPage()
        {
            InitializeComponent();
            // The picker cannot go beyond one month from now, the same upper bound the calendar
            // popup uses further down.
            DatePicker.MaximumDate = DateTime.Now.AddMonths(1);
            // Any dashes produced by the ddmmyyyyString format become slashes, so every caption
            // shows the date with slashes.
            string str = DateTime.Now.ToString(DateConstants.DateFormats.ddmmyyyyString).Replace("-", "/");
            activeRidesTab.Caption = "My planned rides for  " + str;
            openRidesTab.Caption = "My requests & offers for " + str;
            availableRidesTab.Caption = "Driver ride offers for " + str;
            availableRidesTab2.Caption = "Passenger ride offers for " + str;
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // These shared flags are cleared on leaving, so the next appearance uses defaults
            // unless other code sets them again first.
            ParkAndRideAppData.GetInstance.TabName = "";
            ParkAndRideAppData.GetInstance.isFromLocation = false;
            CoreAppData.IsFromHamburgerMenuPR = false;
            try
            {
                // The type check guards the casts below; if BindingContext is another type,
                // nothing is stored.
                if (BindingContext is CarpoolMainViewModel)
                {
                    ParkAndRideAppData.GetInstance.FromLocationHome = (BindingContext as CarpoolMainViewModel).FromLocationString;
                    ParkAndRideAppData.GetInstance.ToLocationHome = (BindingContext as CarpoolMainViewModel).ToLocationString;

                    // Both forms of the date are kept: the API form for requests and the UI form,
                    // which OnAppearing reads back into the tab captions.
                    ParkAndRideAppData.GetInstance.DateStringHome = (BindingContext as CarpoolMainViewModel).APIDepartDate;
                    ParkAndRideAppData.GetInstance.DateStringHomeUI = (BindingContext as CarpoolMainViewModel).DepartDateLabel;
                }
            }
            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // Other code can reach this scroll view through the shared app data; here it is
                // reset to the top without animation.
                ParkAndRideAppData.GetInstance.HomescreenScroll = scroll;
                scroll.ScrollToAsync(0, 0, false);
                ParkAndRideAppData.GetInstance.TabName = AppResources.HomeTitle;
                // Each of these four blocks handles one tab's list: when its collection is empty,
                // the list view's source is detached and a new empty collection is assigned to the
                // view model property.
                if ((BindingContext as CarpoolMainViewModel).ActiveRides.Count == 0)
                {
                    homepageActiveRidesListView.ItemsSource = null;
                    (BindingContext as CarpoolMainViewModel).ActiveRides = new ObservableCollection<GetUserCarpoolAcceptedData>();
                }
                if ((BindingContext as CarpoolMainViewModel).OpenRides.Count == 0)
                {
                    homepageRideOffersListView.ItemsSource = null;
                    (BindingContext as CarpoolMainViewModel).OpenRides = new ObservableCollection<GetUserCarpoolOpenData>();
                }
                if ((BindingContext as CarpoolMainViewModel).Carpool.Count == 0)
                {
                    homepageAvailableRidesListView.ItemsSource = null;
                    (BindingContext as CarpoolMainViewModel).Carpool = new ObservableCollection<GetUserCarpoolAvailableData>();
                }
                if ((BindingContext as CarpoolMainViewModel).CarpoolPassenger.Count == 0)
                {
                    homepageAvailableRidesListView2.ItemsSource = null;
                    (BindingContext as CarpoolMainViewModel).CarpoolPassenger = new ObservableCollection<GetUserCarpoolAvailableData>();
                }
                // Opening from the hamburger menu overrides the location flag, so the reload
                // branch below always runs in that case.
                if (CoreAppData.IsFromHamburgerMenuPR)
                {
                    ParkAndRideAppData.GetInstance.isFromLocation = false;
                }
                if (!ParkAndRideAppData.GetInstance.isFromLocation)
                {
                    // Captions take the stored UI date only when one was saved and the page was
                    // not opened from the menu; otherwise the captions already set stay as they
                    // are.
                    if (ParkAndRideAppData.GetInstance.DateStringHomeUI != string.Empty && !CoreAppData.IsFromHamburgerMenuPR)
                    {
                        activeRidesTab.Caption = "My planned rides for  " + ParkAndRideAppData.GetInstance.DateStringHomeUI;
                        openRidesTab.Caption = "My requests & offers for " + ParkAndRideAppData.GetInstance.DateStringHomeUI;
                        availableRidesTab.Caption = "Driver ride offers for " + ParkAndRideAppData.GetInstance.DateStringHomeUI;
                        availableRidesTab2.Caption = "Passenger ride offers for " + ParkAndRideAppData.GetInstance.DateStringHomeUI;
                    }
                    // Init runs on a thread-pool thread and is not awaited, so its exceptions do
                    // not reach the catch block below.
                    Task.Run(() => { return (BindingContext as CarpoolMainViewModel).Init(); });
                }
                else
                {
                    // When returning from location selection, the captions go back to today and
                    // Init is not called.
                    string str = DateTime.Now.ToString(DateConstants.DateFormats.ddmmyyyyString).Replace("-", "/");
                    activeRidesTab.Caption = "My planned rides for  " + str;
                    openRidesTab.Caption = "My requests & offers for " + str;
                    availableRidesTab.Caption = "Driver ride offers for " + str;
                    availableRidesTab2.Caption = "Passenger ride offers for " + str;
                }
            }
            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
        }
        protected override bool OnBackButtonPressed()
        {
            (BindingContext as CarpoolMainViewModel).GoBackMethod();
            // Returning true marks the back press as handled, so the default navigation does not
            // run; GoBackMethod decides what happens.
            return true;
        }
        private void FutureDatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            // Captions update on every platform, but the view model is updated only in the UWP
            // branch.
            string str = e.NewDate.ToString(DateConstants.DateFormats.ddmmyyyyString).Replace("-", "/");
            activeRidesTab.Caption = "My planned rides for  " + str;
            openRidesTab.Caption = "My requests & offers for " + str;
            availableRidesTab.Caption = "Driver ride offers for " + str;
            availableRidesTab2.Caption = "Passenger ride offers for " + str;
            if (Device.RuntimePlatform == Device.UWP)
            {
                var datePicker = sender as DatePicker;

                DateTime result;
                // The new date is formatted and parsed back with the invariant culture; only if
                // parsing succeeds is the result written back to the picker.
                if (DateTime.TryParseExact(e.NewDate.ToString(DateConstants.DateFormats.ddmmyyyyString),
                        DateConstants.DateFormats.ddmmyyyyString,
                        CultureInfo.InvariantCulture.DateTimeFormat,
                        DateTimeStyles.None,
                        out result))
                {
                    datePicker.Date = result;
                }
                // The view model updates are posted to the main thread; the label here keeps the
                // format's own separators, unlike SetDepartDate, which replaces dashes.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    (BindingContext as CarpoolMainViewModel).DepartDateLabel = datePicker.Date.ToString(DateConstants.DateFormats.ddmmyyyyString);
                    (BindingContext as CarpoolMainViewModel).APIDepartDate = datePicker.Date.ToString(DateConstants.DateFormats.yyyymmddString);
                    (BindingContext as CarpoolMainViewModel).EnableDepartDatePickerCommand = false;
                    await (BindingContext as CarpoolMainViewModel).CallHomeScreenAPIs();
                });
            }
        }
        /// <summary>
        /// Shared by the calendar popup path: it sets captions, both date strings and the picker
        /// flag, then awaits the home screen API calls.
        /// </summary>
        private async Task SetDepartDate(DateTime dateResult, CarpoolMainViewModel obj)
        {
            string str = dateResult.ToString(DateConstants.DateFormats.ddmmyyyyString).Replace("-", "/");
            activeRidesTab.Caption = "My planned rides for  " + str;
            openRidesTab.Caption = "My requests & offers for " + str;
            availableRidesTab.Caption = "Driver ride offers for " + str;
            availableRidesTab2.Caption = "Passenger ride offers for " + str;
            obj.DepartDateLabel = dateResult.ToString(DateConstants.DateFormats.ddmmyyyyString)
                .Replace("-", "/");
            obj.APIDepartDate = dateResult.ToString(DateConstants.DateFormats.yyyymmddString);
            // Setting the flag to false undoes the true set in DateTapGestureRecognizer_Tapped
            // before the APIs are called.
            obj.EnableDepartDatePickerCommand = false;
            await obj.CallHomeScreenAPIs();
        }

        private async void DateTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Only UWP with the expected view model reacts to the tap.
            if (!(BindingContext is CarpoolMainViewModel) || Device.RuntimePlatform != Device.UWP) { return; }
            var obj = BindingContext as CarpoolMainViewModel;
            obj.EnableDepartDatePickerCommand = true;
            DateTime result;
            // If DepartDateLabel does not parse in ddmmyyyyString form, no popup appears and
            // EnableDepartDatePickerCommand stays true.
            if (DateTime.TryParseExact(obj.DepartDateLabel, DateConstants.DateFormats.ddmmyyyyString,
                CultureInfo.InvariantCulture,
                DateTimeStyles.None,
                out result))
            {
                // The calendar allows today through one month ahead and opens on the currently
                // labelled date.
                var popupResult = await CoreAppData.GetInstance.RgCalendar(DateTime.Now, DateTime.Now.AddMonths(1), result);
                if (popupResult.IsOK)
                {
                    // The returned task is not awaited, so the handler finishes before
                    // CallHomeScreenAPIs completes.
                    SetDepartDate(popupResult.SelectedDate, obj);
                }
            }
        }
    }
}
