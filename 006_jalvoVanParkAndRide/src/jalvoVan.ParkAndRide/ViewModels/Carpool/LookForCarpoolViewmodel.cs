/*
 * Shows carpool matches for the user's route and travel date, either driver offers or passenger
 * requests depending on the navigation parameter the page was opened with. OnNavigatedTo restores
 * the route and both date forms from the ParkAndRideAppData singleton and starts Init in the
 * background. Init shows shimmer placeholders, loads carpool locations and runs the first query.
 * OnNavigatedFrom writes the same four values back, so other pages and later visits see the edits.
 * Picking a location, swapping the ends or closing the date picker all rerun RideAPI, which
 * rebuilds the query from current state and uses NotificationTitle to choose between the driver
 * and passenger list.
 */
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Resources;
using jalvoVan.ParkAndRide.Models.Carpool;
using jalvoVan.ParkAndRide.Popups;
using jalvoVan.ParkAndRide.Services;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using static jalvoVan.ParkAndRide.Helper;
using Xamarin.Forms;
using jalvoVan.Core.DateConstants;
using Xamarin.Essentials;
using jalvoVan.Core.Models;

namespace jalvoVan.ParkAndRide.ViewModels.Carpool
{
    public class LookForCarpoolViewmodel : CarpoolMainViewModel
    {
        /// <summary>
        /// Doubles as the list mode: RideAPI and the request refresh compare it with
        /// AppResources.DriverRideOffers to pick the driver (true) or passenger (false) query, so
        /// Init must set it before either of them runs.
        /// </summary>
        private string _notificationTitle;
        public ICommand NotificationCancelCommand { get; private set; }

        CarpoolLocations _selectedCarpoolLocation;

        public CarpoolLocations SelectedCarpoolLocation
        {
            get { return _selectedCarpoolLocation; }
            // Picking a location fills whichever end of the route is editable, records the
            // favourite location id and refreshes the matches. A value whose LocationName is empty
            // is only stored and announced.
            set
            {
                _selectedCarpoolLocation = value;
                RaisePropertyChanged(nameof(SelectedCarpoolLocation));
                try
                {
                    if (!string.IsNullOrEmpty(_selectedCarpoolLocation.LocationName))
                    {
                        if (IsFromFocused)
                        {
                            IsFromFocused = false;
                        }
                        if (IsToFocused)
                        {
                            IsToFocused = false;
                        }
                        // IsFromEnable is true when the From end does not hold the office text
                        // (see Init and OnSwitchCommandAction), so the pick goes into the editable
                        // end and is also copied to the shared app data.
                        if (IsFromEnable)
                        {
                            ParkAndRideAppData.GetInstance.FromLocationHome = FromLocationString = _selectedCarpoolLocation.LocationName;
                        }
                        else
                        {
                            ParkAndRideAppData.GetInstance.ToLocationHome = ToLocationString = _selectedCarpoolLocation.LocationName;
                        }
                        // When the picked Name matches the shared CarpoolLocation, the master id
                        // is stored instead of the row's own ID. This id is later sent as
                        // CustomHomeLocId in every availability query.
                        if (ParkAndRideAppData.GetInstance.CarpoolLocation == _selectedCarpoolLocation.Name)
                        {
                            ParkAndRideAppData.GetInstance.CarpoolFAVLocationID = ParkAndRideAppData.GetInstance.CarpoolLocationMasterId;
                        }
                        else
                        {
                            ParkAndRideAppData.GetInstance.CarpoolFAVLocationID = _selectedCarpoolLocation.ID;
                        }
                        this.AutocompletePanel = IsAutoCompleteVisibility = _isAutoCompleteEnable = this.AutocompletePanel2 = false;

                        // Started on the thread pool and not awaited, so the setter returns at
                        // once and exceptions thrown inside RideAPI do not reach the catch below.
                        Task.Run(RideAPI);
                    }
                }
                catch (Exception ex) { AnalyticsSingleton.GetInstance.Analyze(ex); }

            }
        }

