/*
 * Drives the form for creating or editing a carpool ride offer as a driver, and sends it through
 * IParkAndRideServices. Three fixed option lists (extra time, extra distance, free seats) open in
 * PickerPopUp dialogs, and the chosen item's text becomes a label that is later parsed into a
 * number for the request. OnNavigatedTo fills the form with defaults for a new offer, loads a
 * stored CarpoolDriverModel for editing, or merges stop locations returned from the location page
 * into _stopLocationIDs and StopLocationNames. NotificationDoneCommand checks the inputs and then
 * calls SaveDriverSettings or EditDriverSettings, depending on IsEdit. Editing depends on
 * _carpoolPassengerData, which only an earlier "Edit" navigation sets.
 */
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Models;
using jalvoVan.Core.Resources;
using jalvoVan.Core.ViewModels;
using jalvoVan.ParkAndRide.Models.Carpool;
using jalvoVan.ParkAndRide.Models.Commute;
using jalvoVan.ParkAndRide.Models.MyCar;
using jalvoVan.ParkAndRide.Popups;
using jalvoVan.ParkAndRide.Services;
using jalvoVan.ParkAndRide.Views.Carpool;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using static jalvoVan.ParkAndRide.ViewModels.Carpool.CreateDriverVM;

namespace jalvoVan.ParkAndRide.ViewModels.Carpool
{
    /// <summary>
    /// Members such as CommuteTitle, DaysList, IsBusy, IsEdit, the time and date labels and the day
    /// flags are not declared here, so they come from BaseCreateViewModel. This class adds the
    /// pickers, the stop list and the request building.
    /// </summary>
    public class CreateDriverVM : BaseCreateViewModel
    {
        /// <summary>
        /// Kept for the driver-settings post and the vehicle lookup. The same instance is also
        /// passed to the base constructor.
        /// </summary>
        private readonly IParkAndRideServices _parkAndRideServices;

        /// <summary>
        /// The three visibility flags are set true by their drop-down command. ClosePopup and each
        /// selection handler clear all three together, whichever one was open.
        /// </summary>
        public bool AdditionalTravelVisibility { get { return _additionalTravelVisibility; } set { _additionalTravelVisibility = value; RaisePropertyChanged(nameof(AdditionalTravelVisibility)); } }
        public bool AvailableSeatsVisibility { get { return _availableSeatsVisibility; } set { _availableSeatsVisibility = value; RaisePropertyChanged(nameof(AvailableSeatsVisibility)); } }
        public bool AdditionalDistanceVisibility { get { return _additionalDistanceVisibility; } set { _additionalDistanceVisibility = value; RaisePropertyChanged(nameof(AdditionalDistanceVisibility)); } }
        public string StopLocationNames { get { return _stopLocationNames; } set { _stopLocationNames = value; RaisePropertyChanged(nameof(StopLocationNames)); } }
        /// <summary>
        /// Holds option text such as "15 min". It is both what the user sees and the source of the
        /// minutes sent to the server, because ExtractNumber takes the leading digits from it.
        /// </summary>
        public string AdditionalTimeLabel { get { return _additionalTimeLabel; } set { _additionalTimeLabel = value; RaisePropertyChanged(nameof(AdditionalTimeLabel)); } }
        /// <summary>
        /// Holds digits only, such as "2", because both submit paths convert it with
        /// Convert.ToInt32. An empty value stops NotificationDoneAction before any request is made.
        /// </summary>
        public string AvailableSeatsLabel { get { return _availableSeatsLabel; } set { _availableSeatsLabel = value; RaisePropertyChanged(nameof(AvailableSeatsLabel)); } }
        /// <summary>
        /// Holds text such as "5 km", parsed by ExtractNumber into the AdditionalDistance field.
        /// </summary>
        public string AdditionalDistanceLabel { get { return _additionalDistanceLabel; } set { _additionalDistanceLabel = value; RaisePropertyChanged(nameof(AdditionalDistanceLabel)); } }
        /// <summary>
        /// The stop-location IDs that are passed to the location page, rebuilt from its "save"
        /// result, and sent as StopLocations. Both submit paths add the carpool master location to
        /// it if it is missing.
        /// </summary>
        List<int> _stopLocationIDs = new List<int>();

        /// <summary>
        /// The three option lists are filled once in the constructor and are never changed after
        /// that. Only the IsSelected flag of each item changes.
        /// </summary>
        public ObservableCollection<AdditionalModel> AdditionalTravelList { get { return _additionalTravelList; } set { _additionalTravelList = value; RaisePropertyChanged(nameof(AdditionalTravelList)); } }
        public ObservableCollection<AdditionalModel> AdditionalDistanceList { get { return _additionalDistanceList; } set { _additionalDistanceList = value; RaisePropertyChanged(nameof(AdditionalDistanceList)); } }
        public ObservableCollection<AdditionalModel> AvailableSeatsList { get { return _availableSeatsList; } set { _availableSeatsList = value; RaisePropertyChanged(nameof(AvailableSeatsList)); } }

        public ICommand PopUpCloseCommand { private set; get; }
        public ICommand NotificationDoneCommand { private set; get; }
        public ICommand LocationsCommand { private set; get; }

