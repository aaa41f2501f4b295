/*
 * Runs the carpool home screen. It picks a trip direction between the user's saved carpool
 * location and the office, and lets the user retype the end that is not the office with a local
 * autocomplete. It reloads available drivers, passengers, active rides and ride offers whenever
 * the route or the travel date changes. Route and date are copied into the ParkAndRideAppData
 * singleton: OnNavigatedFrom writes them and Init reads them back, so the screen resumes where it
 * was left. Typing goes through the FromLocationString and ToLocationString setters into
 * SearchLocations, and picking an entry through SelectedCarpoolLocation commits it and starts a
 * reload. The _isAutoCompleteEnable flag has to be cleared before code assigns the strings itself,
 * or each assignment would open the suggestion list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Interfaces;
using jalvoVan.Core.Resources;
using jalvoVan.ParkAndRide.Models.Carpool;
using jalvoVan.ParkAndRide.Popups;
using jalvoVan.ParkAndRide.Services;
using jalvoVan.ParkAndRide.ViewModels.Commute;
using Prism;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace jalvoVan.ParkAndRide.ViewModels.Carpool
{
    /// <summary>
    /// Screen view model built on BaseMainViewModel, from which it inherits MainView, IsBusy, the
    /// visibility flags, the two date strings and the ride loaders used below.
    /// </summary>
    public class CarpoolMainViewModel : BaseMainViewModel
    {
        private readonly IParkAndRideServices _parkAndRideServices;

        /// <summary>
        /// Trip origin text; stays empty until GetUserandLocations or Init fills it.
        /// </summary>
        private string _fromLocationString = "";

        private string _prefLocText;

        /// <summary>
        /// Starts as the configured building's office; GetUserandLocations replaces it depending on
        /// the time of day.
        /// </summary>
        private string _toLocationString = CoreAppData.BuildingName + " Office";

        private bool _isLocationPreferencePage;

        //Homepage
        private List<CarpoolLocations> _carpoolLocationList = new List<CarpoolLocations>();

        /// <summary>
        /// Filtered view of CarpoolLocationList shown in the suggestion panel. It is cleared and
        /// refilled in place, not replaced, so the bound list sees each change.
        /// </summary>
        private ObservableCollection<CarpoolLocations> _carpoolAutocompleteList = new ObservableCollection<CarpoolLocations>();
        /// <summary>
        /// While true, text assigned to either location string runs a search. Focusing a field sets
        /// it, and every path that writes the strings from code clears it first so no panel pops
        /// up.
        /// </summary>
        public bool _isAutoCompleteEnable { get; set; }

        private CarpoolLocations _selectedCarpoolLocation;

        /// <summary>
        /// Which end of the trip can be edited. The side holding the office text is locked, so
        /// after each direction update exactly one of these two is true.
        /// </summary>
        private bool _isFromEnable;
        private bool _isToEnable;

        private bool _isAutoCompleteVisibility;

        private Thickness _autoCompleteMargin;

        private bool _isFromFocused;
        private bool _isToFocused;

        /// <summary>
        /// Shows the suggestion panel. The second flag is raised only when the To field has focus.
        /// </summary>
        private bool _autocompletePanel;

        private bool _autocompletePanel2;
        /// <summary>
        /// Set while ShowMorePassengerAction is navigating.
        /// </summary>
        private bool _canNavigate;

        /// <summary>
        /// Commands are created before any other state so bindings find them. When the page is
        /// opened from the hamburger menu, the user's location and the location catalogue load on a
        /// worker thread, and the constructor does not wait for them.
        /// </summary>
        public CarpoolMainViewModel(INavigationService navigationService,
            IParkAndRideServices parkAndRideServices,
            IPageDialogService pageDialogService)
            : base(navigationService, parkAndRideServices, pageDialogService)
        {
            _parkAndRideServices = parkAndRideServices;
            CommandInit();
            HeaderVisibility = true;
            NoRidesAvailable = false;
            HeaderDetailsMargin = new Thickness(0, -8, 0, 0);
            if (CoreAppData.IsFromHamburgerMenuPR)
            {
                Task.Run(() => GetUserandLocations());
            }
        }

        #region Bindable Properties

        public ICommand ProceedCommand { get; private set; }

        public ICommand LaterCommand { get; set; }

        public ICommand AutocompletePanelCommand { get; set; }

        public ICommand ShowMorePassengerCommand { get; set; }

        public ICommand CustomCreateCommuteCommand { get; private set; }

        public string FromLocationString
        {
            get => _fromLocationString;
            set
            {
                _fromLocationString = value;
                RaisePropertyChanged(nameof(FromLocationString));
                // Searches only while a field has focus, so values written by code don't open the
                // panel. The 50 is the top margin that places the list under the From field.
                if (_isAutoCompleteEnable && !string.IsNullOrEmpty(_fromLocationString))
                {
                    SearchLocations(50, true);
                }

                // Clearing the field shows the whole catalogue again.
                if (string.IsNullOrEmpty(_fromLocationString))
                {
                    CarpoolAutocompleteList.Clear();
                    foreach (CarpoolLocations item in CarpoolLocationList)
                    {
                        CarpoolAutocompleteList.Add(item);
                    }
                }
            }
        }

        public string ToLocationString
        {
            get => _toLocationString;
            set
            {
                _toLocationString = value;
                RaisePropertyChanged(nameof(ToLocationString));
                if (_isAutoCompleteEnable && !string.IsNullOrEmpty(_toLocationString))
                {
                    // Same as the From setter, but the 100 offset puts the list below the To
                    // field.
                    SearchLocations(100, false);
                }

                if (string.IsNullOrEmpty(_toLocationString))
                {
                    CarpoolAutocompleteList.Clear();
                    foreach (CarpoolLocations item in CarpoolLocationList)
                    {
                        CarpoolAutocompleteList.Add(item);
                    }
                }
            }
        }

        public string PrefLocText
        {
            get => _prefLocText;
            set
            {
                _prefLocText = value;
                RaisePropertyChanged(nameof(PrefLocText));
            }
        }

        /// <summary>
        /// Set true when no saved carpool location is known; cleared once one is found or when
        /// ProceedAction leaves for the change-location page.
        /// </summary>
        public bool LocationPreferencePage
        {
            get => _isLocationPreferencePage;
            set => SetProperty(ref _isLocationPreferencePage, value);
        }

        /// <summary>
        /// Full location catalogue from the server; the autocomplete list is always filled from it.
        /// </summary>
        public List<CarpoolLocations> CarpoolLocationList
        {
            get => _carpoolLocationList;
            set
            {
                SetProperty(ref _carpoolLocationList, value);
                RaisePropertyChanged(nameof(CarpoolLocationList));
            }
        }

        public ObservableCollection<CarpoolLocations> CarpoolAutocompleteList
        {
            get => _carpoolAutocompleteList;
            set
            {
                SetProperty(ref _carpoolAutocompleteList, value);
                RaisePropertyChanged(nameof(CarpoolAutocompleteList));
            }
        }

        public Thickness AutoCompleteMargin
        {
            get => _autoCompleteMargin;
            set
            {
                _autoCompleteMargin = value;
                RaisePropertyChanged(nameof(AutoCompleteMargin));
            }
        }

        public bool AutocompletePanel
        {
            get => _autocompletePanel;
            set
            {
                _autocompletePanel = value;
                RaisePropertyChanged(nameof(AutocompletePanel));
            }
        }

        public bool AutocompletePanel2
        {
            get => _autocompletePanel2;
            set
            {
                _autocompletePanel2 = value;
                RaisePropertyChanged(nameof(AutocompletePanel2));
            }
        }

        public bool IsFromFocused
        {
            get => _isFromFocused;
            set
            {
                _isFromFocused = value;
                RaisePropertyChanged(nameof(IsFromFocused));
                // Gaining focus opens the panel and enables searching. Losing focus closes the
                // panel and resets both strings to the stored home values, which drops text that
                // was typed but not picked.
                if (_isFromFocused)
                {
                    AutocompletePanel = _isAutoCompleteEnable = true;
                }
                else
                {
                    AutocompletePanelCommandAction();
                }
            }
        }

        public bool IsToFocused
        {
            get => _isToFocused;
            set
            {
                _isToFocused = value;
                RaisePropertyChanged(nameof(IsToFocused));
                if (_isToFocused)
                {
                    // The To field also raises AutocompletePanel2, unlike the From field.
                    AutocompletePanel = AutocompletePanel2 = _isAutoCompleteEnable = true;
                }
                else
                {
                    AutocompletePanelCommandAction();
                }
            }
        }

        public bool IsFromEnable
        {
            get => _isFromEnable;
            set
            {
                _isFromEnable = value;
                RaisePropertyChanged(nameof(IsFromEnable));
            }
        }

        public bool IsToEnable
        {
            get => _isToEnable;
            set
            {
                _isToEnable = value;
                RaisePropertyChanged(nameof(IsToEnable));
            }
        }

        /// <summary>
        /// SearchLocations sets this true whenever it filters; OnSwitchCommandAction reads it to
        /// tell whether the user was in the middle of typing.
        /// </summary>
        public bool IsAutoCompleteVisibility
        {
            get => _isAutoCompleteVisibility;
            set
            {
                _isAutoCompleteVisibility = value;
                RaisePropertyChanged(nameof(IsAutoCompleteVisibility));
            }
        }

        public CarpoolLocations SelectedCarpoolLocation
        {
            get => _selectedCarpoolLocation;
            set
            {
                _selectedCarpoolLocation = value;
                RaisePropertyChanged(nameof(SelectedCarpoolLocation));
                try
                {
                    // A null selection throws here and ends in the catch, where it is only logged.
                    if (!string.IsNullOrEmpty(_selectedCarpoolLocation.LocationName))
                    {
                        // Focus is dropped before the picked name is written. Losing focus runs
                        // AutocompletePanelCommandAction, which rewrites both strings from stored
                        // values, so doing this afterwards would overwrite the selection.
                        if (IsFromFocused)
                        {
                            IsFromFocused = false;
                        }

                        if (IsToFocused)
                        {
                            IsToFocused = false;
                        }

                        // The editable side receives the name, and it is also stored as the home
                        // value so later resets keep it.
                        if (IsFromEnable)
                        {
                            ParkAndRideAppData.GetInstance.FromLocationHome = FromLocationString = _selectedCarpoolLocation.LocationName;
                        }
                        else
                        {
                            ParkAndRideAppData.GetInstance.ToLocationHome = ToLocationString = _selectedCarpoolLocation.LocationName;
                        }

                        // Picking the user's own saved location uses its master id; any other
                        // entry uses its own ID as the favourite location sent with the driver and
                        // passenger query.
                        if (ParkAndRideAppData.GetInstance.CarpoolLocation == _selectedCarpoolLocation.Name)
                        {
                            ParkAndRideAppData.GetInstance.CarpoolFAVLocationID = ParkAndRideAppData.GetInstance.CarpoolLocationMasterId;
                        }
                        else
                        {
                            ParkAndRideAppData.GetInstance.CarpoolFAVLocationID = _selectedCarpoolLocation.ID;
                        }

                        // The search flag is cleared with the panels so nothing triggers another
                        // search, and both result lists are hidden until the reload.
                        _isAutoCompleteEnable = AutocompletePanel2 = AutocompletePanel = IsAutoCompleteVisibility = false;
                        CarpoolVisibility = false;
                        CarpoolPassengerVisibility = false;
                        var carpoolFrom = DestinationValidation();
                        // The reload is posted to the UI thread because it updates bound
                        // collections; list heights are recalculated after the lists are filled.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await GetAvailableDriverAndPassengerList(carpoolFrom, true);
                            CarpoolHeightValidation(false);
                        });
                    }
                }
                catch (Exception ex)
                {
                    AnalyticsSingleton.GetInstance.Analyze(ex);
                }
            }
        }

        public bool CanNavigate
        {
            get => _canNavigate;
            set
            {
                _canNavigate = value;
                RaisePropertyChanged(nameof(CanNavigate));
            }
        }

        /// <summary>
        /// Each read of this property creates a new command instance.
        /// </summary>
        public DelegateCommand<object> OnDepartDatePickerCommand => new DelegateCommand<object>(OnDepartDatePicker);
        #endregion

        public async Task GetUserandLocations()
        {
            // The travel date defaults to today in two forms: the display label with dashes turned
            // into slashes, and the string sent to the API.
            DepartDateLabel = DateTime.Now.ToString(DateConstants.DateFormats.ddmmyyyyString).Replace("-", "/");
            APIDepartDate = DateTime.Now.ToString(DateConstants.DateFormats.yyyymmddString);
            TimeSpan currentTime = DateTime.Now.TimeOfDay;
            // Before 14:00 the trip runs home to office, from 14:00 on office to home. For
            // example, at 09:30 From is the saved carpool location and To the office; at 17:00 it
            // is the reverse.
            TimeSpan timeLimit = new TimeSpan(14, 0, 0);
            if (currentTime < timeLimit)
            {
                // With no saved location yet, From becomes empty rather than null, so the Contains
                // check below can run.
                FromLocationString = ParkAndRideAppData.GetInstance.CarpoolLocation ?? string.Empty;
                ToLocationString = CoreAppData.BuildingName + AppResources.OfficeText;
            }
            else
            {
                FromLocationString = CoreAppData.BuildingName + AppResources.OfficeText;
                ToLocationString = ParkAndRideAppData.GetInstance.CarpoolLocation;
            }

            // Locks whichever side holds the office so only the home end can be retyped.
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

            // The main view and suggestions are hidden. The busy flag stays on until
            // GetCarpoolLocations clears it in its finally block.
            MainView = _isAutoCompleteEnable = IsAutoCompleteVisibility = false;
            IsBusy = true;

            PrefLocText = Helper.UserName + "!";
            // The home location is loaded first because CarpoolHomeLocationValidation rewrites the
            // route and the view flags; the catalogue used by autocomplete comes after.
            await GetCarpoolUserHomeLocation();
            await GetCarpoolLocations();
        }

        /// <summary>
        /// Shimmer rows appear at once, while the real work is posted to the UI thread, so the
        /// returned task completes before any data has loaded.
        /// </summary>
        public async Task Init()
        {
            LoadPlaceHolderData();
            Device.BeginInvokeOnMainThread(async () =>
           {
               try
               {
                   _isAutoCompleteEnable = IsAutoCompleteVisibility = false;
                   // A saved carpool location means the user is set up: the stored route and date
                   // are restored and every list is reloaded.
                   if (!string.IsNullOrEmpty(ParkAndRideAppData.GetInstance.CarpoolLocation))
                   {
                       MainView = true;
                       LocationPreferencePage = false;
                       DepartDateLabel = ParkAndRideAppData.GetInstance.DateStringHomeUI;
                       APIDepartDate = ParkAndRideAppData.GetInstance.DateStringHome;

                       // If the stored ends are equal, for example both still null before anything
                       // was saved, they are ignored and the current strings kept.
                       if (ParkAndRideAppData.GetInstance.FromLocationHome != ParkAndRideAppData.GetInstance.ToLocationHome)
                       {
                           FromLocationString = ParkAndRideAppData.GetInstance.FromLocationHome;
                           ToLocationString = ParkAndRideAppData.GetInstance.ToLocationHome;
                       }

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

                       CarpoolVisibility = false;
                       CarpoolPassengerVisibility = false;
                       var carpoolFrom = DestinationValidation();
                       await GetAvailableDriverAndPassengerList(carpoolFrom, true);

                       // Busy is set again because GetAvailableDriverAndPassengerList, called with
                       // isSwitch true, posts a reset of it to the UI thread.
                       IsBusy = true;

                       // Active rides and then ride offers load one after the other on worker
                       // threads.
                       await Task.Run(() => GetCarpoolActiveRides());

                       await Task.Run(() => GetCarpoolRideOffers());
                       IsBusy = false;
                       CarpoolHeightValidation(false);
                   }
                   else
                   {
                       // No saved location yet: load it from the server, and if one now exists run
                       // Init again to take the first branch. Otherwise the location preference
                       // page set by CarpoolHomeLocationValidation stays in place.
                       MainView = false;
                       await GetUserandLocations();
                       if (!string.IsNullOrEmpty(ParkAndRideAppData.GetInstance.CarpoolLocation))
                       {
                           await Init();
                       }
                   }

                   PrefLocText = Helper.UserName + "!";
               }
               catch (Exception ex)
               {
                   AnalyticsSingleton.GetInstance.Analyze(ex);
               }
               finally
               {
                   // Busy is cleared on every exit, including after an exception.
                   IsBusy = false;
               }
           });
        }

        #region Command Action

        /// <summary>
        /// Called once from the constructor. The async actions are wrapped in Command lambdas, and
        /// each action catches and logs its own exceptions.
        /// </summary>
        public void CommandInit()
        {
            ShowMorePassengerCommand = new Command<string>(async (x) => { await ShowMorePassengerAction(x); });
            ProceedCommand = new Command(async () => { await ProceedAction(); });
            OnSwitchCommand = new Command(async () => { await OnSwitchCommandAction(); });
            LaterCommand = new Command(async () => { await LaterCommandAction(); });
            ActualCarpoolRequestCommand = new Command<GetUserCarpoolAvailableData>(async (x) => { await ActualUpdateCarpoolRequestCommandAction(x); });
            AutocompletePanelCommand = new Command(AutocompletePanelCommandAction);
            CustomCreateCommuteCommand = new Command(async () => { await CreateCommuteCommandAction(NavData.CarpoolMainPage); });
        }

        /// <summary>
        /// The tapped string is both the key and the value of the navigation parameter passed to
        /// the look-for-carpool page.
        /// </summary>
        private async Task ShowMorePassengerAction(string str)
        {
            CanNavigate = false;
            if (!CanNavigate)
            {
                CanNavigate = true;
                NavigationParameters nav = new NavigationParameters();
                nav.Add(str, str);
                await NavigationService.NavigateAsync(NavData.LookForCarpool, nav);
                CanNavigate = false;
            }
        }

        /// <summary>
        /// Closes the panel and turns searching off before it restores both strings from the stored
        /// home values, so the restore does not reopen the suggestions. On iOS the keyboard is also
        /// dismissed through a platform service.
        /// </summary>
        private void AutocompletePanelCommandAction()
        {
            try
            {
                AutocompletePanel = AutocompletePanel2 = IsAutoCompleteVisibility = _isAutoCompleteEnable = false;
                if (Device.RuntimePlatform == "iOS")
                {
                    DependencyService.Get<IForceKeyboardDismissalService>().DismissKeyboard();
                }

                ToLocationString = ParkAndRideAppData.GetInstance.ToLocationHome;
                FromLocationString = ParkAndRideAppData.GetInstance.FromLocationHome;
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            finally
            {
                // Done in finally so the editable side is recomputed even when restoring the
                // strings failed.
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
            }
        }

        /// <summary>
        /// Returns true only when the server answers with the success message and a carpool
        /// location name is known afterwards. Each item overwrites the stored name and IDs, so with
        /// several items the last one wins, and with an empty list any name stored earlier decides.
        /// Null Data makes the loop throw, which is logged and returns false.
        /// </summary>
        private bool CarpoolHomeLocationValidation(CarpoolLocationsModel result)
        {
            try
            {
                if (result != null && result.Message == AppResources.Success)
                {
                    foreach (CarpoolLocations item in result.Data)
                    {
                        ParkAndRideAppData.GetInstance.CarpoolLocation = item.Name;
                        ParkAndRideAppData.GetInstance.CarpoolLocationID = item.ID;
                        ParkAndRideAppData.GetInstance.CarpoolFAVLocationID = ParkAndRideAppData.GetInstance.CarpoolLocationMasterId = item.LocationMasterID;
                    }

                    if (!string.IsNullOrEmpty(ParkAndRideAppData.GetInstance.CarpoolLocation))
                    {
                        // Keeps the current direction: if From is the office, the home location
                        // becomes the destination; otherwise home is the origin and the office the
                        // destination.
                        if (FromLocationString.Contains(CoreAppData.BuildingName + AppResources.OfficeText))
                        {
                            ToLocationString = ParkAndRideAppData.GetInstance.CarpoolLocation;
                        }
                        else
                        {
                            FromLocationString = ParkAndRideAppData.GetInstance.CarpoolLocation;
                            ToLocationString = CoreAppData.BuildingName + AppResources.OfficeText;
                        }

                        LocationPreferencePage = false;
                        Helper.CarpoolMainView = MainView = true;

                        // Route and date are stored so Init and AutocompletePanelCommandAction can
                        // restore them later.
                        ParkAndRideAppData.GetInstance.FromLocationHome = FromLocationString;
                        ParkAndRideAppData.GetInstance.ToLocationHome = ToLocationString;
                        ParkAndRideAppData.GetInstance.DateStringHome = APIDepartDate;
                        ParkAndRideAppData.GetInstance.DateStringHomeUI = DepartDateLabel;
                        return true;
                    }
                    else
                    {
                        LocationPreferencePage = true;
                        Helper.CarpoolMainView = MainView = false;
                        return false;
                    }
                }
                else
                {
                    // A null or unsuccessful answer shows the preference page instead of the main
                    // view.
                    LocationPreferencePage = true;
                    MainView = false;
                    return false;
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }

            return false;
        }

        /// <summary>
        /// Opens the change-location page asking for a single location. OnNavigatedTo reloads
        /// everything when this page is reached again with a LocationChanged parameter.
        /// </summary>
        public async Task ProceedAction()
        {
            try
            {
                LocationPreferencePage = false;
                NavigationParameters nav = new NavigationParameters();
                nav.Add("IsSingleLocation", true);
                await NavigationService.NavigateAsync(NavData.ChangeLocationPage, nav);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        public async Task OnSwitchCommandAction()
        {
            try
            {
                // If suggestions are open, the typed text is discarded first so the swap works on
                // committed values. When To is the office, From is restored; otherwise From is
                // forced to the office and To restored.
                if (IsAutoCompleteVisibility)
                {
                    AutocompletePanel = AutocompletePanel2 = IsAutoCompleteVisibility = _isAutoCompleteEnable = false;
                    if (ToLocationString.Contains(CoreAppData.BuildingName + AppResources.OfficeText))
                    {
                        FromLocationString = ParkAndRideAppData.GetInstance.FromLocationHome;
                    }
                    else
                    {
                        FromLocationString = CoreAppData.BuildingName + AppResources.OfficeText;
                        ToLocationString = ParkAndRideAppData.GetInstance.ToLocationHome;
                    }
                }

                // Swaps the ends. For example, home to office becomes office to home, and the new
                // direction is stored and decides which side can be edited.
                var temp = FromLocationString;
                FromLocationString = ToLocationString;
                ToLocationString = temp;
                _isAutoCompleteEnable = false;
                ParkAndRideAppData.GetInstance.ToLocationHome = ToLocationString;
                ParkAndRideAppData.GetInstance.FromLocationHome = FromLocationString;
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

                // Both lists are hidden, then reloaded for the new direction with the busy
                // indicator and a scroll back to the top.
                CarpoolVisibility = false;
                CarpoolPassengerVisibility = false;
                var carpoolFrom = DestinationValidation();
                await GetAvailableDriverAndPassengerList(carpoolFrom, true);
                CarpoolHeightValidation(false);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Skips setup for now and returns to the home page path.
        /// </summary>
        private async Task LaterCommandAction()
        {
            try
            {
                await NavigationService.NavigateAsync(NavData.HomePagePath);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        #endregion

        /// <summary>
        /// Filters the catalogue with a case-insensitive substring match on LocationName, so "lake"
        /// matches "North Lakeside Lot". The margin moves the panel below the field being typed in,
        /// and UWP also gets 5 units of side padding. An entry with a null LocationName throws, and
        /// the filter stops at that point and logs the error.
        /// </summary>
        private void SearchLocations(int margin, bool isFromString)
        {
            try
            {
                if (Device.RuntimePlatform == "UWP")
                {
                    AutoCompleteMargin = new Thickness(5, margin, 5, 0);
                }
                else
                {
                    AutoCompleteMargin = new Thickness(0, margin, 0, 0);
                }

                IsAutoCompleteVisibility = true;
                var searchString = string.Empty;
                if (isFromString)
                {
                    searchString = FromLocationString;
                }
                else
                {
                    searchString = ToLocationString;
                }

                CarpoolAutocompleteList.Clear();
                if (!string.IsNullOrEmpty(searchString))
                {
                    foreach (CarpoolLocations item in CarpoolLocationList)
                    {
                        if (item.LocationName.ToLower().Contains(searchString.ToLower()))
                        {
                            CarpoolAutocompleteList.Add(item);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Does nothing on UWP. Otherwise the picker gets focus, after losing it first if it
        /// already had it so it reopens, and is preset to the label's date.
        /// </summary>
        public virtual void OnDepartDatePicker(object obj)
        {
            if (Device.RuntimePlatform == "UWP")
            {
                return;
            }

            try
            {
                if (obj.GetType() == typeof(DatePicker))
                {
                    var picker = (DatePicker)obj;

                    EnableDepartDatePickerCommand = true;
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (picker.IsFocused)
                        {
                            picker.Unfocus();
                        }

                        picker.Focus();
                    });

                    if (Device.RuntimePlatform != "UWP")
                    {
                        // If the label doesn't parse with the ddmmyyyy format, the picker keeps
                        // its current date.
                        if (DateTime.TryParseExact(DepartDateLabel, DateConstants.DateFormats.ddmmyyyyString, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime a))
                        {
                            picker.Date = a;
                        }

                        picker.Unfocused += EventHandler;
                        // This local handler removes itself after it fires, so opening the picker
                        // again doesn't stack handlers. On close it writes both date strings and
                        // reloads every home-screen list for the new date.
                        void EventHandler(object sender, FocusEventArgs args)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                DepartDateLabel = picker.Date.ToString(DateConstants.DateFormats.ddmmyyyyString).Replace("-", "/");
                                APIDepartDate = picker.Date.ToString(DateConstants.DateFormats.yyyymmddString);

                                EnableDepartDatePickerCommand = false;
                                await CallHomeScreenAPIs();
                            });
                            picker.Unfocused -= EventHandler;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Same reload sequence as the first branch of Init: drivers and passengers for the current
        /// direction, then active rides and ride offers on worker threads, then list heights.
        /// </summary>
        public async Task CallHomeScreenAPIs()
        {
            CarpoolVisibility = false;
            CarpoolPassengerVisibility = false;
            var carpoolFrom = DestinationValidation();
            await GetAvailableDriverAndPassengerList(carpoolFrom, true);

            IsBusy = true;

            await Task.Run(() => GetCarpoolActiveRides());

            await Task.Run(() => GetCarpoolRideOffers());
            IsBusy = false;
            CarpoolHeightValidation(false);
        }

        /// <summary>
        /// Returns CarpoolHomeLocationValidation's result, or false when offline (after a
        /// no-connectivity alert) or on error (after a failure alert posted to the UI thread).
        /// </summary>
        public async Task<bool> GetCarpoolUserHomeLocation()
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    var result = await _parkAndRideServices.GetCarpoolUserLocation(CoreAppData.UserID);
                    return CarpoolHomeLocationValidation(result);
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
                    CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.FailedToFetchLocationDetails);
                });
            }

            return false;
        }

        public async Task GetCarpoolLocations()
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    IsBusy = true;
                    var result = await _parkAndRideServices.GetCarpoolLocations();
                    // Keeps the previous catalogue when no data comes back; a null result throws
                    // and is logged.
                    if (result.Data != null)
                    {
                        CarpoolLocationList = result.Data;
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
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Ignored while busy. The request uses the selected pickup time; with none selected, time
        /// is null and reading its Name ends in the catch.
        /// </summary>
        public async Task ActualUpdateCarpoolRequestCommandAction(GetUserCarpoolAvailableData obj)
        {
            try
            {
                if (!IsBusy)
                {
                    var time = obj.AvailablePickupTimeList.FirstOrDefault(x => x.IsSelected);

                    // The labels are read crosswise and then assigned crosswise again, so the
                    // request's CommuteFromLabel comes from obj.CommuteFromLabel and its
                    // CommuteToLabel from obj.CommuteToLabel. Any label containing the office
                    // label is replaced by the bare office label.
                    var from = obj.CommuteToLabel;
                    var to = obj.CommuteFromLabel;

                    if (obj.CommuteFromLabel.Contains(AppResources.OfficeLabel))
                    {
                        to = AppResources.OfficeLabel;
                    }

                    if (obj.CommuteToLabel.Contains(AppResources.OfficeLabel))
                    {
                        from = AppResources.OfficeLabel;
                    }

                    CarpoolRequestModel requestModel = new CarpoolRequestModel
                    {
                        WWID = CoreAppData.UserID,
                        DriverSettingId = obj.DriverSettingId,
                        PassengerSettingId = obj.PassengerSettingId,
                        CommuteFromLabel = to,
                        CommuteToLabel = from,
                        PickupLocationId = obj.PickupLocationId,
                        PickupTime = time.Name,
                        DropLocationId = obj.DropLocationId,
                        TravelDate = this.APIDepartDate
                    };

                    // A zero driver or passenger setting id shows the NoSettingsForRide dialog.
                    // The user's answer is stored in IsBusy and decides whether the request is
                    // sent.
                    if (requestModel.PassengerSettingId == 0 || requestModel.DriverSettingId == 0)
                    {
                        var confirmationPopup = new CustomDialogPopup(AppResources.RequestRide, AppResources.NoSettingsForRide, null, false);

                        await PopupNavigation.Instance.PushAsync(confirmationPopup);

                        var response = await confirmationPopup.Show();
                        IsBusy = response;
                    }
                    else
                    {
                        IsBusy = true;
                    }

                    // After sending, the driver and passenger lists and the ride offers reload;
                    // active rides are not refetched here.
                    if (IsBusy)
                    {
                        await RequestCarpoolRide(requestModel);
                        var carpoolFrom = DestinationValidation();
                        await GetAvailableDriverAndPassengerList(carpoolFrom, true);

                        IsBusy = true;
                        await Task.Run(() => GetCarpoolRideOffers());
                        IsBusy = false;
                        CarpoolHeightValidation(false);
                    }

                    // Busy is cleared on the UI thread on every path that didn't throw, including
                    // a declined dialog.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        IsBusy = false;
                    });
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// With isSwitch true, the busy flag is raised here. The finally block then clears it on
        /// the UI thread and scrolls the home screen back to the top, even when the call fails.
        /// </summary>
        public async Task GetAvailableDriverAndPassengerList(string carpoolFrom, bool isSwitch = false)
        {
            try
            {
                if (isSwitch)
                {
                    IsBusy = true;
                }

                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    // Both lists are emptied before the request so old entries don't stay visible
                    // during loading.
                    this.Carpool?.Clear();
                    CarpoolPassenger?.Clear();
                    // Any origin containing the office label is reduced to just the office label,
                    // so the building-specific office text from DestinationValidation is sent in
                    // one fixed form.
                    if (carpoolFrom.Contains(AppResources.OfficeLabel))
                    {
                        carpoolFrom = AppResources.OfficeLabel;
                    }

                    // Asks for at most 6 results for the chosen travel date, using the favourite
                    // location id set by a selection or by the home-location load.
                    CarpoolAvailableModel getCarpoolDrivers = new CarpoolAvailableModel()
                    {
                        Wwid = CoreAppData.UserID,
                        CommuteFrom = carpoolFrom,
                        CustomHomeLocId = ParkAndRideAppData.GetInstance.CarpoolFAVLocationID,
                        TravelDate = this.APIDepartDate,
                        OfficeLocationId = CoreAppData.CarpoolOfficeLocationId,
                        Limit = 6,
                    };

                    await GetAvailableCarpoolForToday(getCarpoolDrivers);
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
                CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.FailedtoFetchCarpoolData);
            }
            finally
            {
                if (isSwitch)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        IsBusy = false;
                        if (ParkAndRideAppData.GetInstance.HomescreenScroll != null)
                        {
                            await ParkAndRideAppData.GetInstance.HomescreenScroll.ScrollToAsync(0, 0, false);
                        }
                    });
                }
            }
        }

        /// <summary>
        /// The origin counts as the office when From contains the building's office text; an empty
        /// or any other From counts as home.
        /// </summary>
        public string DestinationValidation()
        {
            if (!string.IsNullOrEmpty(FromLocationString) && FromLocationString.Contains(CoreAppData.BuildingName + AppResources.OfficeText))
            {
                return CoreAppData.BuildingName + AppResources.OfficeText;
            }

            return AppResources.HomeTitle;
        }

        /// <summary>
        /// Saves the route and date so Init can restore them on the next visit.
        /// </summary>
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            ParkAndRideAppData.GetInstance.FromLocationHome = FromLocationString;
            ParkAndRideAppData.GetInstance.ToLocationHome = ToLocationString;
            ParkAndRideAppData.GetInstance.DateStringHome = APIDepartDate;
            ParkAndRideAppData.GetInstance.DateStringHomeUI = DepartDateLabel;
        }

        /// <summary>
        /// A LocationChanged parameter reloads the user's location and route and then runs Init.
        /// The location catalogue is fetched whenever it is still empty, including after that
        /// reload if it failed.
        /// </summary>
        public async override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters.ContainsKey("LocationChanged"))
            {
                await GetUserandLocations();
                await Init();
            }

            if (CarpoolLocationList == null || CarpoolLocationList.Count == 0)
            {
                await GetCarpoolLocations();
            }
        }

        /// <summary>
        /// Replaces CarpoolPassenger with four shimmer rows of the Open cell type so the list has
        /// content while loading; GetAvailableDriverAndPassengerList clears them before real
        /// results arrive.
        /// </summary>
        private void LoadPlaceHolderData()
        {
            var title = "xxxxxxxxx";
            CarpoolPassenger = new ObservableCollection<GetUserCarpoolAvailableData>();

            for (int i = 0; i < 4; i++)
            {
                GetUserCarpoolAvailableData c = new GetUserCarpoolAvailableData
                {
                    Title = title,
                    ShowShimmer = true,
                    CellType = AppResources.Open
                };

                CarpoolPassenger.Add(c);
            }
        }
    }
}
