/*
 * Drives the screen for creating or editing a saved commute route: it loads the route's fields
 * from navigation parameters, lets the user pick a travel mode from a popup, validates the form
 * and posts the result through the park-and-ride service. OnNavigatedTo runs first and decides
 * between add and edit mode, filling the inherited form properties and the travel-mode list. The
 * chosen mode is tracked both by name in CommuteSlot and by numeric ID in _commuteMode, which
 * OnCommuteSelected and the options loop keep in step. The done command validates, then calls
 * SaveCommuteSettings or EditCommuteSettings according to IsEdit, and both share an IsBusy guard
 * that dims the done button while a request is in flight.
 */
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Resources;
using jalvoVan.ParkAndRide.Models.Commute;
using jalvoVan.ParkAndRide.Services;
using jalvoVan.ParkAndRide.Views.Commute;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace jalvoVan.ParkAndRide.ViewModels.Commute
{
    /// <summary>
    /// Passes the navigation, service and dialog dependencies on to BaseCreateViewModel; the form
    /// fields, day flags and time labels used below are not declared here and come from that base.
    /// </summary>
    public class CreateCommuteViewModel : BaseCreateViewModel
    {
        /// <summary>
        /// Numeric ID of the chosen travel mode, sent as CommuteModeID; it stays 0 until a mode is
        /// picked or a name match is found in OnNavigatedTo, and it is handed to the popup as the
        /// preselected mode.
        /// </summary>
        private int _commuteMode;
        /// <summary>
        /// Record passed in under the "Edit" navigation key; EditCommuteSettings reads its ID and
        /// location IDs, so it is set, and needed, only in edit mode.
        /// </summary>
        private UserCommuteModel _commuteData;

        /// <summary>
        /// Display name of the chosen travel mode; ColorChanger and the OnNavigatedTo loop match
        /// options against it by exact name.
        /// </summary>
        private string _commuteSlot;
        public string CommuteSlot { get { return _commuteSlot; } set { _commuteSlot = value; RaisePropertyChanged(); } }

        /// <summary>
        /// True while the mode picker is open; ClosePopup and every selection set it back to false.
        /// </summary>
        private bool _commuteOptionVisibility;
        public bool CommuteOptionVisibility { get { return _commuteOptionVisibility; } set { _commuteOptionVisibility = value; RaisePropertyChanged(); } }

        /// <summary>
        /// Travel modes offered in the picker, copied from ParkAndRideAppData in OnNavigatedTo;
        /// each item's IsSelected flag marks the current choice.
        /// </summary>
        private ObservableCollection<GetUserTravelModes> _commuteOptions = new ObservableCollection<GetUserTravelModes>();
        public ObservableCollection<GetUserTravelModes> CommuteOptions { get { return _commuteOptions; } set { _commuteOptions = value; RaisePropertyChanged(); } }

        /// <summary>
        /// Holds the string passed under the "NavParams" navigation key, or an empty string when
        /// none was passed.
        /// </summary>
        public string NavParams { get; set; } = "";
        public ICommand NotificationDoneCommand { get; private set; }

        public ICommand PopUpCloseCommand { get; private set; }

        /// <summary>
        /// A new command is built on every read of this property; each one routes the tapped mode
        /// straight to OnCommuteSelected.
        /// </summary>
        public DelegateCommand<GetUserTravelModes> OnCommuteSelectedCommand
        {
            get { return new DelegateCommand<GetUserTravelModes>((model) => OnCommuteSelected(model)); }
        }

        /// <summary>
        /// Opens the travel-mode popup unless CoreAppData.RgPluginWait is set, in which case the
        /// tap does nothing.
        /// </summary>
        public DelegateCommand CommuteDropDownCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    if (!CoreAppData.RgPluginWait)
                    {
                        // Unsubscribing before subscribing keeps a single handler for the
                        // "SelectedTravelModeFlag" message; without it, every tap would add
                        // another handler and one message would run OnCommuteSelected several
                        // times.
                        MessagingCenter.Unsubscribe<SelectionPopUp, GetUserTravelModes>(this, "SelectedTravelModeFlag");
                        MessagingCenter.Subscribe<SelectionPopUp, GetUserTravelModes>(this, "SelectedTravelModeFlag", (arg1, arg2) =>
                        {
                            OnCommuteSelected(arg2);
                        });
                        CommuteOptionVisibility = true;

                        // The popup gets the option list and the current mode ID, and can report a
                        // choice both through the message above and through this callback.
                        var even = new SelectionPopUp(CommuteOptions, _commuteMode, (x, y) =>
                        {
                            ProceedOnCommuteSelected(x, y);
                        });
                        // The push is not awaited, so the command returns while the popup is still
                        // opening.
                        PopupNavigation.Instance.PushAsync(even, true);
                    }
                });
            }
        }

        /// <summary>
        /// Callback from SelectionPopUp: a false proceed flag leaves the current selection
        /// untouched.
        /// </summary>
        private void ProceedOnCommuteSelected(bool proceed, GetUserTravelModes travelModes)
        {
            if (proceed)
            {
                OnCommuteSelected(travelModes);
            }
        }

        public ICommand NameEntryFocused { get; set; }
        public ICommand NameEntryUnfocused { get; set; }

        private readonly IParkAndRideServices _parkAndRideServices;
        /// <summary>
        /// Keeps its own reference to the service for the post calls and wires the four commands;
        /// the last two lines put the name entry in its unfocused, empty state, matching what
        /// NameEntryUnfocusedAction sets when no title is typed.
        /// </summary>
        public CreateCommuteViewModel(INavigationService navigationService, IParkAndRideServices parkAndRideServices, IPageDialogService pageDialogService) : base(navigationService, parkAndRideServices, pageDialogService)
        {
            _parkAndRideServices = parkAndRideServices;

            NotificationDoneCommand = new Command(async () => await NotificationDoneAction());
            PopUpCloseCommand = new Command(ClosePopup);

            NameEntryFocused = new Command(NameEntryFocusedAction);
            NameEntryUnfocused = new Command(NameEntryUnfocusedAction);

            IsNameVisible = false;
            CommuteTitlePlaceholder = AppResources.RouteName;
        }

        /*Close Pop up*/
        public void ClosePopup()
        {
            // Only hides the picker; CommuteSlot and _commuteMode keep whatever was chosen before.
            CommuteOptionVisibility = false;
        }

        /*Commute slot Amend*/
        private void OnCommuteSelected(GetUserTravelModes model)
        {
            // Updates the ID sent to the server and the displayed name together, closes the
            // picker, then reruns ColorChanger so the list highlights exactly the new choice.
            _commuteMode = model.ID;
            CommuteSlot = model.Name;
            CommuteOptionVisibility = false;
            ColorChanger();
        }

        /// <summary>
        /// Checks the form in a fixed order and stops at the first failure with one alert: empty
        /// title, title of only whitespace, no day selected, then, for one-way routes only, a
        /// missing time for the side the trip starts from. When all checks pass it picks the save
        /// or edit call by IsEdit. Exceptions here only go to analytics, with nothing shown.
        /// </summary>
        private async Task NotificationDoneAction()
        {
            try
            {
                if (string.IsNullOrEmpty(CommuteTitle))
                {
                    CoreAppData.GetInstance.GenericAlert(AppResources.RouteName, AppResources.AddRouteName);
                    return;
                }

                // A title such as "   " passes the empty check above but trims to empty, so it
                // gets the same alert.
                if (!string.IsNullOrEmpty(CommuteTitle) && string.IsNullOrEmpty(CommuteTitle.Trim()))
                {
                    CoreAppData.GetInstance.GenericAlert(AppResources.RouteName, AppResources.AddRouteName);
                    return;
                }

                // All returns true when no day is selected, and also when DaysList is empty, so
                // either case blocks the save.
                if (DaysList.All(x => !x.IsSelected))
                {
                    CoreAppData.GetInstance.GenericAlert(AppResources.SelectDays, AppResources.PleaseSelectDays);
                    return;
                }

                // A round trip skips the time checks. For one-way routes the start label decides
                // which time is required: Home needs TimeHomeLabel, the building's office label
                // needs TimeOfficeLabel, and any other start label needs neither.
                if (!IsSelectedCommuteSwitch)
                {
                    if ((FromLocationString == AppResources.HomeTitle) && (string.IsNullOrEmpty(TimeHomeLabel)))
                    {
                        CoreAppData.GetInstance.GenericAlert(AppResources.SelectTime, AppResources.PleaseSelectTime);
                        return;
                    }

                    if ((FromLocationString == CoreAppData.BuildingName + AppResources.OfficeText) && (string.IsNullOrEmpty(TimeOfficeLabel)))
                    {
                        CoreAppData.GetInstance.GenericAlert(AppResources.SelectTime, AppResources.PleaseSelectTime);
                        return;
                    }
                }

                // The address is posted as it stands, so null is turned into an empty string
                // first.
                if (BuildingDetails == null)
                {
                    BuildingDetails = string.Empty;
                }

                if (IsEdit == false)
                {
                    await SaveCommuteSettings();
                }
                else
                {
                    await EditCommuteSettings();
                }
            }
            catch (Exception exception)
            {
                AnalyticsSingleton.GetInstance.Analyze(exception);
            }
        }

        /*Method to add commute on save click */

        public async Task SaveCommuteSettings()
        {
            // Posts a new route. The IsBusy check drops repeat taps while a request runs; the done
            // button is disabled and dimmed to half opacity, and all three flags are restored
            // after the try/catch whether the call succeeded or threw.
            if (!IsBusy)
            {
                try
                {
                    IsEnableNotification = false;
                    NotificationOpacity = 0.5;
                    IsBusy = true;



                    // The two out values become FromHomeCommuteType and FromOfficeCommuteType in
                    // the model below.
                    CommuteValidation(out string timeFromHome, out string timeFromOffice);

                    // Without internet no request is made and only the no-connectivity alert is
                    // shown.
                    if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                    {
                        string toLabel = ToLocationString;
                        string fromLabel = FromLocationString;
                        // Any label containing AppResources.OfficeLabel is posted as just that
                        // label, dropping the building text around it; OnNavigatedTo does the
                        // reverse expansion when editing.
                        if (toLabel.Contains(AppResources.OfficeLabel)) { toLabel = AppResources.OfficeLabel; }
                        if (fromLabel.Contains(AppResources.OfficeLabel)) { fromLabel = AppResources.OfficeLabel; }

                        // ID 0 marks a new route; home and office location IDs come from current
                        // app data, whereas the edit path keeps them from the loaded record. Round
                        // trip goes out as 1 or 0, and the Actual time labels, not the trimmed
                        // display ones, are posted.
                        var model = new UserCommuteModel()
                        {
                            ID = 0,
                            Title = CommuteTitle,
                            Wwid = CoreAppData.UserID,
                            CommuteModeID = _commuteMode,
                            Address = BuildingDetails,
                            HomeLocationId = ParkAndRideAppData.GetInstance.LocationID,
                            HomeLocationName = Location,
                            CommuteFromLabel = fromLabel,
                            CommuteToLabel = toLabel,
                            IsRoundTripOpted = IsSelectedCommuteSwitch ? 1 : 0,
                            FromHomeCommuteType = timeFromHome,
                            FromHomeCommuteTime = ActualTimeHomeLabel,
                            FromOfficeCommuteType = timeFromOffice,
                            FromOfficeCommuteTime = ActualTimeOfficeLabel,
                            DaySundayActive = DaySundayActive,
                            DayMondayActive = DayMondayActive,
                            DayTuesdayActive = DayTuesdayActive,
                            DayWednesdayActive = DayWednesdayActive,
                            DayThursdayActive = DayThursdayActive,
                            DayFridayActive = DayFridayActive,
                            DaySaturdayActive = DaySaturdayActive,
                            OfficeLocationId = CoreAppData.CarpoolOfficeLocationId
                        };

                        var response = await _parkAndRideServices.PostUserCommuteSettings(model);
                        // Only the Success and DataExists messages are handled; a null response or
                        // any other message leaves the screen as it is, with no alert.
                        if (response != null)
                        {
                            if (response.Message == AppResources.Success)
                            {
                                CoreAppData.GetInstance.InvokeToast(AppResources.RouteSavedSuccessfully);

                                // On UWP navigation uses CommuteSettingsPagePath; every other
                                // platform navigates by CommuteSettingsPage.
                                if (Device.RuntimePlatform == "UWP")
                                    await NavigationService.NavigateAsync(NavData.CommuteSettingsPagePath);
                                else
                                    await NavigationService.NavigateAsync(NavData.CommuteSettingsPage);
                            }
                            else if (response.Message == AppResources.DataExists)
                            {
                                CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.DataAlreadyExists);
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
                    // The failure alert is queued onto the main thread before it is shown.
                    Device.BeginInvokeOnMainThread(delegate
                    {
                        CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.CommuteCreationFailed);
                    });
                }

                IsBusy = false;
                NotificationOpacity = 1;
                IsEnableNotification = true;
            }
        }

        //Method to update commute settings

        public async Task EditCommuteSettings()
        {
            // Same flow as SaveCommuteSettings, through the same PostUserCommuteSettings call; it
            // differs in the model's ID and its home and office location IDs, taken from
            // _commuteData, and in the success toast. It needs _commuteData, which only the "Edit"
            // branch of OnNavigatedTo sets.
            if (!IsBusy)
            {
                try
                {
                    IsEnableNotification = false;
                    NotificationOpacity = 0.5;
                    IsBusy = true;

                    CommuteValidation(out string timeFromHome, out string timeFromOffice);

                    if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                    {
                        string toLabel = ToLocationString;
                        string fromLabel = FromLocationString;
                        if (toLabel.Contains(AppResources.OfficeLabel)) { toLabel = AppResources.OfficeLabel; }
                        if (fromLabel.Contains(AppResources.OfficeLabel)) { fromLabel = AppResources.OfficeLabel; }

                        var model = new UserCommuteModel()
                        {
                            ID = _commuteData.ID,
                            Title = CommuteTitle,
                            Wwid = CoreAppData.UserID,
                            CommuteModeID = _commuteMode,
                            Address = BuildingDetails,
                            HomeLocationId = _commuteData.HomeLocationId,
                            HomeLocationName = Location,
                            CommuteFromLabel = fromLabel,
                            CommuteToLabel = toLabel,
                            IsRoundTripOpted = IsSelectedCommuteSwitch ? 1 : 0,
                            FromHomeCommuteType = timeFromHome,
                            FromHomeCommuteTime = ActualTimeHomeLabel,
                            FromOfficeCommuteType = timeFromOffice,
                            FromOfficeCommuteTime = ActualTimeOfficeLabel,
                            DaySundayActive = DaySundayActive,
                            DayMondayActive = DayMondayActive,
                            DayTuesdayActive = DayTuesdayActive,
                            DayWednesdayActive = DayWednesdayActive,
                            DayThursdayActive = DayThursdayActive,
                            DayFridayActive = DayFridayActive,
                            DaySaturdayActive = DaySaturdayActive,
                            OfficeLocationId = _commuteData.OfficeLocationId

                        };

                        var response = await _parkAndRideServices.PostUserCommuteSettings(model);
                        if (response != null)
                        {
                            if (response.Message == AppResources.Success)
                            {
                                CoreAppData.GetInstance.InvokeToast(AppResources.RouteEditedSuccessfully);
                                if (Device.RuntimePlatform == "UWP")
                                    await NavigationService.NavigateAsync(NavData.CommuteSettingsPagePath);
                                else
                                    await NavigationService.NavigateAsync(NavData.CommuteSettingsPage);
                            }
                            else if (response.Message == AppResources.DataExists)
                            {
                                CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.DataAlreadyExists);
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
                    Device.BeginInvokeOnMainThread(delegate
                    {
                        CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.CommuteCreationFailed);
                    });
                }

                IsBusy = false;
                NotificationOpacity = 1;
                IsEnableNotification = true;
            }
        }

        //Overriding OnNavigatedTo to invoke on page navigated to 
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            // Resets Location and BuildingDetails from app data, then fills the form from the
            // "Add" or "Edit" key; with neither key only those two fields and the option list
            // change. Afterwards it copies the travel modes into CommuteOptions, resolves
            // _commuteMode from CommuteSlot by name and highlights it. An exception goes to
            // analytics and leaves the form partly filled.
            base.OnNavigatedTo(parameters);

            try
            {
                Location = ParkAndRideAppData.GetInstance.Location;
                BuildingDetails = ParkAndRideAppData.GetInstance.UserHomeAddress;

                if (parameters.ContainsKey("Add"))
                {
                    IsEdit = false;
                    // In add mode the "Add" value is the preselected mode name, and the route
                    // starts at Home and ends at the user's building office.
                    CommuteSlot = (string)parameters["Add"];
                    NotificationTitle = AppResources.SaveRoute;
                    FromLocationString = AppResources.HomeTitle; ToLocationString = CoreAppData.BuildingName + AppResources.OfficeText;
                }
                else if (parameters.ContainsKey("Edit"))
                {
                    IsEdit = true;
                    _commuteData = parameters["Edit"] as UserCommuteModel;

                    var to = _commuteData.CommuteToLabel;
                    var from = _commuteData.CommuteFromLabel;
                    // Stored labels containing the office label are shown as the record's office
                    // location name plus the office text; other labels are shown as stored.
                    if (_commuteData.CommuteFromLabel.Contains(AppResources.OfficeLabel))
                    {
                        from = _commuteData.OfficeLocationName + AppResources.OfficeText;
                    }
                    if (_commuteData.CommuteToLabel.Contains(AppResources.OfficeLabel))
                    {
                        to = _commuteData.OfficeLocationName + AppResources.OfficeText;
                    }

                    CommuteSlot = _commuteData.CommuteModeName;
                    CommuteTitle = _commuteData.Title;
                    FromLocationString = from;
                    ToLocationString = to;
                    Location = _commuteData.HomeLocationName;
                    BuildingDetails = _commuteData.Address;
                    // Convert.ToBoolean maps 0 to false and any other number to true.
                    IsSelectedCommuteSwitch = Convert.ToBoolean(_commuteData.IsRoundTripOpted);
                    TimeHomeLabel = _commuteData.FromHomeCommuteTime;
                    TimeOfficeLabel = _commuteData.FromOfficeCommuteTime;

                    // The stored times stay unchanged in the Actual labels, which are what gets
                    // posted; only the displayed copies lose leading zeros, so "09:30" shows as
                    // "9:30" while "09:30" is saved again.
                    ActualTimeHomeLabel = TimeHomeLabel;
                    TimeHomeLabel = TimeHomeLabel.TrimStart('0');

                    ActualTimeOfficeLabel = TimeOfficeLabel;
                    TimeOfficeLabel = TimeOfficeLabel.TrimStart('0');
                    NotificationTitle =AppResources.EditNotificationDash + CommuteSlot;

                    // Each day chip, matched by its short name, takes its flag from the record: 0
                    // means off, any other value means on; a name outside SUN to SAT changes
                    // nothing.
                    foreach (var item in DaysList)
                    {
                        switch (item.Name)
                        {
                            case "SUN":
                                DaySundayActive = _commuteData.DaySundayActive;
                                item.IsSelected = _commuteData.DaySundayActive == 0 ? false : true;
                                break;
                            case "MON":
                                DayMondayActive = _commuteData.DayMondayActive;
                                item.IsSelected = _commuteData.DayMondayActive == 0 ? false : true;
                                break;
                            case "TUE":
                                DayTuesdayActive = _commuteData.DayTuesdayActive;
                                item.IsSelected = _commuteData.DayTuesdayActive == 0 ? false : true;
                                break;
                            case "WED":
                                DayWednesdayActive = _commuteData.DayWednesdayActive;
                                item.IsSelected = _commuteData.DayWednesdayActive == 0 ? false : true;
                                break;
                            case "THU":
                                DayThursdayActive = _commuteData.DayThursdayActive;
                                item.IsSelected = _commuteData.DayThursdayActive == 0 ? false : true;
                                break;
                            case "FRI":
                                DayFridayActive = _commuteData.DayFridayActive;
                                item.IsSelected = _commuteData.DayFridayActive == 0 ? false : true;
                                break;
                            case "SAT":
                                DaySaturdayActive = _commuteData.DaySaturdayActive;
                                item.IsSelected = _commuteData.DaySaturdayActive == 0 ? false : true;
                                break;
                        }

                        // Selected chips get the highlight colours; unselected chips keep whatever
                        // colours they already have.
                        if (item.IsSelected)
                        {
                            item.BackgroundColor = item.BackgroundColor = Xamarin.Forms.Color.FromHex("6699FF");
                            item.TextColor = item.TextColor = Xamarin.Forms.Color.White;
                            item.BorderColor = item.BorderColor = Xamarin.Forms.Color.FromHex("6699FF");
                        }
                    }


                }

                if (parameters.ContainsKey("NavParams"))
                    NavParams = (string)parameters["NavParams"];

                // When app data has no options, the list, _commuteMode and highlighting are left
                // untouched. The loop sets _commuteMode to the ID of the last option whose name
                // equals CommuteSlot; with no match it keeps its previous value.
                if (ParkAndRideAppData.GetInstance.CommuteOptions != null)
                {
                    foreach (var item in ParkAndRideAppData.GetInstance.CommuteOptions)
                    {
                        CommuteOptions.Add(item);
                        if (CommuteSlot == item.Name)
                        {
                            _commuteMode = item.ID;
                        }
                    }

                    ColorChanger();
                }

                // A stored NA_Text address is shown as an empty field instead.
                if (BuildingDetails == AppResources.NA_Text)
                {
                    BuildingDetails = string.Empty;
                }
            }
            catch (Exception exception)
            {
                AnalyticsSingleton.GetInstance.Analyze(exception);
            }
        }


        /// <summary>
        /// Sets IsSelected on exactly the options whose name equals CommuteSlot and clears it on
        /// all others, so a slot with no matching option leaves nothing highlighted.
        /// </summary>
        private void ColorChanger()
        {
            try
            {
                foreach (var item in CommuteOptions)
                {
                    if (item.Name == CommuteSlot)
                        item.IsSelected = true;
                    else
                        item.IsSelected = false;
                }
            }
            catch (Exception exception)
            {
                AnalyticsSingleton.GetInstance.Analyze(exception);
            }
        }

        /*Enlarge the smaller text box of routename when user focus it*/

        void NameEntryFocusedAction()
        {
            // While the entry has focus the larger name box is shown and the placeholder cleared;
            // the change is run on the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                IsNameVisible = true;
                CommuteTitlePlaceholder = String.Empty;
            });
        }

        /*Shrink the larger text box of routename when user unfocus from it*/

        void NameEntryUnfocusedAction()
        {
            // On losing focus the box shrinks and the placeholder returns only when no title was
            // typed; any non-empty title, even whitespace, keeps the larger box.
            if (string.IsNullOrEmpty(CommuteTitle))
            {
                IsNameVisible = false;
                CommuteTitlePlaceholder = AppResources.RouteName;
            }
            else
            {
                IsNameVisible = true;
                CommuteTitlePlaceholder = string.Empty;
            }


        }

    }
}