        /// <summary>
        /// An expression-bodied property, so each read builds a new DelegateCommand around the same
        /// handler.
        /// </summary>
        public DelegateCommand<AdditionalModel> AdditionalTravelSelectedCommand => new DelegateCommand<AdditionalModel>(OnAdditionalTravelSelectedAction);
        /// <summary>
        /// Opens the extra-time picker. Any exception is sent to analytics instead of reaching the
        /// UI.
        /// </summary>
        public DelegateCommand AdditionalTravelDropDownCommand => new DelegateCommand(() =>
        {
            try
            {
                // The popup is pushed only while CoreAppData.RgPluginWait is false. Otherwise the
                // tap does nothing.
                if (!CoreAppData.RgPluginWait)
                {
                    AdditionalTravelVisibility = true;
                    // The popup gets a title, the options, the current label so it can show the
                    // current choice, and a callback that reports whether to apply the pick.
                    var popup = new PickerPopUp("Extra time", AdditionalTravelList, AdditionalTimeLabel, ProceedOnAdditionalTravelSelectedAction);
                    PopupNavigation.Instance.PushAsync(popup);
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        });
        /// <summary>
        /// Callback from the extra-time popup. When proceed is false nothing changes, so the label,
        /// the highlight and the visibility flag keep their values.
        /// </summary>
        private void ProceedOnAdditionalTravelSelectedAction(bool proceed, AdditionalModel model)
        {
            if (proceed)
            {
                OnAdditionalTravelSelectedAction(model);
            }
        }
        /// <summary>
        /// A new command is built on each read. It applies a tapped seat option directly, without
        /// the popup callback.
        /// </summary>
        public DelegateCommand<AdditionalModel> AvailableSeatsSelectedCommand => new DelegateCommand<AdditionalModel>(OnAvailableSeatsSelectedAction);

        /// <summary>
        /// Opens the seat picker under the same RgPluginWait guard and error handling as the
        /// extra-time drop-down.
        /// </summary>
        public DelegateCommand AvailableSeatsDropDownCommand => new DelegateCommand(() =>
        {
            try
            {
                if (!CoreAppData.RgPluginWait)
                {
                    AvailableSeatsVisibility = true;
                    var popup = new PickerPopUp("Available seats", AvailableSeatsList, AvailableSeatsLabel, ProceedOnAvailableSeatsSelectedAction);
                    PopupNavigation.Instance.PushAsync(popup);
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        });
        /// <summary>
        /// Callback from the seat popup. Only proceed == true passes the model on to
        /// OnAvailableSeatsSelectedAction.
        /// </summary>
        private void ProceedOnAvailableSeatsSelectedAction(bool proceed, AdditionalModel model)
        {
            if (proceed)
            {
                OnAvailableSeatsSelectedAction(model);
            }
        }
        /// <summary>
        /// A new command is built on each read. It applies a tapped distance option directly.
        /// </summary>
        public DelegateCommand<AdditionalModel> AdditionalDistanceSelectedCommand => new DelegateCommand<AdditionalModel>(OnAdditionalDistanceSelectedAction);

        /// <summary>
        /// Opens the distance picker under the same RgPluginWait guard and error handling as the
        /// other drop-downs.
        /// </summary>
        public DelegateCommand AdditionalDistanceDropDownCommand => new DelegateCommand(() =>
        {
            try
            {
                if (!CoreAppData.RgPluginWait)
                {
                    AdditionalDistanceVisibility = true;
                    var popup = new PickerPopUp("Extra distance", AdditionalDistanceList, AdditionalDistanceLabel, ProceedOnAdditionalDistanceSelectedAction);
                    PopupNavigation.Instance.PushAsync(popup);
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        });
        /// <summary>
        /// Callback from the distance popup. A false proceed leaves the distance label unchanged.
        /// </summary>
        private void ProceedOnAdditionalDistanceSelectedAction(bool proceed, AdditionalModel model)
        {
            if (proceed)
            {
                OnAdditionalDistanceSelectedAction(model);
            }
        }

        /// <summary>
        /// The title entry focus commands toggle the floating label (IsNameVisible) and the
        /// placeholder.
        /// </summary>
        public ICommand NameEntryFocused { get; set; }
        public ICommand NameEntryUnfocused { get; set; }

        /// <summary>
        /// The address entry focus commands do the same for BuildingDetails, using
        /// IsHomeNameVisible and HomeTitlePlaceholder.
        /// </summary>
        public ICommand HomeNameEntryFocused { get; set; }
        public ICommand HomeNameEntryUnfocused { get; set; }
        /// <summary>
        /// Shows a discard confirmation before leaving the page.
        /// </summary>
        public ICommand BackButtonCommand { private set; get; }

        private ObservableCollection<AdditionalModel> _additionalTravelList = new ObservableCollection<AdditionalModel>();
        private ObservableCollection<AdditionalModel> _additionalDistanceList = new ObservableCollection<AdditionalModel>();
        private ObservableCollection<AdditionalModel> _availableSeatsList = new ObservableCollection<AdditionalModel>();
        private bool _additionalTravelVisibility, _additionalDistanceVisibility, _availableSeatsVisibility;
        private string _stopLocationNames, _additionalTimeLabel, _additionalDistanceLabel, _availableSeatsLabel;
        /// <summary>
        /// Extra navigation text from the "NavParam" parameter. It is appended to the absolute path
        /// used on UWP when the user discards the form, and ignored while it is empty.
        /// </summary>
        private string _gobackNavParam = "";
        /// <summary>
        /// One selectable picker option. Name is both the shown text and the value matched against
        /// the current label, so it must equal the label text exactly for the highlight to appear.
        /// </summary>
        public class AdditionalModel : ViewModelBase
        {

            public string Name { get; set; }
            /// <summary>
            /// Tags the option with the list it belongs to. The constructor sets Time, Distance or
            /// Seats to match the list it adds the option to.
            /// </summary>
            public PickerType PickerTypeProperty { get; set; }
            public enum PickerType
            {
                Distance,
                Time,
                Seats,
            }
            private bool _isSelected;
            /// <summary>
            /// Raises a change notification so a bound list row can restyle itself. Only the three
            /// ColorChanger methods and data binding write it here.
            /// </summary>
            public bool IsSelected { get { return _isSelected; } set { _isSelected = value; RaisePropertyChanged(nameof(IsSelected)); } }
        }
        /// <summary>
        /// The offer being edited, set only in the "Edit" branch of OnNavigatedTo.
        /// EditDriverSettings reads its ID, HomeLocationId and OfficeLocationId, so it stays null
        /// for a new offer and must not be read on that path.
        /// </summary>
        CarpoolDriverModel _carpoolPassengerData;
        /// <summary>
        /// Wires the commands, fills the option lists and sets the placeholders. Nothing here
        /// depends on navigation parameters; OnNavigatedTo sets those values later.
        /// </summary>
        public CreateDriverVM(INavigationService navigationService, IParkAndRideServices parkAndRideServices, IPageDialogService pageDialogService) : base(navigationService, parkAndRideServices, pageDialogService)
        {
            _parkAndRideServices = parkAndRideServices;


            try
            {
                PopUpCloseCommand = new Command(ClosePopup);
                NotificationDoneCommand = new Command(async () => await NotificationDoneAction());
                LocationsCommand = new Command(async () => await OnLocationTapAction());

                NameEntryFocused = new Command(NameEntryFocusedAction);
                NameEntryUnfocused = new Command(NameEntryUnfocusedAction);
                HomeNameEntryFocused = new Command(HomeNameEntryFocusedAction);
                HomeNameEntryUnfocused = new Command(HomeNameEntryUnfocusedAction);
                BackButtonCommand = new Command(BackButtonAction);

                // Extra time runs from 10 to 35 minutes in steps of 5, giving six options. The "15
                // min" default set in OnNavigatedTo matches the second option.
                AdditionalTravelList.Add(new AdditionalModel { Name = "10 min", PickerTypeProperty = AdditionalModel.PickerType.Time });
                AdditionalTravelList.Add(new AdditionalModel { Name = "15 min", PickerTypeProperty = AdditionalModel.PickerType.Time });
                AdditionalTravelList.Add(new AdditionalModel { Name = "20 min", PickerTypeProperty = AdditionalModel.PickerType.Time });
                AdditionalTravelList.Add(new AdditionalModel { Name = "25 min", PickerTypeProperty = AdditionalModel.PickerType.Time });
                AdditionalTravelList.Add(new AdditionalModel { Name = "30 min", PickerTypeProperty = AdditionalModel.PickerType.Time });
                AdditionalTravelList.Add(new AdditionalModel { Name = "35 min", PickerTypeProperty = AdditionalModel.PickerType.Time });
                // Extra distance runs from 5 to 35 km in steps of 5, giving seven options. The "5
                // km" default matches the first option.
                AdditionalDistanceList.Add(new AdditionalModel { Name = "5 km", PickerTypeProperty = AdditionalModel.PickerType.Distance });
                AdditionalDistanceList.Add(new AdditionalModel { Name = "10 km", PickerTypeProperty = AdditionalModel.PickerType.Distance });
                AdditionalDistanceList.Add(new AdditionalModel { Name = "15 km", PickerTypeProperty = AdditionalModel.PickerType.Distance });
                AdditionalDistanceList.Add(new AdditionalModel { Name = "20 km", PickerTypeProperty = AdditionalModel.PickerType.Distance });
                AdditionalDistanceList.Add(new AdditionalModel { Name = "25 km", PickerTypeProperty = AdditionalModel.PickerType.Distance });
                AdditionalDistanceList.Add(new AdditionalModel { Name = "30 km", PickerTypeProperty = AdditionalModel.PickerType.Distance });
                AdditionalDistanceList.Add(new AdditionalModel { Name = "35 km", PickerTypeProperty = AdditionalModel.PickerType.Distance });
                // Seats run from "1" to "10". Each Name is a plain integer string, so
                // Convert.ToInt32 accepts it.
                AvailableSeatsList.Add(new AdditionalModel { Name = "1", PickerTypeProperty = AdditionalModel.PickerType.Seats });
                AvailableSeatsList.Add(new AdditionalModel { Name = "2", PickerTypeProperty = AdditionalModel.PickerType.Seats });
                AvailableSeatsList.Add(new AdditionalModel { Name = "3", PickerTypeProperty = AdditionalModel.PickerType.Seats });
                AvailableSeatsList.Add(new AdditionalModel { Name = "4", PickerTypeProperty = AdditionalModel.PickerType.Seats });
                AvailableSeatsList.Add(new AdditionalModel { Name = "5", PickerTypeProperty = AdditionalModel.PickerType.Seats });
                AvailableSeatsList.Add(new AdditionalModel { Name = "6", PickerTypeProperty = AdditionalModel.PickerType.Seats });
                AvailableSeatsList.Add(new AdditionalModel { Name = "7", PickerTypeProperty = AdditionalModel.PickerType.Seats });
                AvailableSeatsList.Add(new AdditionalModel { Name = "8", PickerTypeProperty = AdditionalModel.PickerType.Seats });
                AvailableSeatsList.Add(new AdditionalModel { Name = "9", PickerTypeProperty = AdditionalModel.PickerType.Seats });
                AvailableSeatsList.Add(new AdditionalModel { Name = "10", PickerTypeProperty = AdditionalModel.PickerType.Seats });
                // Both floating labels start hidden and the placeholders show instead, until an
                // entry gains focus or holds text.
                IsHomeNameVisible = IsNameVisible = false;
                CommuteTitlePlaceholder = "Give your offer a title";
                HomeTitlePlaceholder = "Home address";
                StopLocationNames = "Additional pickup stops (optional)";
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        /// <summary>
        /// Clears all three picker visibility flags at once, whichever picker was shown.
        /// </summary>
        public void ClosePopup()
        {
            try
            {
                AdditionalTravelVisibility = AdditionalDistanceVisibility = AvailableSeatsVisibility = false;
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Applies an extra-time choice. It hides the pickers, stores the option text as the label,
        /// then reruns the highlight so only the matching option is marked.
        /// </summary>
        public void OnAdditionalTravelSelectedAction(AdditionalModel model)
        {
            try
            {
                AdditionalTravelVisibility = AdditionalDistanceVisibility = AvailableSeatsVisibility = false;
                AdditionalTimeLabel = model.Name;
                AdditionalTravelColorChanger();

            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// The same flow for the distance option: hide the pickers, store the label, refresh the
        /// highlight.
        /// </summary>
        void OnAdditionalDistanceSelectedAction(AdditionalModel model)
        {
            try
            {
                AdditionalTravelVisibility = AdditionalDistanceVisibility = AvailableSeatsVisibility = false;
                AdditionalDistanceLabel = model.Name;
                AdditionalDistanceColorChanger();
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        /// <summary>
        /// The same flow for the seat option. The stored label is later converted with
        /// Convert.ToInt32.
        /// </summary>
        public void OnAvailableSeatsSelectedAction(AdditionalModel model)
        {
            try
            {
                AdditionalTravelVisibility = AdditionalDistanceVisibility = AvailableSeatsVisibility = false;
                AvailableSeatsLabel = model.Name;
                AvailableSeatsColorChanger();
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        /// <summary>
        /// Marks exactly the options whose Name equals the current label and clears all the others.
        /// If the label matches no option, nothing is marked.
        /// </summary>
        void AvailableSeatsColorChanger()
        {
            foreach (var cashipitem in AvailableSeatsList)
            {
                if (cashipitem.Name == AvailableSeatsLabel)
                {
                    cashipitem.IsSelected = true;
                }
                else
                {
                    cashipitem.IsSelected = false;
                }
            }
        }

        /// <summary>
        /// Highlights the matching extra-time option. For example, a label of "15 min" marks only
        /// the second item. An edited offer stored with 12 minutes gives "12 min", which matches no
        /// option, so none is marked.
        /// </summary>
        public void AdditionalTravelColorChanger()
        {
            foreach (var cashipitem in AdditionalTravelList)
            {
                if (cashipitem.Name == AdditionalTimeLabel)
                {
                    cashipitem.IsSelected = true;
                }
                else
                {
                    cashipitem.IsSelected = false;
                }
            }
        }
        /// <summary>
        /// Highlights the matching distance option in the same way. A stored 40 km becomes "40 km",
        /// which matches none of the 5 to 35 km options, so none is marked.
        /// </summary>
        public void AdditionalDistanceColorChanger()
        {
            foreach (var cashipitem in AdditionalDistanceList)
            {
                if (cashipitem.Name == AdditionalDistanceLabel)
                {
                    cashipitem.IsSelected = true;
                }
                else
                {
                    cashipitem.IsSelected = false;
                }
            }
        }
        /// <summary>
        /// Handler for the done button. It runs the checks below in order, stops at the first
        /// failure with an alert, and otherwise dispatches to save or edit.
        /// </summary>
        async Task NotificationDoneAction()
        {
            try
            {

                // Toggles the button state and opacity through their setters. It always finishes
                // enabled and at opacity 1 before validation starts.
                IsEnableNotification = false;
                NotificationOpacity = 0.5;
                NotificationOpacity = 1;
                IsEnableNotification = true;

                // A null or empty title fails here. A title of only spaces passes this test but
                // fails the Trim check that follows.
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
                else if (string.IsNullOrEmpty(AvailableSeatsLabel))
                {
                    CoreAppData.GetInstance.GenericAlert(AppResources.AvailableSeats, AppResources.SelectAvailableSeats);
                    return;
                }
                else if (DaysList.All(x => !x.IsSelected))
                {
                    CoreAppData.GetInstance.GenericAlert(AppResources.SelectDays, AppResources.PleaseSelectDays);
                    return;
                }


                else if (IsSelectedCommuteSwitch == false)
                {
                    // For a one-way trip, the departure time that matches the start point is
                    // required: TimeHomeLabel when leaving from home, and TimeOfficeLabel when
                    // leaving from the office label built from CoreAppData.BuildingName. Round
                    // trips skip this check.
                    if (FromLocationString == AppResources.HomeTitle && string.IsNullOrEmpty(TimeHomeLabel))
                    {
                        CoreAppData.GetInstance.GenericAlert(AppResources.SelectTime, AppResources.PleaseSelectTime);
                        return;
                    }
                    else if (FromLocationString == CoreAppData.BuildingName + AppResources.OfficeText && string.IsNullOrEmpty(TimeOfficeLabel))
                    {
                        CoreAppData.GetInstance.GenericAlert(AppResources.SelectTime, AppResources.PleaseSelectTime);
                        return;
                    }
                }
                // Turns a null address into an empty string before it is copied into the request's
                // Address field.
                if (string.IsNullOrEmpty(BuildingDetails)) { BuildingDetails = string.Empty; }

                // IsEdit, set in OnNavigatedTo, picks the path. A new offer posts with ID 0, while
                // an edit reuses the stored offer's IDs.
                if (!IsEdit)
                    await SaveDriverSettings();
                else
                    await EditDriverSettings();
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        /// <summary>
        /// Opens the location page and passes the current stop IDs under "SelectedLocations". The
        /// chosen stops come back through the "save" parameter in OnNavigatedTo.
        /// </summary>
        async Task OnLocationTapAction()
        {
            try
            {
                NavigationParameters navigationParams = new NavigationParameters
                {
                    { "SelectedLocations", _stopLocationIDs }
                };
                await NavigationService.NavigateAsync(NavData.ChangeLocationPage, navigationParams);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        /// <summary>
        /// Splits on runs of non-digits and parses the first piece. For example, "15 min" splits to
        /// ["15", ""] and returns 15, and "5 km" returns 5. Text that starts with a non-digit gives
        /// an empty first piece, and int.Parse then throws, which the calling method catches.
        /// </summary>
        public int ExtractNumber(string subString)
        {
            return int.Parse(Regex.Split(subString, @"\D+")[0]);
        }



        /// <summary>
        /// Builds a new offer from the form and posts it. On success it shows a toast and navigates
        /// to the ride offers page; otherwise it shows an alert.
        /// </summary>
        public async Task SaveDriverSettings()
        {
            // IsBusy makes a second call return at once while a request is still running. The
            // finally block always resets IsBusy, even after an exception.
            if (!IsBusy)
            {
                try
                {
                    // Dims and disables the done button for the length of the request. The finally
                    // block restores it to enabled at opacity 1.
                    IsEnableNotification = false;
                    NotificationOpacity = 0.5;
                    IsBusy = true;
                    string type, officetype;
                    // The two out values become FromHomeCommuteType and FromOfficeCommuteType in
                    // the payload below.
                    CommuteValidation(out type, out officetype);
                    // Without internet access no request is built, and only the connectivity alert
                    // is shown.
                    if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                    {
                        // Ensures the master carpool location is always among the stops. The
                        // Contains check stops repeated saves from adding it twice, because the
                        // list is a field that outlives each call.
                        if (!_stopLocationIDs.Contains(ParkAndRideAppData.GetInstance.CarpoolLocationMasterId))
                        {
                            _stopLocationIDs.Add(ParkAndRideAppData.GetInstance.CarpoolLocationMasterId);
                        }
                        // Any label that contains the office text is reduced to just
                        // AppResources.OfficeLabel. This undoes the display form built in
                        // OnNavigatedTo, such as a building name followed by the office text.
                        string to = ToLocationString;
                        string from = FromLocationString;
                        if (ToLocationString.Contains(AppResources.OfficeLabel)) { to = AppResources.OfficeLabel; }
                        if (FromLocationString.Contains(AppResources.OfficeLabel)) { from = AppResources.OfficeLabel; }
                        // ID 0 marks a new offer. Day flags, dates and the stop list are copied
                        // from the form, and the dates are formatted and then have '/' replaced by
                        // '-'.
                        CarpoolDriverModel carpoolDriver = new CarpoolDriverModel
                        {
                            ID = 0,
                            Title = CommuteTitle,
                            Wwid = CoreAppData.UserID,
                            Address = BuildingDetails,
                            HomeLocationId = ParkAndRideAppData.GetInstance.CarpoolLocationID,
                            HomeLocationName = Location,
                            CommuteFromLabel = from,
                            CommuteToLabel = to,
                            IsRoundTripOpted = IsSelectedCommuteSwitch ? 1 : 0,
                            FromHomeCommuteType = type,
                            FromHomeCommuteTime = ActualTimeHomeLabel,
                            FromOfficeCommuteType = officetype,
                            FromOfficeCommuteTime = ActualTimeOfficeLabel,
                            DaySundayActive = DaySundayActive,
                            DayMondayActive = DayMondayActive,
                            DayTuesdayActive = DayTuesdayActive,
                            DayWednesdayActive = DayWednesdayActive,
                            DayThursdayActive = DayThursdayActive,
                            DayFridayActive = DayFridayActive,
                            DaySaturdayActive = DaySaturdayActive,
                            StopLocations = _stopLocationIDs.ToArray(),
                            CarModel = "",
                            AvailableSeats = Convert.ToInt32(AvailableSeatsLabel),
                            AdditionalTraveltime = ExtractNumber(AdditionalTimeLabel),
                            AdditionalDistance = ExtractNumber(AdditionalDistanceLabel),
                            GetAlerts = IsSelectedCarpoolSuggestionsSwitch ? 1 : 0,
                            OfficeLocationId = CoreAppData.CarpoolOfficeLocationId,
                            StartDate = StartRideDate.ToString(DateConstants.DateFormats.yyyymmddString).Replace("/", "-"),
                            EndDate = EndRideDate.ToString(DateConstants.DateFormats.yyyymmddString).Replace("/", "-"),
                        };
                        // A null response shows nothing; only a non-null response leads to a toast
                        // or an alert.
                        CarpoolDriverModel response = await _parkAndRideServices.PostDriverSettings(carpoolDriver);
                        if (response != null)
                        {
                            // The server message is compared with resource strings. Success
                            // navigates away, DataExists reports a duplicate, and any other
                            // message gives the generic failure alert.
                            if (response.Message == AppResources.Success)
                            {
                                CoreAppData.GetInstance.InvokeToast(AppResources.RideOfferCreated);
                                ParkAndRideAppData.GetInstance.isFromLocation = false;
                                await NavigationService.NavigateAsync(NavData.RideOffersPagePath);
                            }
                            else if (response.Message == AppResources.DataExists)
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
                        // The offline branch leaves _stopLocationIDs and the form unchanged.
                        CoreAppData.GetInstance.NoConnectivityAlert();
                    }

                }
                catch (Exception ex)
                {
                    // Exceptions, including parse failures from the labels, are logged to
                    // analytics. The failure alert is then shown through the main thread.
                    AnalyticsSingleton.GetInstance.Analyze(ex);
                    Device.BeginInvokeOnMainThread(() => { CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.UnabletoCreateRequest); });
                }
                finally
                {
                    IsBusy = false;
                    NotificationOpacity = 1;
                    IsEnableNotification = true;
                }
            }

        }
        /// <summary>
        /// Mirrors SaveDriverSettings for an existing offer. It uses the same endpoint, but takes
        /// ID, HomeLocationId and OfficeLocationId from _carpoolPassengerData instead of the
        /// current app data.
        /// </summary>
        public async Task EditDriverSettings()
        {
            if (!IsBusy)
            {
                try
                {
                    IsEnableNotification = false;
                    NotificationOpacity = 0.5;
                    IsBusy = true;
                    string type, officetype;
                    CommuteValidation(out type, out officetype);
                    if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                    {
                        if (!_stopLocationIDs.Contains(ParkAndRideAppData.GetInstance.CarpoolLocationMasterId))
                        {
                            _stopLocationIDs.Add(ParkAndRideAppData.GetInstance.CarpoolLocationMasterId);
                        }
                        string to = ToLocationString;
                        string from = FromLocationString;
                        if (ToLocationString.Contains(AppResources.OfficeLabel)) { to = AppResources.OfficeLabel; }
                        if (FromLocationString.Contains(AppResources.OfficeLabel)) { from = AppResources.OfficeLabel; }
                        // The IDs come from the stored offer, so this path needs the "Edit"
                        // navigation to have run first. Without it, _carpoolPassengerData is null
                        // and the catch block shows EditFailed.
                        CarpoolDriverModel carpoolDriver = new CarpoolDriverModel
                        {
                            ID = _carpoolPassengerData.ID,
                            Title = CommuteTitle,
                            Wwid = CoreAppData.UserID,
                            Address = BuildingDetails,
                            HomeLocationId = _carpoolPassengerData.HomeLocationId,
                            HomeLocationName = Location,
                            CommuteFromLabel = from,
                            CommuteToLabel = to,
                            IsRoundTripOpted = IsSelectedCommuteSwitch ? 1 : 0,
                            FromHomeCommuteType = type,
                            FromHomeCommuteTime = ActualTimeHomeLabel,
                            FromOfficeCommuteType = officetype,
                            FromOfficeCommuteTime = ActualTimeOfficeLabel,
                            DaySundayActive = DaySundayActive,
                            DayMondayActive = DayMondayActive,
                            DayTuesdayActive = DayTuesdayActive,
                            DayWednesdayActive = DayWednesdayActive,
                            DayThursdayActive = DayThursdayActive,
                            DayFridayActive = DayFridayActive,
                            DaySaturdayActive = DaySaturdayActive,
                            StopLocations = _stopLocationIDs.ToArray(),
                            CarModel = string.Empty,
                            AvailableSeats = Convert.ToInt32(AvailableSeatsLabel),
                            AdditionalTraveltime = ExtractNumber(AdditionalTimeLabel),
                            AdditionalDistance = ExtractNumber(AdditionalDistanceLabel),
                            GetAlerts = IsSelectedCarpoolSuggestionsSwitch ? 1 : 0,
                            OfficeLocationId = _carpoolPassengerData.OfficeLocationId,
                            StartDate = StartRideDate.ToString(DateConstants.DateFormats.yyyymmddString).Replace("/", "-"),
                            EndDate = EndRideDate.ToString(DateConstants.DateFormats.yyyymmddString).Replace("/", "-"),
                        };
                        // The same PostDriverSettings call as for creation. The non-zero ID from
                        // the stored offer is what separates the two requests here.
                        CarpoolDriverModel response = await _parkAndRideServices.PostDriverSettings(carpoolDriver);
                        if (response != null)
                        {
                            if (response.Message == AppResources.Success)
                            {
                                CoreAppData.GetInstance.InvokeToast(AppResources.RideOfferEdited);
                                ParkAndRideAppData.GetInstance.isFromLocation = false;
                                await NavigationService.NavigateAsync(NavData.RideOffersPagePath);
                            }
                            else if (response.Message == AppResources.DataExists)
                            {
                                CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.DataAlreadyExists);
                            }
                            else if (response.Code == HttpResponseCode.Instance.Conflict)
                            {
                                // A Conflict code shows the server's own message text. This is
                                // checked only after Success and DataExists have failed to match.
                                CoreAppData.GetInstance.GenericAlert(string.Empty, response.Message.ToString());
                            }
                            else
                            {
                                // Any other non-null response shows the generic edit failure
                                // alert.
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
                    Device.BeginInvokeOnMainThread(() => { CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.EditFailed); });
                }
                finally
                {
                    IsBusy = false;
                    NotificationOpacity = 1;
                    IsEnableNotification = true;

                }
            }
        }
        /// <summary>
        /// Returns true only when online and the vehicle response has a non-null, non-empty Data
        /// list with the Success message. Offline shows an alert and returns false, and any
        /// exception (for example a null Response) is logged and also returns false.
        /// </summary>
        public async Task<bool> CallGetCarsListAPI()
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    GetRegisteredVehiclesModel vehicles = await _parkAndRideServices.GetRegisteredVehicles(CoreAppData.UserID);
                    if (vehicles.Response.Data != null && vehicles.Response.Message == AppResources.Success && vehicles.Response.Data.Count > 0)
                    {
                        return true;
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
            }
            return false;
        }
        /// <summary>
        /// Shows the floating title label and clears the placeholder on the main thread while the
        /// entry has focus.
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
        /// After focus leaves, an empty title restores the placeholder from AppResources.GiveTitle
        /// and hides the label. A non-empty title keeps the label shown.
        /// </summary>
        void NameEntryUnfocusedAction()
        {
            if (string.IsNullOrEmpty(CommuteTitle))
            {
                IsNameVisible = false;
                CommuteTitlePlaceholder = AppResources.GiveTitle;
            }
            else
            {
                IsNameVisible = true;
                CommuteTitlePlaceholder = string.Empty;
            }
        }
        //Building name entry methods
        void HomeNameEntryFocusedAction()
        {
            // Runs on the main thread, like the title entry handler.
            Device.BeginInvokeOnMainThread(() =>
            {
                IsHomeNameVisible = true;
                HomeTitlePlaceholder = string.Empty;
            });
        }
        /// <summary>
        /// Restores the AppResources.HomeAddress placeholder only when BuildingDetails is empty.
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
        #region Back Button Action
        /// <summary>
        /// Asks for confirmation before discarding. All the popup work is queued on the main
        /// thread, so the method returns before the user answers.
        /// </summary>
        public void BackButtonAction()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                CustomDialogPopup confirmationPopup = new CustomDialogPopup(AppResources.DiscardDriverTitle, AppResources.DiscardDriverBody, AppResources.KeepEditingLabel, true);
                await PopupNavigation.Instance.PushAsync(confirmationPopup);
                // Waits for the user's answer from the dialog. Only a false result leaves the
                // page; any other result keeps the form open.
                var res = await confirmationPopup.Show();
                if (res == false)
                {
                    StringBuilder str = new StringBuilder();
                    // An absolute app path to the carpool tab page, with any stored NavParam
                    // appended. It is used only on UWP.
                    str.Append("jalvoVan:///HamburgerMenuPage/NavigationPage/CarPoolMainTabbedPage");
                    if (!String.IsNullOrEmpty(_gobackNavParam))
                    { str.Append(_gobackNavParam); }
                    // UWP navigates to the built absolute path. Other platforms simply pop back to
                    // the previous page.
                    if (Device.RuntimePlatform == "UWP")
                    { await NavigationService.NavigateAsync(str.ToString()); }
                    else { await NavigationService.GoBackAsync(); }
                }
            });
        }
        #endregion
        #region Navigation
        /// <summary>
        /// Handles three parameter keys that can arrive separately or together. AddLabel sets up a
        /// new offer, "Edit" loads an existing one, and "save" replaces the stop list. The
        /// highlights are refreshed at the end, whichever keys were present.
        /// </summary>
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            try
            {
                // Takes the home location from app data first. The Edit branch then overwrites it
                // with the stored name.
                Location = ParkAndRideAppData.GetInstance.CarpoolLocation;
                NotificationTitle = AppResources.OfferARide;
                DateTime date;
                // A new offer starts today for both dates, with today as the earliest pickable
                // date. Its defaults are "15 min", "5 km" and 2 seats, so one option in each list
                // is highlighted.
                if (parameters.ContainsKey(AppResources.AddLabel))
                {
                    StartRideDate = date = DateTime.Now;
                    StartRideMinimumDate = date;
                    EndRideDate = date = DateTime.Now;
                    EndRideMinimumDate = date;
                    IsEdit = false;
                    FromLocationString = AppResources.HomeTitle; ToLocationString = CoreAppData.BuildingName + AppResources.OfficeText;
                    AdditionalTimeLabel = "15 min";
                    AdditionalDistanceLabel = "5 km";
                    AvailableSeatsLabel = "2";
                    IsEnableNotification = false;
                    NotificationOpacity = 0.5;
                    NotificationOpacity = 1;
                    IsEnableNotification = true;
                    RecurringDataUpdate(false);
                }
                else if (parameters.ContainsKey("Edit"))
                {
                    // Casts the parameter with 'as'. A value of another type gives null, the next
                    // property access throws, and the catch block sends the error to analytics.
                    IsEdit = true;
                    _carpoolPassengerData = parameters["Edit"] as CarpoolDriverModel;
                    string to = _carpoolPassengerData.CommuteToLabel;
                    string from = _carpoolPassengerData.CommuteFromLabel;
                    // Stored office labels are expanded for display as the office name plus
                    // AppResources.OfficeText. The submit paths reduce them back to OfficeLabel.
                    if (_carpoolPassengerData.CommuteFromLabel.Contains(AppResources.OfficeLabel)) { from = _carpoolPassengerData.OfficeLocationName + AppResources.OfficeText; }
                    if (_carpoolPassengerData.CommuteToLabel.Contains(AppResources.OfficeLabel)) { to = _carpoolPassengerData.OfficeLocationName + AppResources.OfficeText; }
                    CommuteTitle = _carpoolPassengerData.Title;
                    FromLocationString = from;
                    ToLocationString = to;
                    Location = _carpoolPassengerData.HomeLocationName;
                    BuildingDetails = _carpoolPassengerData.Address;
                    IsSelectedCommuteSwitch = Convert.ToBoolean(_carpoolPassengerData.IsRoundTripOpted);
                    TimeHomeLabel = _carpoolPassengerData.FromHomeCommuteTime;
                    TimeOfficeLabel = _carpoolPassengerData.FromOfficeCommuteTime;
                    // Rebuilds the picker labels from the stored numbers, so ExtractNumber reads
                    // the same numbers back when saving. For example, 10 becomes "10 km".
                    AdditionalDistanceLabel = _carpoolPassengerData.AdditionalDistance.ToString() + " km";
                    AdditionalTimeLabel = _carpoolPassengerData.AdditionalTraveltime.ToString() + " min";
                    StopLocationNames = _carpoolPassengerData.StopLocationNames;
                    // Replaces the stop list with a fresh copy of the stored IDs, so later changes
                    // do not touch the stored model's array.
                    _stopLocationIDs = _carpoolPassengerData.StopLocationsIDs.ToList();
                    AvailableSeatsLabel = _carpoolPassengerData.AvailableSeats.ToString();
                    IsSelectedCarpoolSuggestionsSwitch = Convert.ToBoolean(_carpoolPassengerData.GetAlerts);
                    // The stored dates are parsed with DateTime.Parse, and each minimum date
                    // starts at the stored date before the checks below adjust it.
                    StartRideDate = date = DateTime.Parse(_carpoolPassengerData.StartDate);
                    StartRideMinimumDate = date;
                    StartDateHomeLabel = StartRideDate.ToString(DateConstants.DateFormats.ddmmyyyyString).Replace("-", "/");
                    EndRideDate = date = DateTime.Parse(_carpoolPassengerData.EndDate);
                    EndRideMinimumDate = date;
                    EndDateHomeLabel = EndRideDate.ToString(DateConstants.DateFormats.ddmmyyyyString).Replace("-", "/");
                    // The Actual labels keep the stored time strings, which are what gets
                    // submitted. The shown labels drop leading zeros, so "08:30" would display as
                    // "8:30".
                    ActualTimeHomeLabel = TimeHomeLabel;
                    TimeHomeLabel = TimeHomeLabel.TrimStart('0');
                    ActualTimeOfficeLabel = TimeOfficeLabel;
                    TimeOfficeLabel = TimeOfficeLabel.TrimStart('0');

                    // If the stored start date is after today, the earliest pickable start becomes
                    // today, so the user can move it earlier. A start date in the past keeps that
                    // past date as its minimum.
                    if (StartRideMinimumDate.Date > DateTime.Now.Date)
                    { StartRideMinimumDate = DateTime.Now;  }

                    // If the end minimum is after today, it becomes the start date instead. For
                    // example, a stored start of the 10th and end of the 20th, both in the future,
                    // lets the end go back to the 10th.
                    if (EndRideMinimumDate.Date > DateTime.Now.Date)
                    { EndRideMinimumDate = StartRideDate; }

                    // Copies each stored day flag to the matching day property and the selection
                    // in DaysList. A value of 0 means unselected and any other value means
                    // selected. Items whose Name is not one of the seven codes are only restyled
                    // from their current IsSelected value.
                    foreach (var item in DaysList)
                    {
                        switch (item.Name)
                        {
                            case "SUN":
                                DaySundayActive = _carpoolPassengerData.DaySundayActive;
                                item.IsSelected = _carpoolPassengerData.DaySundayActive == 0 ? false : true;
                                break;
                            case "MON":
                                DayMondayActive = _carpoolPassengerData.DayMondayActive;
                                item.IsSelected = _carpoolPassengerData.DayMondayActive == 0 ? false : true;
                                break;
                            case "TUE":
                                DayTuesdayActive = _carpoolPassengerData.DayTuesdayActive;
                                item.IsSelected = _carpoolPassengerData.DayTuesdayActive == 0 ? false : true;
                                break;
                            case "WED":
                                DayWednesdayActive = _carpoolPassengerData.DayWednesdayActive;
                                item.IsSelected = _carpoolPassengerData.DayWednesdayActive == 0 ? false : true;
                                break;
                            case "THU":
                                DayThursdayActive = _carpoolPassengerData.DayThursdayActive;
                                item.IsSelected = _carpoolPassengerData.DayThursdayActive == 0 ? false : true;
                                break;
                            case "FRI":
                                DayFridayActive = _carpoolPassengerData.DayFridayActive;
                                item.IsSelected = _carpoolPassengerData.DayFridayActive == 0 ? false : true;
                                break;
                            case "SAT":
                                DaySaturdayActive = _carpoolPassengerData.DaySaturdayActive;
                                item.IsSelected = _carpoolPassengerData.DaySaturdayActive == 0 ? false : true;
                                break;
                        }
                        // Selected days get the highlight colors and unselected days get the
                        // neutral ones, so the chips match the loaded flags.
                        if (item.IsSelected)
                        {
                            item.BackgroundColor = item.BackgroundColor = Color.FromHex("6699FF");
                            item.TextColor = item.TextColor = Color.White;
                            item.BorderColor = item.BorderColor = Color.FromHex("6699FF");
                        }
                        else
                        {
                            item.BackgroundColor = Color.White;
                            item.BorderColor = Color.FromHex("B3B3B3");
                            item.TextColor = Color.FromHex("555555");
                        }
                    }
                    RecurringDataUpdate(false);
                }
                // Comes back from the location page. The list and names are cleared and rebuilt
                // from the returned locations, which also drops the master location ID until the
                // next submit adds it again.
                if (parameters.ContainsKey("save"))
                {
                    StopLocationNames = String.Empty;
                    _stopLocationIDs.Clear();
                    // Duplicate IDs are skipped. For example, locations 3, 7 and 3 give IDs [3, 7]
                    // and the names "A, B, ", whose trailing ", " is trimmed below.
                    foreach (var item in parameters["save"] as List<CarpoolLocations>)
                    {
                        if (!_stopLocationIDs.Contains(item.ID))
                        {
                            _stopLocationIDs.Add(item.ID);
                            StopLocationNames = StopLocationNames + item.LocationName + ", ";
                        }
                    }
                    // Removes the last two characters, the trailing ", ". With no locations
                    // returned, StopLocationNames stays empty and the placeholder text from the
                    // constructor does not come back.
                    if (!string.IsNullOrEmpty(StopLocationNames))
                    {
                        StopLocationNames = StopLocationNames.Remove(StopLocationNames.Length - 2);
                    }
                }
                // Kept only for the UWP discard path in BackButtonAction.
                if (parameters.ContainsKey("NavParam"))
                {
                    _gobackNavParam = (string)parameters["NavParam"];
                }
                // Reapplies the highlights after any of the branches above, because each of them
                // may have changed the three labels.
                AdditionalTravelColorChanger();
                AdditionalDistanceColorChanger();
                AvailableSeatsColorChanger();
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        #endregion
    }
}
