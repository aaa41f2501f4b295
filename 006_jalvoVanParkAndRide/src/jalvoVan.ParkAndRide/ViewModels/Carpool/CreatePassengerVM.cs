/*
 * Backs the screen where a carpool passenger creates a new ride request or edits an existing one.
 * OnNavigatedTo fills the inherited form properties in one of two ways: with defaults when the add
 * key is present, or from a CarpoolDriverModel passed under the "Edit" key. It also records an
 * optional parameter used when leaving. When the user confirms, NotificationDoneAction validates
 * the form and then calls SavePassengerSettings or EditPassengerSettings depending on IsEdit. Both
 * build a CarpoolPassengerModel, post it through PostPassengerSettings and move to the ride
 * requests page on success. The other commands toggle floating labels on two entries and ask for
 * confirmation before discarding changes on back.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.DateConstants;
using jalvoVan.Core.Models;
using jalvoVan.Core.Resources;
using jalvoVan.Core.Services;
using jalvoVan.ParkAndRide.Models.Carpool;
using jalvoVan.ParkAndRide.Models.Commute;
using jalvoVan.ParkAndRide.Popups;
using jalvoVan.ParkAndRide.Services;
using jalvoVan.ParkAndRide.Views.Carpool;
using Newtonsoft.Json;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace jalvoVan.ParkAndRide.ViewModels.Carpool
{
    public class CreatePassengerVM : BaseCreateViewModel
    {
        /// <summary>
        /// Service used to post the passenger request; the same instance is also handed to the base
        /// constructor.
        /// </summary>
        private readonly Services.IParkAndRideServices _parkAndRideServices;

        /// <summary>
        /// Set only in edit mode by OnNavigatedTo. EditPassengerSettings reads its ID,
        /// HomeLocationId and OfficeLocationId so the update targets the existing record rather
        /// than the current app-wide location values.
        /// </summary>
        private CarpoolDriverModel _carpoolPassengerData;
        /// <summary>
        /// Runs NotificationDoneAction, which validates the form before it saves or edits.
        /// </summary>
        public ICommand NotificationDoneCommand { get; private set; }
        /// <summary>
        /// The focus and unfocus command pairs drive a floating-label effect: on focus the label
        /// shows and the placeholder clears, and on unfocus with no text the placeholder comes
        /// back.
        /// </summary>
        public ICommand NameEntryFocused { get; set; }
        public ICommand NameEntryUnfocused { get; set; }

        public ICommand HomeNameEntryFocused { get; set; }
        public ICommand HomeNameEntryUnfocused { get; set; }
        /// <summary>
        /// Asks the user to confirm before leaving the page, so unsaved input is not lost silently.
        /// </summary>
        public ICommand BackButtonCommand { get; private set; }

        /// <summary>
        /// Extra navigation text received under "NavParam". It is appended to the absolute back
        /// path on UWP; while it is empty, the path is used unchanged.
        /// </summary>
        string _gobackNavParam = "";
        /// <summary>
        /// Wires every command to its handler and starts both entries with their labels hidden and
        /// their placeholders showing. This matches the unfocused, empty state that the unfocus
        /// handlers restore.
        /// </summary>
        public CreatePassengerVM(INavigationService navigationService, Services.IParkAndRideServices parkAndRideServices, IPageDialogService pageDialogService) : base(navigationService, parkAndRideServices, pageDialogService)
        {
            _parkAndRideServices = parkAndRideServices;
            NotificationDoneCommand = new Command(async () => await NotificationDoneAction());
            NameEntryFocused = new Command(NameEntryFocusedAction);
            NameEntryUnfocused = new Command(NameEntryUnfocusedAction);

            HomeNameEntryFocused = new Command(HomeNameEntryFocusedAction);
            HomeNameEntryUnfocused = new Command(HomeNameEntryUnfocusedAction);
            BackButtonCommand = new Command(BackButtonAction);
            IsHomeNameVisible = IsNameVisible = false;
            CommuteTitlePlaceholder = AppResources.TitleLabel;
            HomeTitlePlaceholder = AppResources.HomeAddress;
        }
        /// <summary>
        /// Validates in a fixed order and stops at the first failure, showing one alert. The checks
        /// are title, then days, then times for one-way trips. Only after all pass does it choose
        /// save or edit by IsEdit. Any exception is sent to analytics and not rethrown, so a failed
        /// command leaves the page as it was.
        /// </summary>
        private async Task NotificationDoneAction()
        {
            try
            {
                // The null-or-empty check runs first so that Trim below is never called on null. A
                // title made only of spaces, such as "   ", passes the first check but trims to
                // "", and it is rejected by the second.
                if (string.IsNullOrEmpty(CommuteTitle))
                {
                    CoreAppData.GetInstance.GenericAlert(AppResources.TitleLabel, AppResources.AddTitle);
                    return;
                }
                else if (string.IsNullOrEmpty(CommuteTitle.Trim()))
                {
                    CoreAppData.GetInstance.GenericAlert(AppResources.TitleLabel, AppResources.AddTitle);
                    return;
                }
                // At least one day must be selected; a list where every IsSelected is false stops
                // here.
                if (DaysList.All(x => x.IsSelected == false))
                {
                    CoreAppData.GetInstance.GenericAlert(AppResources.SelectDays, AppResources.PleaseSelectDays);
                    return;
                }
                // For a one-way trip, only the leg that starts at the chosen origin needs a time.
                // Starting from home requires TimeHomeLabel, and starting from the office string
                // requires TimeOfficeLabel. A round trip skips both checks here.
                if (!IsSelectedCommuteSwitch)
                {
                    if (FromLocationString == AppResources.HomeTitle && string.IsNullOrEmpty(TimeHomeLabel))
                    {
                        CoreAppData.GetInstance.GenericAlert(AppResources.SelectTime, AppResources.PleaseSelectTime);
                        return;
                    }
                    // The office origin is recognised only when FromLocationString equals the
                    // building name followed by the office text, which is the form OnNavigatedTo
                    // sets in add mode.
                    if (FromLocationString == CoreAppData.BuildingName + AppResources.OfficeText && string.IsNullOrEmpty(TimeOfficeLabel))
                    {
                        CoreAppData.GetInstance.GenericAlert(AppResources.SelectTime, AppResources.PleaseSelectTime);
                        return;
                    }
                }
                // Turns a null address into an empty string so the Address field in the posted
                // model is never null.
                if (string.IsNullOrEmpty(BuildingDetails))
                    BuildingDetails = string.Empty;

                if (!IsEdit)
                {
                    await SavePassengerSettings();
                }
                else
                {
                    await EditPassengerSettings();
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Creates a new request. The IsBusy guard makes a second call do nothing while one is
        /// running, so repeated taps cannot post twice. The confirm control is dimmed and disabled
        /// for the duration. The three flags are restored after both the success path and the
        /// caught-exception path.
        /// </summary>
        public async Task SavePassengerSettings()
        {
            if (!IsBusy)
            {
                try
                {
                    IsEnableNotification = false;
                    NotificationOpacity = 0.5;
                    IsBusy = true;
                    // Produces the two commute type values used below: the first goes to
                    // FromHomeCommuteType and the second to FromOfficeCommuteType.
                    CommuteValidation(out string commmutetoLabelValue, out string commmutefromLabelValue);
                    // Without internet access nothing is posted and only the connectivity alert is
                    // shown; the busy state is still reset afterwards.
                    if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                    {
                        var toLocation = ToLocationString;
                        var fromLocation = FromLocationString;

                        // Any location string that contains the office label is sent as the bare
                        // office label. For example, a building name plus office text becomes just
                        // the office label. OnNavigatedTo reverses this when editing by adding the
                        // office location name back in front.
                        if (ToLocationString.Contains(AppResources.OfficeLabel))
                        {
                            toLocation = AppResources.OfficeLabel;
                        }
                        if (FromLocationString.Contains(AppResources.OfficeLabel))
                        {
                            fromLocation = AppResources.OfficeLabel;
                        }
                        // ID 0 marks a new record. The home and office location ids come from the
                        // current app-wide carpool selections rather than from stored data. Round
                        // trip and alerts are sent as 1 or 0. Times use the Actual… values, which
                        // keep any leading zeros that the display labels drop.
                        CarpoolPassengerModel newPassenger = new CarpoolPassengerModel
                        {
                            ID = 0,
                            Title = CommuteTitle,
                            Wwid = CoreAppData.UserID,
                            Address = BuildingDetails,
                            HomeLocationId = ParkAndRideAppData.GetInstance.CarpoolLocationID,
                            HomeLocationName = Location,
                            CommuteFromLabel = fromLocation,
                            CommuteToLabel = toLocation,
                            IsRoundTripOpted = IsSelectedCommuteSwitch ? 1 : 0,
                            FromHomeCommuteType = commmutetoLabelValue,
                            FromHomeCommuteTime = ActualTimeHomeLabel,
                            FromOfficeCommuteType = commmutefromLabelValue,
                            FromOfficeCommuteTime = ActualTimeOfficeLabel,
                            DaySundayActive = DaySundayActive,
                            DayMondayActive = DayMondayActive,
                            DayTuesdayActive = DayTuesdayActive,
                            DayWednesdayActive = DayWednesdayActive,
                            DayThursdayActive = DayThursdayActive,
                            DayFridayActive = DayFridayActive,
                            DaySaturdayActive = DaySaturdayActive,
                            GetAlerts = IsSelectedCarpoolSuggestionsSwitch ? 1 : 0,
                            OfficeLocationId = CoreAppData.CarpoolOfficeLocationId,
                            StartDate = StartRideDate.ToString(DateFormats.yyyymmddString).Replace("/", "-"),
                            EndDate = EndRideDate.ToString(DateFormats.yyyymmddString).Replace("/", "-")
                        };

                        // The reply's Message decides the outcome: success, an existing matching
                        // entry, or any other failure. A null reply shows nothing, and the method
                        // just leaves the busy state.
                        var passenger = await _parkAndRideServices.PostPassengerSettings(newPassenger);
                        if (passenger != null)
                        {
                            if (passenger.Message == AppResources.Success)
                            {
                                CoreAppData.GetInstance.InvokeToast(AppResources.RideRequestCreated);
                                // Clears the shared isFromLocation flag before leaving the page on
                                // success.
                                ParkAndRideAppData.GetInstance.isFromLocation = false;
                                await NavigationService.NavigateAsync(NavData.RideRequestsPagePath);
                            }
                            else if (passenger.Message == AppResources.DataExists)
                            {
                                CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.DataAlreadyExists);
                            }
                            else
                            {
                                CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.UnabletoCreateRequest);
                            }
                        }
                    }
                    else
                    {
                        CoreAppData.GetInstance.NoConnectivityAlert();
                    }
                }
                catch (Exception ex)
                {
                    AnalyticsSingleton.GetInstance.Analyze(ex);
                    // The alert is posted to the main thread so it is raised on the UI thread
                    // whichever thread the failure surfaced on.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.UnabletoCreateRequest);
                    });
                }
                IsBusy = false;
                NotificationOpacity = 1;
                IsEnableNotification = true;
            }
        }

        /// <summary>
        /// Updates an existing request. It follows the same busy guard, dimming, validation and
        /// office-label handling as SavePassengerSettings. It depends on _carpoolPassengerData
        /// having been set by OnNavigatedTo in edit mode, because the ID and both location ids come
        /// from it.
        /// </summary>
        public async Task EditPassengerSettings()
        {
            if (!IsBusy)
            {
                try
                {
                    IsEnableNotification = false;
                    NotificationOpacity = 0.5;
                    IsBusy = true;

                    CommuteValidation(out string commmutetoLabelValue, out string commmutefromLabelValue);

                    if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                    {
                        var toLocation = ToLocationString;
                        var fromLocation = FromLocationString;

                        if (ToLocationString.Contains(AppResources.OfficeLabel))
                        {
                            toLocation = AppResources.OfficeLabel;
                        }
                        if (FromLocationString.Contains(AppResources.OfficeLabel))
                        {
                            fromLocation = AppResources.OfficeLabel;
                        }
                        // The stored ID identifies the record to update. HomeLocationId and
                        // OfficeLocationId keep the stored values, while the other fields take the
                        // current form values.
                        CarpoolPassengerModel editPassenger = new CarpoolPassengerModel
                        {
                            ID = _carpoolPassengerData.ID,
                            Title = CommuteTitle,
                            Wwid = CoreAppData.UserID,
                            Address = BuildingDetails,
                            HomeLocationId = _carpoolPassengerData.HomeLocationId,
                            HomeLocationName = Location,
                            CommuteFromLabel = fromLocation,
                            CommuteToLabel = toLocation,
                            IsRoundTripOpted = IsSelectedCommuteSwitch ? 1 : 0,
                            FromHomeCommuteType = commmutetoLabelValue,
                            FromHomeCommuteTime = ActualTimeHomeLabel,
                            FromOfficeCommuteType = commmutefromLabelValue,
                            FromOfficeCommuteTime = ActualTimeOfficeLabel,
                            DaySundayActive = DaySundayActive,
                            DayMondayActive = DayMondayActive,
                            DayTuesdayActive = DayTuesdayActive,
                            DayWednesdayActive = DayWednesdayActive,
                            DayThursdayActive = DayThursdayActive,
                            DayFridayActive = DayFridayActive,
                            DaySaturdayActive = DaySaturdayActive,
                            GetAlerts = IsSelectedCarpoolSuggestionsSwitch ? 1 : 0,
                            OfficeLocationId = _carpoolPassengerData.OfficeLocationId,
                            StartDate = StartRideDate.ToString(DateFormats.yyyymmddString).Replace("/", "-"),
                            EndDate = EndRideDate.ToString(DateFormats.yyyymmddString).Replace("/", "-")
                        };

                        // The same post call as for creation is used; the non-zero ID is what
                        // separates an edit from a new request here.
                        var passenger = await _parkAndRideServices.PostPassengerSettings(editPassenger);
                        if (passenger != null)
                        {
                            if (passenger.Message == AppResources.Success)
                            {
                                CoreAppData.GetInstance.InvokeToast(AppResources.RideRequestEdited);
                                ParkAndRideAppData.GetInstance.isFromLocation = false;
                                await NavigationService.NavigateAsync(NavData.RideRequestsPagePath);
                            }
                            else if (passenger.Message == AppResources.DataExists)
                            {
                                CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.DataAlreadyExists);
                            }
                            else if (passenger.Code == HttpResponseCode.Instance.Conflict)
                            {
                                CoreAppData.GetInstance.GenericAlert(string.Empty, passenger.Message.ToString());
                            }
                            else
                            {
                                CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.EditFailed);
                            }
                        }
                    }
                    else
                    {
                        CoreAppData.GetInstance.NoConnectivityAlert();
                    }
                }
                catch (Exception ex)
                {
                    AnalyticsSingleton.GetInstance.Analyze(ex);
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.EditFailed);
                    });
                }
                IsBusy = false;
                NotificationOpacity = 1;
                IsEnableNotification = true;
            }
        }
        /// <summary>
        /// Puts the visibility and placeholder changes on the main thread, so the floating label
        /// appears and the placeholder clears together when the title entry gains focus.
        /// </summary>
        void NameEntryFocusedAction()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                IsNameVisible = true;
                CommuteTitlePlaceholder = string.Empty;
            });
        }

        /// <summary>
        /// On leaving the title entry, an empty title brings back the placeholder and hides the
        /// label. Any text, even spaces, keeps the label shown.
        /// </summary>
        void NameEntryUnfocusedAction()
        {
            if (string.IsNullOrEmpty(CommuteTitle))
            {
                IsNameVisible = false;
                CommuteTitlePlaceholder = AppResources.TitleLabel;

            }
            else
            {
                IsNameVisible = true;
                CommuteTitlePlaceholder = string.Empty;
            }

        }
        /// <summary>
        /// Same floating-label behaviour as the title entry, applied to the home address entry.
        /// </summary>
        void HomeNameEntryFocusedAction()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                IsHomeNameVisible = true;
                HomeTitlePlaceholder = string.Empty;
            });
        }

        /// <summary>
        /// Decides by BuildingDetails: empty restores the home address placeholder, and any text
        /// keeps the label visible.
        /// </summary>
        void HomeNameEntryUnfocusedAction()
        {
            if (string.IsNullOrEmpty(BuildingDetails))
            {
                IsHomeNameVisible = false;
                HomeTitlePlaceholder = AppResources.HomeAddress;

            }
            else
            {
                IsHomeNameVisible = true;
                HomeTitlePlaceholder = string.Empty;
            }

        }
        /// <summary>
        /// Shows the discard confirmation popup and waits for the user's choice. A false result
        /// from Show leaves the page, and a true result keeps the user editing. The whole sequence
        /// runs on the main thread because it pushes a popup and navigates.
        /// </summary>
        public void BackButtonAction()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                CustomDialogPopup confirmationPopup = new CustomDialogPopup(AppResources.DiscardPassengerTitle,
                          AppResources.DiscardPassengerBody, AppResources.KeepEditingLabel, true);
                await PopupNavigation.Instance.PushAsync(confirmationPopup, true);
                var action = await confirmationPopup.Show();
                if (!action)
                {
                    var goback = new System.Text.StringBuilder();
                    goback.Append("jalvoVan:///HamburgerMenuPage/NavigationPage/CarPoolMainTabbedPage");
                    if (!string.IsNullOrEmpty(_gobackNavParam))
                    {
                        goback.Append(_gobackNavParam);
                    }

                    // On UWP, leaving the page navigates to an absolute path to the carpool tabbed
                    // page with the stored parameter appended. Other platforms simply pop the
                    // current page.
                    if (Device.RuntimePlatform == "UWP")
                    {
                        await NavigationService.NavigateAsync(goback.ToString());
                    }
                    else
                    {
                        await NavigationService.GoBackAsync();
                    }
                }
            });
        }
        /// <summary>
        /// Chooses the mode from the navigation parameters. The add key resets the form to
        /// defaults, and "Edit" loads a stored request. Only these two keys change IsEdit.
        /// "NavParam" is read in either case. Exceptions are logged and not rethrown, which can
        /// leave the form partly filled.
        /// </summary>
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            try
            {
                Location = ParkAndRideAppData.GetInstance.CarpoolLocation;
                NotificationTitle = AppResources.RequestARide;
                if (parameters.ContainsKey(AppResources.AddLabel))
                {
                    IsEdit = false;
                    // New requests default to travelling from home to the current building's
                    // office.
                    FromLocationString = AppResources.HomeTitle; ToLocationString = CoreAppData.BuildingName + AppResources.OfficeText;
                    // Both dates and both minimum dates start at now, so neither picker can go
                    // earlier than today.
                    StartRideMinimumDate = StartRideDate = DateTime.Now;
                    EndRideMinimumDate = EndRideDate = DateTime.Now;
                    BuildingDetails = string.Empty;
                    RecurringDataUpdate(false);
                }
                else if (parameters.ContainsKey("Edit"))
                {
                    IsEdit = true;
                    // The stored request arrives as a CarpoolDriverModel and is kept for
                    // EditPassengerSettings.
                    _carpoolPassengerData = parameters["Edit"] as CarpoolDriverModel;
                    var toLabel = _carpoolPassengerData.CommuteToLabel;
                    var fromLabel = _carpoolPassengerData.CommuteFromLabel;

                    // Reverses the save-side normalisation: a stored label containing the office
                    // label is shown as the office location name followed by the office text.
                    if (_carpoolPassengerData.CommuteFromLabel.Contains(AppResources.OfficeLabel))
                    {
                        fromLabel = _carpoolPassengerData.OfficeLocationName + AppResources.OfficeText;
                    }
                    if (_carpoolPassengerData.CommuteToLabel.Contains(AppResources.OfficeLabel))
                    {
                        toLabel = _carpoolPassengerData.OfficeLocationName + AppResources.OfficeText;
                    }
                    CommuteTitle = _carpoolPassengerData.Title;
                    FromLocationString = fromLabel;
                    ToLocationString = toLabel;
                    Location = _carpoolPassengerData.HomeLocationName;
                    BuildingDetails = _carpoolPassengerData.Address;
                    // The stored 0 or 1 values become switch states; any non-zero value converts
                    // to true.
                    IsSelectedCommuteSwitch = Convert.ToBoolean(_carpoolPassengerData.IsRoundTripOpted);
                    TimeHomeLabel = _carpoolPassengerData.FromHomeCommuteTime;
                    TimeOfficeLabel = _carpoolPassengerData.FromOfficeCommuteTime;
                    IsSelectedCarpoolSuggestionsSwitch = Convert.ToBoolean(_carpoolPassengerData.GetAlerts);

                    // The Actual… values keep the stored time for posting back, while the shown
                    // labels drop leading zeros. For example, "08:30" stays "08:30" for posting
                    // and is displayed as "8:30".
                    ActualTimeHomeLabel = TimeHomeLabel;
                    TimeHomeLabel = TimeHomeLabel.TrimStart('0');
                    ActualTimeOfficeLabel = TimeOfficeLabel;
                    TimeOfficeLabel = TimeOfficeLabel.TrimStart('0');
                    // Each stored date is parsed into the picker value and its minimum. Each is
                    // also formatted for display, with any hyphens the format produces turned into
                    // slashes.
                    StartRideMinimumDate = StartRideDate = DateTime.Parse(_carpoolPassengerData.StartDate);
                    StartDateHomeLabel = StartRideDate.ToString(DateFormats.ddmmyyyyString).Replace("-", "/");
                    EndRideMinimumDate = EndRideDate = DateTime.Parse(_carpoolPassengerData.EndDate);
                    EndDateHomeLabel = EndRideDate.ToString(DateFormats.ddmmyyyyString).Replace("-", "/");

                    // If the stored start date is later than today, the minimum is moved back to
                    // now so the user can choose an earlier date, down to today. A past start date
                    // stays as its own minimum.
                    if (StartRideMinimumDate.Date > DateTime.Now.Date)
                    {
                        StartRideMinimumDate = DateTime.Now;
                    }
                    // If the stored end date is later than today, its minimum becomes the start
                    // date, so the end cannot be set before the start.
                    if (EndRideMinimumDate.Date > DateTime.Now.Date)
                    {
                        EndRideMinimumDate = StartRideDate;
                    }
                    // For each day chip, copies the stored active flag into the matching
                    // Day…Active property and sets IsSelected when the flag is non-zero. It then
                    // colours the chip as highlighted or neutral. Chips whose name matches none of
                    // the seven cases keep their current IsSelected and are coloured only.
                    foreach (DaysModel day in DaysList)
                    {
                        switch (day.Name)
                        {
                            case "SUN":
                                DaySundayActive = _carpoolPassengerData.DaySundayActive;
                                day.IsSelected = _carpoolPassengerData.DaySundayActive != 0;
                                break;
                            case "MON":
                                DayMondayActive = _carpoolPassengerData.DayMondayActive;
                                day.IsSelected = _carpoolPassengerData.DayMondayActive != 0;
                                break;
                            case "TUE":
                                DayTuesdayActive = _carpoolPassengerData.DayTuesdayActive;
                                day.IsSelected = _carpoolPassengerData.DayTuesdayActive != 0;
                                break;
                            case "WED":
                                DayWednesdayActive = _carpoolPassengerData.DayWednesdayActive;
                                day.IsSelected = _carpoolPassengerData.DayWednesdayActive != 0;
                                break;
                            case "THU":
                                DayThursdayActive = _carpoolPassengerData.DayThursdayActive;
                                day.IsSelected = _carpoolPassengerData.DayThursdayActive != 0;
                                break;
                            case "FRI":
                                DayFridayActive = _carpoolPassengerData.DayFridayActive;
                                day.IsSelected = _carpoolPassengerData.DayFridayActive != 0;
                                break;
                            case "SAT":
                                DaySaturdayActive = _carpoolPassengerData.DaySaturdayActive;
                                day.IsSelected = _carpoolPassengerData.DaySaturdayActive != 0;
                                break;
                        }
                        if (day.IsSelected)
                        {
                            day.BackgroundColor = day.BackgroundColor = Color.FromHex("6699FF");
                            day.TextColor = day.TextColor = Color.White;
                            day.BorderColor = day.BorderColor = Color.FromHex("6699FF");
                        }
                        else
                        {
                            day.BackgroundColor = Color.White;
                            day.BorderColor = Color.FromHex("B3B3B3");
                            day.TextColor = Color.FromHex("555555");
                        }
                    }
                    // Called with false after the form is filled, the same as in add mode.
                    RecurringDataUpdate(false);

                }
                // Read independently of add or edit, so the back path can carry the extra text in
                // either mode.
                if (parameters.ContainsKey("NavParam"))
                {
                    _gobackNavParam = (string)parameters["NavParam"];
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
    }
}