        /// <summary>
        /// OnSwitchCommand and ActualCarpoolRequestCommand are not declared in this class, so they
        /// come from the base view model; the constructor only assigns them. The header is shown
        /// with an 8-unit top margin.
        /// </summary>
        public LookForCarpoolViewmodel(INavigationService navigationService, IParkAndRideServices parkAndRideServices, IPageDialogService pageDialogService) : base(navigationService, parkAndRideServices, pageDialogService)
        {
            NotificationCancelCommand = new Command(NotificationCancelAction);

            OnSwitchCommand = new Command(async () => await OnSwitchCommandAction());
            ActualCarpoolRequestCommand = new Command<GetUserCarpoolAvailableData>(async (GetUserCarpoolAvailableData x) => await ActualUpdateCarpoolRequestCommandAction(x));

            HeaderVisibility = true;
            HeaderDetailsMargin = new Thickness(0, 8, 0, 0);
        }
        public void NotificationCancelAction(object obj)
        {
            // The navigation task is not awaited, so the command returns before the back
            // navigation completes.
            NavigationService.GoBackAsync();
        }

        public string NotificationTitle
        {
            get { return _notificationTitle; }
            set
            {
                SetProperty(ref _notificationTitle, value);
                RaisePropertyChanged("NotificationTitle");
            }
        }

        /// <summary>
        /// Swaps From and To through a temporary, then works out again which end is editable from
        /// the office text. For example, if To held the building name plus office text before the
        /// swap, From now holds it, so IsFromEnable becomes false and IsToEnable becomes true.
        /// </summary>
        public async Task OnSwitchCommandAction()
        {
            try
            {
                string fromLocation = FromLocationString;
                FromLocationString = this.FromLocationString = ToLocationString;
                ToLocationString = this.ToLocationString = fromLocation;

                _isAutoCompleteEnable = false;

                if (FromLocationString.Contains(CoreAppData.BuildingName + AppResources.OfficeText))
                {
                    IsFromEnable = false;
                    IsToEnable = true;
                }
                else
                {
                    IsFromEnable = true;
                    IsToEnable = false;
                }

                // Saved to the shared app data so the swapped route survives navigating away and
                // back.
                ParkAndRideAppData.GetInstance.ToLocationHome = ToLocationString;
                ParkAndRideAppData.GetInstance.FromLocationHome = FromLocationString;

                await RideAPI();
            }
            catch (Exception ex) { AnalyticsSingleton.GetInstance.Analyze(ex); }
        }
        /// <summary>
        /// Rebuilds the availability query from the current route, date and favourite location,
        /// then refreshes the list while IsBusy is set. It has no try/catch of its own, so error
        /// handling is left to its callers.
        /// </summary>
        public async Task RideAPI()
        {
            IsBusy = true;

            string destination_loc = DestinationValidation();
            // Any destination that contains the office label is collapsed to exactly that label,
            // so a value made of the label plus extra text is sent as the bare label.
            if (destination_loc.Contains(AppResources.OfficeLabel))
            {
                destination_loc = AppResources.OfficeLabel;
            }

            CarpoolAvailableModel carpoolAvailableModel = new CarpoolAvailableModel
            {
                Wwid = CoreAppData.UserID,
                CommuteFrom = destination_loc,
                CustomHomeLocId = ParkAndRideAppData.GetInstance.CarpoolFAVLocationID,
                TravelDate = APIDepartDate,
                OfficeLocationId = CoreAppData.CarpoolOfficeLocationId
            };


            // The mode comes from NotificationTitle as set by Init: the driver title queries with
            // true, and any other title queries with false.
            if (NotificationTitle.Equals(AppResources.DriverRideOffers))
            {
                await GetPassengerAndDriverList(carpoolAvailableModel, true);
            }
            else
            {
                await GetPassengerAndDriverList(carpoolAvailableModel, false);
            }


            // The refresh passes false here, while Init passes true after its first load.
            CarpoolHeightValidation(false);

            IsBusy = false;

        }

