/*
 * Shows a list of carpool locations where the user picks either one location or several, depending
 * on the parameters the page is opened with. The constructor fills the list with ten shimmer
 * placeholders. OnNavigatedTo then sets the mode and starts a fetch from the service that rebuilds
 * UserLocations, colouring the chosen items. Taps move or toggle the highlight, and search filters
 * the last fetched list. Saving posts a single choice to the service, or hands the set of chosen
 * items back to the previous page through GoBackAsync. ProxyLocation tracks the current choice in
 * single mode and MultipleLocationList tracks the chosen items in multi mode.
 */
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.ViewModels;
using jalvoVan.ParkAndRide.Models.Carpool;
using jalvoVan.ParkAndRide.Services;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace jalvoVan.ParkAndRide.ViewModels.Carpool
{
    public class ChangeLocationViewModel : ViewModelBase
    {
        #region Private Variables
        readonly IParkAndRideServices _parkAndRideServices;
        private bool _NavigationBarVisibility;
        private bool _SearchFrameVisibility;
        private string _SearchedText;
        private bool _SaveIconVisible;
        private string _PageTitle;
        /// <summary>
        /// The currently highlighted item in single mode. It is set when a load or ReturnAction
        /// finds the preselected ID, or when the user taps an item, and SaveSingleLocation reads
        /// its ID and name.
        /// </summary>
        CarpoolLocations ProxyLocation;
        /// <summary>
        /// The unfiltered result of the last fetch. SearchAction and the single-mode branch of
        /// ReturnAction rebuild UserLocations from it without calling the service again.
        /// </summary>
        List<CarpoolLocations> MasterLocationsList;
        private bool _SearchResultsFound;
        /// <summary>
        /// The chosen items in multi mode. They are the same instances that sit in UserLocations,
        /// so MultipleLocationMethod can remove a tapped item by reference, and SearchAction can
        /// reuse them to keep the highlight.
        /// </summary>
        readonly List<CarpoolLocations> MultipleLocationList;
        /// <summary>
        /// The location IDs received under "SelectedLocations". It is assigned only in multi mode,
        /// and LocationsForMultiple uses it to decide which fetched items start out selected.
        /// </summary>
        List<int> SavedLocationsSet;
        private bool _isSingleLocation;
        /// <summary>
        /// The ID to highlight after a single-mode load, taken from "SingleLocation". It stays 0
        /// when that key is absent.
        /// </summary>
        private int _SingleLocationID;
        #endregion

        #region Public Variables
        public bool NavigationBarVisibility
        {
            get => _NavigationBarVisibility;
            set { _NavigationBarVisibility = value; RaisePropertyChanged(nameof(NavigationBarVisibility)); }
        }
        public bool SearchFrameVisibility
        {
            get => _SearchFrameVisibility;
            set { _SearchFrameVisibility = value; RaisePropertyChanged(nameof(SearchFrameVisibility)); }
        }
        public string SearchedText
        {
            get => _SearchedText;
            set { _SearchedText = value; RaisePropertyChanged(nameof(SearchedText)); }
        }
        public bool SaveIconVisible
        {
            get => _SaveIconVisible;
            set { _SaveIconVisible = value; RaisePropertyChanged(nameof(SaveIconVisible)); }
        }
        public string PageTitle
        {
            get => _PageTitle;
            set { _PageTitle = value; RaisePropertyChanged(nameof(PageTitle)); }
        }
        /// <summary>
        /// Set to true when the list ends up empty: after an empty fetch, a failed fetch, or a
        /// search with no match.
        /// </summary>
        public bool SearchResultsFound
        {
            get => _SearchResultsFound;
            set { _SearchResultsFound = value; RaisePropertyChanged(nameof(SearchResultsFound)); }
        }
        /// <summary>
        /// Holds whatever the page shows: first the placeholders, then fetched or filtered items.
        /// </summary>
        public ObservableCollection<CarpoolLocations> UserLocations { get; set; }
        public ICommand SearchIconCommand { get; set; }
        public ICommand SaveLocationCommand { get; set; }
        public ICommand ReturnCommand { get; set; }
        public ICommand SearchCommand { get; set; }
        public ICommand TapCommand { get; set; }
        #endregion

        #region Constructor
        public ChangeLocationViewModel(INavigationService navigationService, IParkAndRideServices parkAndRideServices, IPageDialogService pageDialogService)
            : base(navigationService)
        {
            NavigationBarVisibility = true;
            SearchFrameVisibility = false;
            SearchedText = string.Empty;
            SaveIconVisible = false;
            SearchResultsFound = false;
            // Single mode is the default, so a navigation that carries neither mode key still
            // loads the single-selection list.
            _isSingleLocation = true;

            PageTitle = jalvoVan.Core.Resources.AppResources.ChangeLocationTitle;

            SearchIconCommand = new Command(SearchIconAction);
            // The async lambda lets the command await SaveLocationAction, and that method catches
            // its own exceptions.
            SaveLocationCommand = new Command(async () => {
                await SaveLocationAction();
            });
            ReturnCommand = new Command(ReturnAction);
            SearchCommand = new Command(SearchAction);
            // Typed so the tapped CarpoolLocations item arrives as the command parameter.
            TapCommand = new Command<CarpoolLocations>(TapAction);

            _parkAndRideServices = parkAndRideServices;
            MasterLocationsList = new List<CarpoolLocations>();
            UserLocations = new ObservableCollection<CarpoolLocations>();
            MultipleLocationList = new List<CarpoolLocations>();
            // The placeholders stay on screen until a fetch completes and clears the collection.
            LoadPlaceHolderData();
        }

        #endregion       

        #region Async Methods
        /// <summary>
        /// Runs the fetch that matches the mode, so OnNavigatedTo must set _isSingleLocation before
        /// calling it. Failures are logged.
        /// </summary>
        async Task GetMyLocations()
        {
            try
            {
                if (_isSingleLocation)
                {
                    await LocationsForSingle();
                }
                else
                {
                    await LocationsForMultiple();
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        /// <summary>
        /// Fetches all locations, keeps the response as the master list, and fills UserLocations
        /// with copies. The copy whose ID equals _SingleLocationID is highlighted and becomes
        /// ProxyLocation. Duplicate IDs keep only their first copy. Example: response IDs 3, 5, 3
        /// with _SingleLocationID 5 gives 3 plain, then 5 highlighted as ProxyLocation, and the
        /// second 3 is skipped.
        /// </summary>
        async Task LocationsForSingle()
        {
            try 
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    IsBusy = true;
                    CarpoolLocationsModel Response = await _parkAndRideServices.GetCarpoolLocations();
                    // The clear runs only after the await, so the shimmer rows stay visible while
                    // the request is in flight.
                    UserLocations.Clear();
                    MasterLocationsList = Response.Data;
                    SearchResultsFound = MasterLocationsList.Count <= 0;
                    foreach (var item in Response.Data)
                    {
                        if (item.ID == _SingleLocationID)
                        {
                            if (!UserLocations.Any(x => x.ID == item.ID))
                            {
                                CarpoolLocations ToAdd = new CarpoolLocations
                                {
                                    ID = item.ID,
                                    Latitude = item.Latitude,
                                    Longitude = item.Longitude,
                                    LocationName = item.LocationName,
                                    FrameColor = "#0071C5",
                                    TextColor = "#FFFFFF"
                                };
                                UserLocations.Add(ToAdd);
                                ProxyLocation = ToAdd;
                            }
                        }
                        else
                        {
                            if (!UserLocations.Any(x => x.ID == item.ID))
                            {
                                UserLocations.Add(new ()
                                {
                                    ID = item.ID,
                                    Latitude = item.Latitude,
                                    Longitude = item.Longitude,
                                    LocationName = item.LocationName,
                                    FrameColor = "#FFFFFF",
                                    TextColor = "Black"
                                });
                            }
                        }
                    }
                }
                else
                {
                    // When offline, the placeholders are removed as well, leaving an empty list
                    // behind the alert.
                    UserLocations.Clear();
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
            }
            catch (Exception ex) 
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
                // A failed fetch is shown through the no-results state.
                SearchResultsFound = true;
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Multi-mode fetch. Items whose ID is in SavedLocationsSet are marked IsSelected and
        /// highlighted, and the same instance goes into both UserLocations and
        /// MultipleLocationList, so later taps and removals act on one shared object.
        /// </summary>
        async Task LocationsForMultiple()
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    IsBusy = true;
                    CarpoolLocationsModel Response = await _parkAndRideServices.GetCarpoolLocations();
                    UserLocations.Clear();
                    // Clearing rebuilds the selection purely from SavedLocationsSet, which
                    // discards taps made since navigation. Example: saved IDs {2}, the user taps
                    // 4, then ReturnAction reloads, and only 2 is selected again.
                    MultipleLocationList.Clear();
                    MasterLocationsList = Response.Data;
                    SearchResultsFound = MasterLocationsList.Count <= 0;


                    foreach (var item in Response.Data)
                    {
                        if (SavedLocationsSet.Contains(item.ID))
                        {
                            CarpoolLocations ToSave = new()
                            {
                                ID = item.ID,
                                Latitude = item.Latitude,
                                Longitude = item.Longitude,
                                LocationName = item.LocationName,
                                FrameColor = "#0071C5",
                                TextColor = "#FFFFFF",
                                IsSelected = true
                            };
                            UserLocations.Add(ToSave);
                            MultipleLocationList.Add(ToSave);
                        }
                        else
                        {
                            UserLocations.Add(new ()
                            {
                                ID = item.ID,
                                Latitude = item.Latitude,
                                Longitude = item.Longitude,
                                LocationName = item.LocationName,
                                FrameColor = "#FFFFFF",
                                TextColor = "Black",
                                IsSelected = false
                            });

                        }
                    }
                }
                else
                {
                    UserLocations.Clear();
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
                SearchResultsFound = true;
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Expects the SearchBar as the command parameter. It hides the navigation bar and shows
        /// the search frame before focusing. If the parameter is not a SearchBar, the cast yields
        /// null and Focus throws after the visibility has already changed. That exception is
        /// logged.
        /// </summary>
        private void SearchIconAction(object obj)
        {
            try
            {
                SearchBar searchbar = obj as SearchBar;
                NavigationBarVisibility = false;
                SearchFrameVisibility = true;
                ((VisualElement)searchbar).Focus();
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        /// <summary>
        /// The IsBusy check ignores repeated save taps while a save is running. Each branch also
        /// handles its own exceptions.
        /// </summary>
        async Task SaveLocationAction()
        {
            try
            {
                if (!IsBusy)
                {
                    IsBusy = true;
                    if (_isSingleLocation)
                    {
                        await SaveSingleLocation();
                    }
                    else
                    {
                        await SaveMultipleLocations();
                    }
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        /// <summary>
        /// Posts the user ID with ProxyLocation's ID. Success is decided by a case-insensitive
        /// comparison of the response message with the Success resource text. On success it shows a
        /// toast, sets the isFromLocation flag and goes back with "LocationChanged" set to true.
        /// Otherwise it shows the failure toast and stays on the page.
        /// </summary>
        async Task SaveSingleLocation()
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    IsBusy = true;
                    // The save icon is hidden before posting, and only another tap in
                    // SingleLocationMethod shows it again.
                    SaveIconVisible = false;
                    SaveCarpoolLocationModel LocationToSave = new()
                    {
                        WWID = CoreAppData.UserID,
                        LocationID = ProxyLocation.ID
                    };

                    var Result = await _parkAndRideServices.PostSaveUserLocation(LocationToSave);
                    if (Result.Message.ToLower() == jalvoVan.Core.Resources.AppResources.Success.ToLower())
                    {
                        CoreAppData.GetInstance.InvokeToast(ProxyLocation.LocationName + " " + jalvoVan.Core.Resources.AppResources.CarpoolLocationSaveToast);
                        ParkAndRideAppData.GetInstance.isFromLocation = true;
                        var parameter = new NavigationParameters
                        {
                            { "LocationChanged", true }
                        };
                        await NavigationService.GoBackAsync(parameter);
                    }
                    else
                    {
                        CoreAppData.GetInstance.InvokeToast(jalvoVan.Core.Resources.AppResources.LocationSaveFail);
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
        /// Multi mode makes no service call here. The list instance itself is handed back under
        /// "save", together with "LocationChanged", and the isFromLocation flag is set before
        /// leaving.
        /// </summary>
        async Task SaveMultipleLocations()
        {
            try
            {
                ParkAndRideAppData.GetInstance.isFromLocation = true;
                var parameter = new NavigationParameters
                {
                    { "save", MultipleLocationList },
                    { "LocationChanged", true }
                };
                await NavigationService.GoBackAsync(parameter);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Closes the search UI and restores the full list. Single mode rebuilds it locally from
        /// MasterLocationsList, while multi mode fetches it again.
        /// </summary>
        public void ReturnAction()
        {
            try
            {
                SearchedText = string.Empty;
                SearchResultsFound = SearchFrameVisibility = false;
                NavigationBarVisibility = true;
                if (_isSingleLocation)
                {
                    // The user's latest choice wins over the preselected ID. Example: after
                    // tapping ID 7, the rebuilt list highlights 7; with no tap and no load match,
                    // it falls back to _SingleLocationID.
                    var selectedId = ProxyLocation?.ID ?? _SingleLocationID;
                    UserLocations.Clear();
                    foreach (var locations in MasterLocationsList)
                    {
                        if (locations.ID == selectedId)
                        {
                            if (!UserLocations.Any(x => x.ID == locations.ID))
                            {
                                var toadd = new CarpoolLocations()
                                {
                                    ID = locations.ID,
                                    Latitude = locations.Latitude,
                                    Longitude = locations.Longitude,
                                    LocationName = locations.LocationName,
                                    FrameColor = "#0071C5",
                                    TextColor = "#FFFFFF"
                                };
                                UserLocations.Add(toadd);
                                // The fresh copy replaces ProxyLocation, so the next tap
                                // un-highlights the object that is actually displayed.
                                ProxyLocation = toadd;
                            }
                        }
                        else
                        {
                            if (!UserLocations.Any(x => x.ID == locations.ID))
                            {
                                UserLocations.Add(new ()
                                {
                                    ID = locations.ID,
                                    Latitude = locations.Latitude,
                                    Longitude = locations.Longitude,
                                    LocationName = locations.LocationName,
                                    FrameColor = "#FFFFFF",
                                    TextColor = "Black"
                                });
                            }
                        }
                    }

                }
                else
                {
                    // Refetching recreates the selection from SavedLocationsSet rather than from
                    // the current MultipleLocationList.
                    Device.BeginInvokeOnMainThread(async () => {
                        await LocationsForMultiple();
                    });
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        /// <summary>
        /// Filters MasterLocationsList by a case-insensitive substring match on LocationName, and
        /// requires SearchedText to be non-null. A blank or whitespace-only query puts back the
        /// master items themselves. Example: the query "AB" matches "Lab" because both sides are
        /// lower-cased first.
        /// </summary>
        void SearchAction()
        {
            try
            {
                if (SearchedText.Trim() == string.Empty)
                {
                    UserLocations.Clear();
                    foreach (var masterList in MasterLocationsList)
                    {
                        UserLocations.Add(masterList);
                    }
                }
                else
                {
                    UserLocations.Clear();
                    foreach (var masterList in MasterLocationsList)
                    {
                        if (masterList.LocationName.ToLower().Contains(SearchedText.ToLower()))
                        {
                            // An item already chosen in multi mode reuses its instance from
                            // MultipleLocationList, which keeps its highlight and lets a later tap
                            // remove it by reference. Any other match gets a new copy with the
                            // master item's colours.
                            UserLocations.Add(MultipleLocationList.FirstOrDefault(x => x.ID == masterList.ID) ?? new CarpoolLocations {
                                ID= masterList.ID,
                                Latitude= masterList.Latitude,
                                LocationName=masterList.LocationName,
                                Longitude=masterList.Longitude,
                                FrameColor=masterList.FrameColor,
                                TextColor=masterList.TextColor
                            });
                        }
                    }
                }

                // An empty filtered list switches the page to its no-results state.
                if (UserLocations.Count > 0)
                {
                    SearchResultsFound = false;
                }
                else
                {
                    SearchResultsFound = true;
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        /// <summary>
        /// Passes the tapped item to the handler for the current mode. Exceptions are logged.
        /// </summary>
        void TapAction(CarpoolLocations location)
        {
            try
            {
                if (_isSingleLocation)
                {
                    SingleLocationMethod(location);
                }
                else
                {
                    MultipleLocationMethod(location);
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        /// <summary>
        /// Moves the single highlight by resetting the previous ProxyLocation object in place and
        /// colouring the tapped one. The tapped item becomes ProxyLocation, the save icon is shown
        /// and the search UI is closed.
        /// </summary>
        private void SingleLocationMethod(CarpoolLocations location)
        {
            try
            {
                SaveIconVisible = true;
                if (ProxyLocation != null)
                {
                    ProxyLocation.FrameColor = "#FFFFFF";
                    ProxyLocation.TextColor = "Black";
                    ProxyLocation.IsSelected = false;
                }
                location.FrameColor = "#0071C5";
                location.TextColor = "#FFFFFF";
                location.IsSelected = true;
                ProxyLocation = location;
                SearchedText = string.Empty;
                SearchFrameVisibility = false;
                NavigationBarVisibility = true;
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        /// <summary>
        /// Toggles the tapped item according to its IsSelected flag and adds it to or removes it
        /// from MultipleLocationList by reference. It then shows the save icon and closes the
        /// search UI.
        /// </summary>
        private void MultipleLocationMethod(CarpoolLocations location)
        {
            try
            {
                if (location.IsSelected)
                {
                    location.FrameColor = "#FFFFFF";
                    location.TextColor = "Black";
                    location.IsSelected = false;
                    MultipleLocationList.Remove(location);
                }
                else
                {
                    location.FrameColor = "#0071C5";
                    location.TextColor = "#FFFFFF";
                    location.IsSelected = true;
                    MultipleLocationList.Add(location);
                }
                SaveIconVisible = true;
                SearchedText = string.Empty;
                SearchFrameVisibility = false;
                NavigationBarVisibility = true;
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        /// <summary>
        /// The presence of "IsSingleLocation" alone selects single mode, and its value is never
        /// read. "SelectedLocations" is considered only when that key is missing. If a cast fails,
        /// the exception is logged and no load is started, because the throw happens before the
        /// dispatch below.
        /// </summary>
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            try
            {
                if (parameters.ContainsKey("IsSingleLocation"))
                {
                    _isSingleLocation = true;
                    if (parameters.ContainsKey("SingleLocation"))
                    {
                        _SingleLocationID = (int)parameters["SingleLocation"];
                    }
                }
                else if(parameters.ContainsKey("SelectedLocations"))
                {
                    _isSingleLocation = false;
                    SavedLocationsSet = new();
                    SavedLocationsSet = (List<int>)parameters["SelectedLocations"];
                }
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The fetch starts on the main thread and is not awaited. GetMyLocations and
                    // the fetch methods catch and log their own failures.
                    _ = Task.WhenAll(GetMyLocations());
                });
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        /// <summary>
        /// Replaces UserLocations with ten rows that carry a fixed name and ShowShimmer set, to act
        /// as loading placeholders until the first fetch clears them.
        /// </summary>
        private void LoadPlaceHolderData()
        {
            const string PlaceHolderLocation = "xxxxxxxxxxxxx";
            UserLocations = new ObservableCollection<CarpoolLocations>();
            for (int i = 0; i < 10; i++)
            {
                CarpoolLocations info = new()
                {
                    LocationName = PlaceHolderLocation,
                    ShowShimmer = true
                };
                UserLocations.Add(info);
            }
        }
        #endregion

    }
}