        /// <summary>
        /// Sends a ride request for one offer using its selected pickup time, then refreshes the
        /// list. It is ignored while IsBusy is set, so a tap during a load or an earlier request
        /// does nothing.
        /// </summary>
        public async Task ActualUpdateCarpoolRequestCommandAction(GetUserCarpoolAvailableData obj)
        {
            try
            {
                if (!IsBusy)
                {
                    // The first pickup-time button with IsSelected set supplies the PickupTime
                    // below.
                    DynamicButtonModel dynamicButtonModel = obj.AvailablePickupTimeList.FirstOrDefault(x => x.IsSelected == true);

                    CarpoolRequestModel carpoolRequestModel = new CarpoolRequestModel
                    {
                        WWID = CoreAppData.UserID,
                        DriverSettingId = obj.DriverSettingId,
                        PassengerSettingId = obj.PassengerSettingId,

                        CommuteFromLabel = obj.CommuteFromLabel,
                        CommuteToLabel = obj.CommuteToLabel,
                        PickupLocationId = obj.PickupLocationId,
                        PickupTime = dynamicButtonModel.Name,
                        DropLocationId = obj.DropLocationId,
                        TravelDate = APIDepartDate
                    };

                    // A zero driver or passenger setting id brings up the NoSettingsForRide
                    // confirmation. The user's answer is stored in IsBusy, which from here serves
                    // as the flag for whether to send the request.
                    if (carpoolRequestModel.PassengerSettingId == 0 || carpoolRequestModel.DriverSettingId == 0)
                    {
                        CustomDialogPopup confirmationPopup = new CustomDialogPopup(AppResources.RequestRide, AppResources.NoSettingsForRide);
                        await PopupNavigation.Instance.PushAsync(confirmationPopup);
                        IsBusy = await confirmationPopup.Show();
                    }
                    else
                    {
                        IsBusy = true;
                    }

                    if (IsBusy)
                    {
                        // The request runs on the thread pool, and the continuation repeats
                        // RideAPI's query logic. Because the continuation is an async lambda,
                        // awaiting ContinueWith waits only until that lambda reaches its first
                        // await, so the list refresh can still be running when IsBusy is reset
                        // below.
                        await Task.Run(() => RequestCarpoolRide(carpoolRequestModel)).ContinueWith(async t1 =>
                        {
                            string destination_loc = DestinationValidation();
                            if (destination_loc.Contains(AppResources.OfficeLabel))
                            {
                                destination_loc = AppResources.OfficeLabel;
                            }
                            CarpoolAvailableModel carpoolAvailableModel = new CarpoolAvailableModel
                            {
                                Wwid = CoreAppData.UserID,
                                CommuteFrom = destination_loc,
                                CustomHomeLocId = ParkAndRideAppData.GetInstance.CarpoolFAVLocationID,
                                TravelDate = APIDepartDate,
                                OfficeLocationId = CoreAppData.CarpoolOfficeLocationId
                            };
                            if (NotificationTitle.Equals(AppResources.DriverRideOffers))
                            {
                                await GetPassengerAndDriverList(carpoolAvailableModel, true);
                            }
                            else
                            {
                                await GetPassengerAndDriverList(carpoolAvailableModel, false);
                            }
                            CarpoolHeightValidation(false);
                        });
                    }

                    // Reached both when the user declines the popup and after the request has been
                    // sent.
                    IsBusy = false;
                }
            }
            catch (Exception ex) { AnalyticsSingleton.GetInstance.Analyze(ex); }
        }



        /// <summary>
        /// Restores the route, the display date and the API date from the shared singleton before
        /// Init runs, because Init and RideAPI read these properties. Init is started without
        /// awaiting, so navigation returns at once.
        /// </summary>
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            FromLocationString = ParkAndRideAppData.GetInstance.FromLocationHome;
            ToLocationString = ParkAndRideAppData.GetInstance.ToLocationHome;
            DepartDateLabel = ParkAndRideAppData.GetInstance.DateStringHomeUI;
            APIDepartDate = ParkAndRideAppData.GetInstance.DateStringHome;
            Task.Run(async () => await Init(parameters));
        }

        /// <summary>
        /// Mirror of OnNavigatedTo: it stores the current route and both date forms so the next
        /// visit starts from them.
        /// </summary>
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            ParkAndRideAppData.GetInstance.FromLocationHome = FromLocationString;
            ParkAndRideAppData.GetInstance.ToLocationHome = ToLocationString;
            ParkAndRideAppData.GetInstance.DateStringHome = APIDepartDate;
            ParkAndRideAppData.GetInstance.DateStringHomeUI = DepartDateLabel;
        }

        /// <summary>
        /// The order matters: placeholders first so shimmer rows show during loading, then the
        /// editable-end flags, then the locations, then the first query. Only a "LookForDriver" or
        /// "LookForPassenger" parameter sets NotificationTitle and runs the query; with neither,
        /// the placeholder rows stay and the title stays unset.
        /// </summary>
        private async Task Init(NavigationParameters parameters)
        {
            try
            {
                //PlaceHolder
                LoadPlaceholderData();

                // The end that already holds the building name plus office text stays read-only
                // and the other end takes the location pick; OnSwitchCommandAction applies the
                // same rule after a swap.
                if (FromLocationString.Contains(CoreAppData.BuildingName + AppResources.OfficeText))
                {
                    IsFromEnable = false;
                    IsToEnable = true;
                }
                else
                {
                    IsFromEnable = true;
                    IsToEnable = false;
                }


                _isAutoCompleteEnable = IsAutoCompleteVisibility = MainView = false;
                MainView = Helper.CarpoolMainView;
                IsBusy = true;

                await GetCarpoolLocations();


                string destination_loc = DestinationValidation();
                if (destination_loc.Contains(AppResources.OfficeLabel))
                {
                    destination_loc = AppResources.OfficeLabel;
                }

                CarpoolAvailableModel carpoolAvailableModel = new CarpoolAvailableModel
                {
                    Wwid = CoreAppData.UserID,
                    CommuteFrom = destination_loc,
                    CustomHomeLocId = ParkAndRideAppData.GetInstance.CarpoolFAVLocationID,
                    TravelDate = APIDepartDate,
                    OfficeLocationId = CoreAppData.CarpoolOfficeLocationId
                };

                if (parameters.ContainsKey("LookForDriver"))
                {
                    NotificationTitle = AppResources.DriverRideOffers;

                    // Task.Run with an async delegate returns a task that finishes with the inner
                    // list load, so CarpoolHeightValidation(true) runs only after the list load
                    // has completed.
                    await Task.Run(() => GetPassengerAndDriverList(carpoolAvailableModel, true)).ContinueWith(t1 =>
                    {
                        CarpoolHeightValidation(true);
                    });
                }
                else if (parameters.ContainsKey("LookForPassenger"))
                {
                    NotificationTitle = AppResources.PassengerRideOffers;

                    await Task.Run(() => GetPassengerAndDriverList(carpoolAvailableModel, false)).ContinueWith(t1 =>
                    {
                        CarpoolHeightValidation(true);
                    });
                }

                IsBusy = false;
            }
            catch (Exception ex) { AnalyticsSingleton.GetInstance.Analyze(ex); }
        }



        /// <summary>
        /// Opens the native date picker preset to the current label date. When the picker closes,
        /// the new date is stored in both formats and RideAPI reruns. Nothing happens on UWP or
        /// when the sender is not a DatePicker.
        /// </summary>
        public override void OnDepartDatePicker(object obj)
        {
            try
            {
                if (Device.RuntimePlatform == Device.UWP)
                    return;

                if (obj.GetType() == typeof(DatePicker))
                {
                    var picker = (DatePicker)obj;

                    EnableDepartDatePickerCommand = true;
                    // Unfocusing before focusing makes the picker open again even when it already
                    // has focus.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (picker.IsFocused)
                        {
                            picker.Unfocus();
                        }
                        picker.Focus();
                    });


                    if (Device.RuntimePlatform != Device.UWP)
                    {

                        // If the label does not parse with ddmmyyyyString, the picker keeps its
                        // current date.
                        if (DateTime.TryParseExact(DepartDateLabel, DateFormats.ddmmyyyyString, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime temp))
                        {
                            picker.Date = temp;
                        }

                        // The local handler is subscribed on each opening and removed on its first
                        // Unfocused event, so repeated taps do not stack handlers and each close
                        // triggers one refresh.
                        picker.Unfocused += HandlePickerUnfocused;
                        void HandlePickerUnfocused(object sender, FocusEventArgs args)
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {


                                // The label gets the ddmmyyyy form with dashes replaced by
                                // slashes, while APIDepartDate gets the yyyymmdd form that RideAPI
                                // sends as TravelDate.
                                DepartDateLabel = picker.Date.ToString(DateFormats.ddmmyyyyString).Replace("-", "/");
                                APIDepartDate = picker.Date.ToString(DateFormats.yyyymmddString);
                                EnableDepartDatePickerCommand = false;
                                Task.Run(() => RideAPI());

                            });
                            picker.Unfocused -= HandlePickerUnfocused;
                        }

                    }
                }
            }
            catch (Exception ex) { AnalyticsSingleton.GetInstance.Analyze(ex); }
        }

        //PlaceHolderData
      
        private void LoadPlaceholderData()
        {
            // Replaces Carpool with a new collection of five shimmer rows with placeholder text,
            // marked Available, which Init shows before it loads anything.
            string placeholderText = "xxxxxxxxxx";

            Carpool = new ObservableCollection<GetUserCarpoolAvailableData>();


            for (int i = 0; i < 5; i++)
            {
                var listItem = new GetUserCarpoolAvailableData
                {
                    Title = placeholderText,
                    ShowShimmer = true,
                    CellType = AppResources.Available,
                    CommuteFromLabel = placeholderText,
                    CommuteToLabel = placeholderText
                };
                Carpool.Add(listItem);
            }
        }
    }
}
