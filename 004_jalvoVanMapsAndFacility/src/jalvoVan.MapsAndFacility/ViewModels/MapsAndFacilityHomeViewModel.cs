/*
 * Runs a maps-and-facility screen whose Locin items, each with a CategoryId, switch between a
 * floor map, facility, person, meeting-room, floor-room and home views. The constructor starts
 * GetBuildingCategoriesList in the background. That call loads the items, highlights the first and
 * calls GetMeetingRoomFilterDetails, which copies the default filter into the static
 * MapsAndFacilityAppData and then loads rooms. Later taps go through CategorySelectedAction, and
 * returning from the filter popup goes through OnNavigatedTo; both reset the display flags, show
 * placeholder rows and run the loader chosen by Location. Filter values reach the popup and come
 * back through MapsAndFacilityAppData, and service results are applied to bound properties on the
 * main thread.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Windows.Input;
using System.IO;
using System.Reflection;
using System.Globalization;
using System.Threading.Tasks;
using System.Linq;
using Prism.Navigation;
using Prism.Commands;
using Prism.Services;

using Xamarin.Essentials;
using Xamarin.Forms;
using jalvoVan.Core;
using jalvoVan.Core.ViewModels;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Converters;
using jalvoVan.Core.Models;
using jalvoVan.Core.Services;
using jalvoVan.Core.DateConstants;
using jalvoVan.Core.Resources;
using jalvoVan.MapsAndFacility.Models;
using jalvoVan.MapsAndFacility.Services;
using jalvoVan.MapsAndFacility.Views;

namespace jalvoVan.MapsAndFacility.ViewModels
{
    /// <summary>
    /// Most public state here is display flags the page binds to, and the loaders set them in
    /// groups. A new category needs its flag cleared in CategorySelectedAction along with the
    /// others, or an earlier category's list stays visible.
    /// </summary>
    public class MapsAndFacilityHomeViewModel : ViewModelBase
    {
        /// <summary>
        /// HTML floor plan read from an embedded resource by LoadHTMLFileFromResource. It is set
        /// only while Location is the floor-map category, and the fillColor scripts in
        /// UpdateSlotColor and UpdateRestRoomSTatusOnFloorMap run against the page it produces.
        /// </summary>
        private HtmlWebViewSource _htmlwebviewsource;
        public HtmlWebViewSource HtmlWebviewSource
        {
            get { return _htmlwebviewsource; }
            set { SetProperty(ref _htmlwebviewsource, value); }
        }
        public ICommand CategorySelected { get; set; }
        public ICommand OnEditFormCommand { get; set; }
        public ICommand ItemAppearingCommand { get; private set; }

        /// <summary>
        /// Holds the last resource stream opened by LoadHTMLFileFromResource; the StreamReader
        /// there disposes it once the HTML is read.
        /// </summary>
        Stream stream;
        private readonly IMapsandFacilityServices _servicesListMapsandFacility;
        /// <summary>
        /// GetFloorWiseMeetingRooms sets this true when the Home or FloorRooms category ends with
        /// no rows and false otherwise; CategorySelectedAction clears it before each load.
        /// </summary>
        bool _isRoomAvailble;
        public bool IsRoomAvailble
        {
            get { return _isRoomAvailble; }
            set { _isRoomAvailble = value; RaisePropertyChanged(nameof(IsRoomAvailble)); }
        }
        /// <summary>
        /// Current category id, compared with RoomsCategories values to choose which loader runs
        /// and how GetFloorWiseMeetingRooms shapes its result. It starts at 1 and then takes each
        /// tapped item's CategoryId.
        /// </summary>
        private int _location = 1;
        string _floorno;
        public string Floorno
        {
            get { return _floorno; }
            set { SetProperty(ref _floorno, value); }
        }

        string _floorDatas;
        public string FLoorDatas
        {
            get { return _floorDatas; }
            set { SetProperty(ref _floorDatas, value); }
        }
        /// <summary>
        /// Backing flags for the list-visibility properties below. CategorySelectedAction turns
        /// them all off before enabling the one that fits the chosen category.
        /// </summary>
        bool _isfacilityListVisibility;
        bool _ispersonListVisibility;
        bool _nomeetingroomListVisibility;
        bool _noPeopleVisible;
        bool _ismeetingroomListVisibility;
        /// <summary>
        /// Starts true. The floor-map and Persons categories turn it off, and a saved filter in
        /// OnNavigatedTo turns it back on.
        /// </summary>
        bool _isTypenCapacity = true;
        public bool IsTypenCapacity
        {
            get { return _isTypenCapacity; }
            set { SetProperty(ref _isTypenCapacity, value); }
        }
        bool _isHomeScreenData = true;
        public bool IsHomeScreenData
        {
            get { return _isHomeScreenData; }
            set { SetProperty(ref _isHomeScreenData, value); }
        }
        bool _isfloorroomListVisibility;
        bool _isopenroomListVisibility;
        bool _isFloorImage = false;
        public bool IsFloorImage
        {
            get { return _isFloorImage; }
            set { SetProperty(ref _isFloorImage, value); }
        }

        public bool MeetingRoomListVisibility
        {
            get { return _ismeetingroomListVisibility; }
            set { SetProperty(ref _ismeetingroomListVisibility, value); }
        }

        public bool NoMeetingRoomListVisibility
        {
            get { return _nomeetingroomListVisibility; }
            set { SetProperty(ref _nomeetingroomListVisibility, value); }
        }

        public bool NoPeopleVisible
        {
            get { return _noPeopleVisible; }
            set { SetProperty(ref _noPeopleVisible, value); }
        }

        public int Location
        {
            get { return _location; }
            set { _location = value; RaisePropertyChanged(nameof(Location)); }
        }

        private string _buildingName;
        public string BuildingName
        {
            get { return _buildingName; }
            set { _buildingName = value; RaisePropertyChanged(nameof(BuildingName)); }
        }

        private string _floorName;
        public string FloorName
        {
            get { return _floorName; }
            set { _floorName = value; RaisePropertyChanged(nameof(FloorName)); }
        }

        private string _roomType;
        public string RoomType
        {
            get { return _roomType; }
            set { _roomType = value; RaisePropertyChanged(nameof(RoomType)); }
        }

        private string _capacity;
        public string Capacity
        {
            get { return _capacity; }
            set { _capacity = value; RaisePropertyChanged(nameof(Capacity)); }
        }

        public bool OpenRoomListVisibility
        {
            get { return _isopenroomListVisibility; }
            set { _isopenroomListVisibility = value; RaisePropertyChanged(nameof(OpenRoomListVisibility)); }
        }

        public bool FacilityListVisibility
        {
            get { return _isfacilityListVisibility; }
            set { _isfacilityListVisibility = value; RaisePropertyChanged(nameof(FacilityListVisibility)); }
        }

        public bool PersonListVisibility
        {
            get { return _ispersonListVisibility; }
            set { _ispersonListVisibility = value; RaisePropertyChanged(nameof(PersonListVisibility)); }
        }

        public bool FloorWiseRoomListVisibility
        {
            get { return _isfloorroomListVisibility; }
            set { _isfloorroomListVisibility = value; RaisePropertyChanged(nameof(FloorWiseRoomListVisibility)); }
        }


        /// <summary>
        /// GetFloorWiseFacility replaces this collection on each load instead of changing it in
        /// place, so the binding sees a new instance every time.
        /// </summary>
        private ObservableCollection<FacilityDetails> _floorwisefacilitylist;
        public ObservableCollection<FacilityDetails> FloorwiseFacilityList
        {
            get { return _floorwisefacilitylist; }
            set { _floorwisefacilitylist = value; RaisePropertyChanged(nameof(FloorwiseFacilityList)); }
        }

        private ObservableCollection<FloorWiseRoomDetails> _bookedroomlist;

        private ObservableCollection<PersonDetails> _personbyfloorlist;
        public ObservableCollection<PersonDetails> PersonByFloorList
        {
            get { return _personbyfloorlist; }
            set { _personbyfloorlist = value; RaisePropertyChanged(nameof(PersonByFloorList)); }
        }

        /// <summary>
        /// Shared by every room-based category. It first holds the placeholders from
        /// LoadPlaceHolderData, then the grouped Home/FloorRooms list or the MeetingRooms list. On
        /// the floor-map path it is left empty because rooms are painted on the map instead.
        /// </summary>
        private ObservableCollection<FloorWiseRoomDetails> _floorwiseRoomlist;
        public ObservableCollection<FloorWiseRoomDetails> FloorWiseRoomDetailsPOIList
        {
            get { return _floorwiseRoomlist; }
            set { _floorwiseRoomlist = value; RaisePropertyChanged(nameof(FloorWiseRoomDetailsPOIList)); }
        }
        public ObservableCollection<FloorWiseRoomDetails> BookedRoomDetailsPOIList
        {
            get { return _bookedroomlist; }
            set { _bookedroomlist = value; RaisePropertyChanged(nameof(BookedRoomDetailsPOIList)); }
        }

        private ObservableCollection<FloorWiseRoomDetails> _openroomlist;
        public ObservableCollection<FloorWiseRoomDetails> OpenRoomList
        {
            get { return _openroomlist; }
            set { _openroomlist = value; RaisePropertyChanged(nameof(OpenRoomList)); }
        }


        /// <summary>
        /// These hold HH:mm text between loop iterations in GetFloorWiseMeetingRooms and are
        /// compared as strings, so only an exact hour-and-minute match counts.
        /// </summary>
        private string _meetingstarttime;
        private string _upcomingtime;
        private ImageSource _floorImage;

        /// <summary>
        /// Assigned from strings elsewhere in this class. The implicit string-to-ImageSource
        /// conversion in Xamarin.Forms turns an absolute URL into a URI image source.
        /// </summary>
        public ImageSource FloorImage
        {
            get { return _floorImage; }
            set { _floorImage = value; RaisePropertyChanged(nameof(FloorImage)); }
        }

        /// <summary>
        /// Items for the category selector. They are built from the building-categories response
        /// and also published to MapsAndFacilityAppData.Instance.LocationCollection.
        /// </summary>
        ObservableCollection<Locin> _locationOptionCollecton;

        public ObservableCollection<Locin> LocationOptionCollecton
        {
            get { return _locationOptionCollecton; }
            set
            {
                _locationOptionCollecton = value;
                RaisePropertyChanged(nameof(LocationOptionCollecton));
            }
        }

        /// <summary>
        /// Gate for OnEditFormCommand through ObservesCanExecute. OnEditFormAction sets it false so
        /// repeated taps cannot open the filter popup twice, and OnNavigatedTo sets it true again
        /// when the page is shown.
        /// </summary>
        private bool _canNavigate = true;

        public bool CanNavigate
        {
            get { return _canNavigate; }
            set { _canNavigate = value; RaisePropertyChanged(nameof(CanNavigate)); }
        }

        Locin currentTabVm;

        public Locin CurrentTabVm
        {
            get { return currentTabVm; }
            set { SetProperty(ref currentTabVm, value); }
        }

        /// <summary>
        /// The item whose colours are currently highlighted. GetBuildingCategoriesList seeds it
        /// with the first item, and CategorySelectedAction resets it to the unselected colours
        /// before highlighting the newly tapped one.
        /// </summary>
        Locin PreviousSlectedLocin;

        public ICommand WebViewNavigated { get; set; }

        /// <summary>
        /// Wires up the commands and starts the first load. GetBuildingCategoriesList runs through
        /// Task.Run without being awaited, so the constructor returns before any data exists;
        /// exceptions inside it are caught and logged there.
        /// </summary>
        public MapsAndFacilityHomeViewModel(INavigationService navigationService,IMapsandFacilityServices mapsandFacilityServices)
            : base(navigationService)
        {
            _servicesListMapsandFacility = mapsandFacilityServices;
            FacilityListVisibility = false;
            PersonListVisibility = false;
            FloorWiseRoomListVisibility = false;
            OpenRoomListVisibility = false;
            MeetingRoomListVisibility = false;
            NoMeetingRoomListVisibility = false;
            FloorWiseRoomDetailsPOIList = new ObservableCollection<FloorWiseRoomDetails>();
            Location = 1;
            // The command wraps an async lambda, so Execute returns at the first await and does
            // not wait for the category load to finish.
            CategorySelected = new Command<Locin>(async (x) =>
            {
                await CategorySelectedAction(x);
            });

            OnEditFormCommand = new DelegateCommand(OnEditFormAction).ObservesCanExecute(() => CanNavigate);
            // Receives the web view as its parameter. The handler stores it so that the fillColor
            // scripts have a view to run in.
            WebViewNavigated = new Command(WebViewNavigatedAction);
            Title = AppResources.MeetingRooms;
            Task.Run(() =>
            {
                return GetBuildingCategoriesList();
            });


        }

        void WebViewNavigatedAction(object webView)
        {
             // An argument that is not a WebView stores null through the as cast.
             MapsAndFacilityAppData.webView = webView as WebView;
        }

        /// <summary>
        /// Opens the filter popup with GetFilterData set to FloormMap when the floor-map category
        /// is active and NotFloormMap otherwise. OnNavigatedTo reloads only when the returning
        /// parameters contain SaveFilter.
        /// </summary>
        void OnEditFormAction()
        {
            CanNavigate = false;
            var navParams = new NavigationParameters();

            if (Location == (int)jalvoVan.MapsAndFacility.RoomsCategories.FloormMap)
            {
                navParams.Add("GetFilterData", "FloormMap");
            }
            else
            {
                navParams.Add("GetFilterData", "NotFloormMap");
            }
            // NavigateAsync is not awaited, so this returns before navigation completes.
            // CanNavigate stays false until OnNavigatedTo runs.
            NavigationService.NavigateAsync(NavigationData.FilterPopupPage, navParams);

        }

        /// <summary>
        /// Loads the category items once, highlights the first and chains into
        /// GetMeetingRoomFilterDetails to seed the filter and load rooms. Any exception is logged
        /// through AnalyticsSingleton and clears IsBusy.
        /// </summary>
        public async Task GetBuildingCategoriesList()
        {
            try
            {
                IsBusy = true;
                // The service is called only when there is Internet access; otherwise the shared
                // no-connectivity alert is shown and nothing loads.
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    var result = await _servicesListMapsandFacility.GetBuildingCategoriesListAsync();
                    if (result != null)
                    {
                        // UI-bound state is set on the main thread because this method starts on a
                        // Task.Run thread. The async lambda becomes a plain Action, so the IsBusy
                        // = false below runs once the work is queued, before
                        // GetMeetingRoomFilterDetails finishes; that method manages IsBusy itself.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (result.BuildingList != null)
                            {
                                LocationOptionCollecton = new ObservableCollection<Locin>(result.BuildingList);
                                if ((LocationOptionCollecton != null) && (LocationOptionCollecton.Count > 0))
                                {
                                    // The first building is highlighted by setting both colour
                                    // properties to White. It is recorded as the previous
                                    // selection so that the first tap can un-highlight it.
                                    var SelectedItem = LocationOptionCollecton[0];
                                    SelectedItem.SelectedColorr = "White";
                                    SelectedItem.SelectedTabColor = "White";
                                    PreviousSlectedLocin = SelectedItem;
                                    await GetMeetingRoomFilterDetails();
                                }
                                // Published after the selection is set up, so other code reading
                                // LocationCollection sees the same instance bound here.
                                MapsAndFacilityAppData.Instance.LocationCollection = LocationOptionCollecton;
                            }
                        });
                    }
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
             IsBusy = false;
            }
            catch (Exception e)
            {
                IsBusy = false;
             AnalyticsSingleton.GetInstance.Analyze(e);
            }
        }

        /// <summary>
        /// Seeds the default filter from the first FilterData entry and then loads rooms. Values go
        /// into static MapsAndFacilityAppData so the popup, OnNavigatedTo and the other loaders
        /// read the same floor, building, type and capacity. Floor and floor id are written to both
        /// the general fields and the FloorMap fields, so the map starts on the same floor as the
        /// lists.
        /// </summary>
        public async Task GetMeetingRoomFilterDetails()
        {
            try
            {
                IsBusy = true;
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    var result = await _servicesListMapsandFacility.GetMeetingRoomFilterDetailsAPI();
                    if ((result != null) && (result.Response != null))
                    {
                        var roomfilterlist = result.Response.FilterData;
                        if ((roomfilterlist != null) && (roomfilterlist.Count > 0))
                        {
                            var roomfilterdata = roomfilterlist[0];
                            // A capacity equal to AppResources.AllUpper is stored as -111, the
                            // value OnNavigatedTo turns back into AllUpper. Any other text goes
                            // through int.Parse, which throws on non-numeric input; the catch then
                            // logs it and the room load below is skipped.
                            if (roomfilterdata.Capacity == AppResources.AllUpper)
                            {
                                MapsAndFacilityAppData.Capacity = -111;
                            }
                            else
                            {
                                MapsAndFacilityAppData.Capacity = int.Parse(roomfilterdata.Capacity);
                            }

                            var floorid = roomfilterdata.FloorId;
                            MapsAndFacilityAppData.FloorId = floorid;
                            MapsAndFacilityAppData.FloorMapFloorId = floorid;
                            CoreAppData.CampusId = roomfilterdata.CampusId;
                            // CampusId is also saved in Preferences under the key CampusId, so it
                            // outlives this session.
                            Preferences.Set("CampusId", CoreAppData.CampusId);
                            Capacity = roomfilterdata.Capacity;
                            MapsAndFacilityAppData.MeetingsBuildingName = BuildingName = roomfilterdata.BuildingName;
                            FloorName = roomfilterdata.Floorno.ToString();
                            var floor = roomfilterdata.Floorno;
                            MapsAndFacilityAppData.Floor = floor;
                            MapsAndFacilityAppData.FloorMapFloor = floor;
                            MapsAndFacilityAppData.MeetingsBuildingId = roomfilterdata.BuildingId;
                            var RType = roomfilterdata.RoomType;
                            MapsAndFacilityAppData.Type = RType;
                            RoomType = RType;
                            MapsAndFacilityAppData.FloorImage = roomfilterdata.FloorMapImageURL;
                            // FloorImage is assigned only for a non-empty URL, after escaping with
                            // Uri.EscapeUriString. The raw URL is kept in
                            // MapsAndFacilityAppData.FloorImage for the floor-map category.
                            if (roomfilterdata.FloorMapImageURL != string.Empty)
                            {
                                FloorImage = Uri.EscapeUriString(roomfilterdata.FloorMapImageURL);
                            }
                            // Loads rooms for the current Location, which is 1 on first start.
                            await GetFloorWiseMeetingRooms();
                        }
                    }
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
                IsBusy = false;
            }
            catch (Exception e)
            {
                IsBusy = false;
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
            finally
            {
                // The finally block restores the home-summary flag and clears IsBusy on every
                // path, including no connectivity, empty results and exceptions.
                IsHomeScreenData = true;
                IsBusy = false;
            }
        }




        /// <summary>
        /// Handles a tap on a category item. It shows placeholders, clears the display flags, moves
        /// the highlight from the previous item to obj, sets Location from obj.CategoryId and runs
        /// the matching loader. An id matching no branch leaves every list hidden but still becomes
        /// the previous selection. A null obj throws at the first member access, and the catch logs
        /// it.
        /// </summary>
        public async Task CategorySelectedAction(Locin obj)
        {
            try
            {
                // -111 is the All value for the floor, so it is shown as AppResources.AllUpper
                // instead of the number.
                if (MapsAndFacilityAppData.Floor == -111)
                {
                    FloorName = AppResources.AllUpper;
                }
                else
                {
                    FloorName = MapsAndFacilityAppData.Floor.ToString();
                }
                LoadPlaceHolderData();
                NoMeetingRoomListVisibility = false;
                NoPeopleVisible = false;
                IsFloorImage = false;
                FacilityListVisibility = false;
                PersonListVisibility = false;
                FloorWiseRoomListVisibility = false;
                MeetingRoomListVisibility = false;
                IsHomeScreenData = false;
                IsTypenCapacity = true;
                IsRoomAvailble = false;
                // Stores the chosen category name in shared CoreAppData.
                CoreAppData.Category = obj.CategoryName;
                Location = obj.CategoryId;
                if (PreviousSlectedLocin != null)
                {
                    PreviousSlectedLocin.SelectedColorr = "Transparent";
                    PreviousSlectedLocin.SelectedTabColor = "#80FFFFFF";
                }
                // Only an item with the unselected colour #80FFFFFF is switched to White. Tapping
                // the item that is already selected still works: when obj is the same object as
                // PreviousSlectedLocin, the lines above have just reset it to #80FFFFFF, so this
                // test passes and it is highlighted again.
                if (obj.SelectedTabColor == "#80FFFFFF")
                {
                    obj.SelectedColorr = "White";
                    obj.SelectedTabColor = "White";
                }

                // The map needs a concrete floor because GetFloorWiseMeetingRooms calls
                // int.Parse(FloorName) to pick the HTML file, so an All selection is swapped for
                // FloorMapFloor. The HTML is loaded inside GetFloorWiseMeetingRooms before
                // restroom status is fetched, and both then colour the map through JavaScript.
                if (obj.CategoryId == (int)jalvoVan.MapsAndFacility.RoomsCategories.FloormMap)
                {
                    if (FloorName.Equals(AppResources.AllUpper))
                    {
                        FloorName = MapsAndFacilityAppData.FloorMapFloor.ToString();
                    }
                    if (MapsAndFacilityAppData.FloorImage != string.Empty)
                    {
                        FloorImage = Uri.EscapeUriString(MapsAndFacilityAppData.FloorImage);
                    }
                    IsFloorImage = true;
                    IsTypenCapacity = false;
                    await GetFloorWiseMeetingRooms();
                    await GetRestRoomStatusMethod();
                }
                else if (obj.CategoryId == (int)jalvoVan.MapsAndFacility.RoomsCategories.Facility)
                {
                    FacilityListVisibility = true;
                    await GetFloorWiseFacility();
                }
                else if (obj.CategoryId == (int)jalvoVan.MapsAndFacility.RoomsCategories.Persons)
                {
                    IsTypenCapacity = false;
                    PersonListVisibility = true;
                    await GetPersonListByFloor();
                }
                else if (obj.CategoryId == (int)jalvoVan.MapsAndFacility.RoomsCategories.MeetingRooms)
                {
                    MeetingRoomListVisibility = true;
                    await GetFloorWiseMeetingRooms();
                }
                else if (obj.CategoryId == (int)jalvoVan.MapsAndFacility.RoomsCategories.Home)
                {
                    IsHomeScreenData = true;
                    await GetFloorWiseMeetingRooms();
                }
                else if (obj.CategoryId == (int)jalvoVan.MapsAndFacility.RoomsCategories.FloorRooms)
                {
                    FloorWiseRoomListVisibility = true;
                    await GetFloorWiseMeetingRooms();
                }
                
                // This is set after the loader returns, so an exception earlier in this method
                // leaves the older item as the one reset on the next tap.
                PreviousSlectedLocin = obj;
            }
            catch (Exception e)
            {
                IsBusy = false;
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
        }

        /// <summary>
        /// Fetches restroom status rows and paints each one on the floor map through fillColor. It
        /// has a visible effect only when the floor-map HTML is loaded and WebViewNavigatedAction
        /// has already stored the web view.
        /// </summary>
        async Task GetRestRoomStatusMethod()
        {
            try
            {
                IsBusy = true;
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    var result = await _servicesListMapsandFacility.GetRestroomstatusAPI();
                    if (result != null)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            if (result.BuzzTechList != null)
                            {
                                var buzztechlist = new List<BuzzTechDetails>(result.BuzzTechList).ToList();
                                for (int i = 0; i < buzztechlist.Count; i++)
                                {
                                    UpdateRestRoomSTatusOnFloorMap(buzztechlist[i]);
                                }
                            }
     
                        });
                    }
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
            }
            catch (Exception e)
            {
                IsBusy = false;
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Loads facilities for MapsAndFacilityAppData.Floor, passed as text with an empty second
        /// argument, so an All floor is sent as "-111". Results are shown ordered by FloorId.
        /// </summary>
        public async Task GetFloorWiseFacility()
        {
            try
            {
                IsBusy = true;
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    var result = await _servicesListMapsandFacility.GetFloorWiseFacilityListasync(MapsAndFacilityAppData.Floor.ToString(), "");
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (result.FacilityList != null)
                        {
                            // OrderBy is a stable sort, so facilities with the same FloorId keep
                            // the order the response gave them.
                            var copylist2 = new List<FacilityDetails>(result.FacilityList).OrderBy(f => f.FloorId).ToList();

                            FloorwiseFacilityList = new ObservableCollection<FacilityDetails>(copylist2);
                        }
                    });
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
                IsBusy = false;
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
        /// Loads people for MapsAndFacilityAppData.Floor the same way GetFloorWiseFacility loads
        /// facilities. Rows are ordered by PersonName, and NoPeopleVisible is raised when the
        /// response holds an empty list. A null PersonList leaves both the previous list and
        /// NoPeopleVisible unchanged.
        /// </summary>
        public async Task GetPersonListByFloor()
        {
            try
            {
                IsBusy = true;
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    var result = await _servicesListMapsandFacility.GetPersonByFloorListasync(MapsAndFacilityAppData.Floor.ToString(),"");
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (result.PersonList != null)
                        {
                            var copylist2 = new List<PersonDetails>(result.PersonList).OrderBy(f => f.PersonName).ToList();

                            PersonByFloorList = new ObservableCollection<PersonDetails>(copylist2);

							if (PersonByFloorList == null || PersonByFloorList.Count == 0)
							{
								NoPeopleVisible = true;
							}
							else
							{
								NoPeopleVisible = false;
							}
						}
                    });
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
                IsBusy = false;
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
        /// Builds an embedded-resource name from the building and floor and reads the whole HTML
        /// into a new HtmlWebViewSource. For building IDC9 and floor 3 the name is
        /// jalvoVan.MapsAndFacility.HTML.idc9floor3.html. IR4 always uses floor 0, and any other
        /// building uses the ptk1floor prefix. If no resource has that name,
        /// GetManifestResourceStream returns null and the StreamReader constructor throws to the
        /// caller.
        /// </summary>
        HtmlWebViewSource LoadHTMLFileFromResource(int indexVal)
        {
            var assembly = typeof(MapsAndFacilityHomePage).GetTypeInfo().Assembly;
            var htmlSource = new HtmlWebViewSource();
            string htmlfilename;
            if (MapsAndFacilityAppData.MeetingsBuildingName == "IR4")
            {
                htmlfilename = "jalvoVan.MapsAndFacility.HTML.ir4floor" + 0 + ".html";
            }
            else
            {
                htmlfilename = "jalvoVan.MapsAndFacility.HTML.ptk1floor" + indexVal + ".html";
                if (MapsAndFacilityAppData.MeetingsBuildingName == "IDC9")
                {
                    htmlfilename = "jalvoVan.MapsAndFacility.HTML.idc9floor" + indexVal + ".html";
                }
            }
            stream = assembly.GetManifestResourceStream(htmlfilename);
            using (var reader = new StreamReader(stream))
            {
                htmlSource.Html = reader.ReadToEnd();
            }

            return htmlSource;
        }


        /// <summary>
        /// Runs the page's fillColor script with the row's status icon value and room id, both
        /// inserted unquoted. For status 2 and room 42 the script is fillColor(2, 42).
        /// </summary>
        void UpdateSlotColor(ObservableCollection<FloorWiseRoomDetails> arg, int i)
        {
            MapsAndFacilityAppData.webView.Eval(String.Format("fillColor({0}, {1})", arg[i].RoomAvailabilityStatusIcon, arg[i].RoomId.ToString()));
        }

        /// <summary>
        /// Same script call for restroom rows, using StatusId and ToiletFWIRoomId in place of the
        /// status icon and room id.
        /// </summary>
        void UpdateRestRoomSTatusOnFloorMap(BuzzTechDetails data)
        {
            MapsAndFacilityAppData.webView.Eval(String.Format("fillColor({0}, {1})", data.StatusId, data.ToiletFWIRoomId));
        }

        /// <summary>
        /// Fetches the room list once and shapes it by Location. The floor map gets its room slots
        /// painted. Home and FloorRooms get a grouped list with consecutive repeats removed.
        /// MeetingRooms keeps type-1 rooms that are in use now or start within 30 minutes. The
        /// results are queued to the main thread, so they may be applied after this method returns.
        /// </summary>
        public async Task GetFloorWiseMeetingRooms()
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    if (Location == (int)jalvoVan.MapsAndFacility.RoomsCategories.FloormMap)
                    {
                        // The HTML is loaded first so UpdateSlotColor has a page to paint.
                        // int.Parse(FloorName) throws on AllUpper, which is why both floor-map
                        // callers swap All for FloorMapFloor before calling here.
                        HtmlWebviewSource = LoadHTMLFileFromResource(int.Parse(FloorName));
                    }
                    var result = await _servicesListMapsandFacility.GetFloorWiseMeetingRoomsListasync();

                    if (result != null)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // The list is always replaced, which also removes the placeholder
                            // rows; on the floor-map path nothing is added back.
                            FloorWiseRoomDetailsPOIList = new ObservableCollection<FloorWiseRoomDetails>();
                            if (result.FloorWiseRoomList != null && result.FloorWiseRoomList.Count > 0)
                            {

                                if (Location == (int)jalvoVan.MapsAndFacility.RoomsCategories.FloormMap)
                                {
                                    // Each room is painted on the map by its status icon value,
                                    // and no list is built on this path.
                                    var copylist2 = new ObservableCollection<FloorWiseRoomDetails>(new List<FloorWiseRoomDetails>(result.FloorWiseRoomList).ToList());
                                    for (int i = 0; i < copylist2.Count; i++)
                                    {
                                        UpdateSlotColor(copylist2, i);
                                    }

                                }
                                else
                                {
                                    if (Location == (int)jalvoVan.MapsAndFacility.RoomsCategories.FloorRooms || Location == (int)jalvoVan.MapsAndFacility.RoomsCategories.Home)
                                    {
                                        var book = new ObservableCollection<FloorWiseRoomDetails>();
                                        var copylist2 = new List<FloorWiseRoomDetails>(result.FloorWiseRoomList).ToList();
                                        var mor = new ObservableCollection<FloorWiseRoomDetails>();
                                        var only = new ObservableCollection<FloorWiseRoomDetails>();
                                        var booked = new ObservableCollection<FloorWiseRoomDetails>();
                                        var phone = new ObservableCollection<FloorWiseRoomDetails>();

                                        // Each lastRoom_ variable holds the last name added to its
                                        // group, so only consecutive repeats are dropped. Rows A,
                                        // A, B give A, B, while A, B, A keep all three.
                                        String lastRoom_mor = null;
                                        String lastRoom_only = null;
                                        String lastRoom_phone = null;

                                        foreach (var current in copylist2)
                                        {

                                            // start and end default to "-". A null
                                            // RoomAvailabilityTime or RoomAvailabilityStatusName
                                            // is first written back to the source row as "-". end
                                            // takes the status name unless that name is the empty
                                            // string, so both "" and null show as "-".
                                            string start = "-";
                                            string end = "-";
                                            if (current.RoomAvailabilityTime == null)
                                            {
                                                current.RoomAvailabilityTime = start;
                                            }
                                            if (current.RoomAvailabilityStatusName == null)
                                            {
                                                current.RoomAvailabilityStatusName = end;
                                            }
                                            if (!current.RoomAvailabilityTime.Equals("-"))
                                            {
                                                start = current.RoomAvailabilityTime;
                                            }
                                            if (!current.RoomAvailabilityStatusName.Equals(""))
                                            {
                                                end = current.RoomAvailabilityStatusName;
                                            }
                                            // Start and end times go through DateConverter with
                                            // AppResources.TimeLabel as the converter parameter,
                                            // and are joined as "start - end" for
                                            // StatusStartEndTime.
                                            DateConverter date = new DateConverter();
                                            var startTime = date.Convert(current.RoomStatusStartTime, null, AppResources.TimeLabel, null).ToString();
                                            var endTime = date.Convert(current.RoomStatusEndTime, null, AppResources.TimeLabel, null).ToString();
                                            var time = startTime + " - " + endTime;

                                            // Rows are routed by the pair
                                            // (RoomAvailabilityStatusIcon, RoomTypeId): (1,1) goes
                                            // to mor, (2,1) to only, (1,2) to phone, and type 3
                                            // with icon 1 or 5 to booked. Any other pair is left
                                            // out. Each group sets its own Statuscolour,
                                            // StatusIcon and IsAvailability.
                                            if (current.RoomAvailabilityStatusIcon == 1 && current.RoomTypeId == 1)
                                            {
                                                if (lastRoom_mor == null || lastRoom_mor != current.RoomName)
                                                {
                                                    mor.Add(new FloorWiseRoomDetails()
                                                    {
                                                        RoomName = current.RoomName,
                                                        RoomAvailabilityStatusName = end,
                                                        RoomId = current.RoomId,
                                                        RoomType = current.RoomType,
                                                        RoomAvailabilityTime = start,
                                                        RoomStatusStartTime = startTime,
                                                        RoomStatusEndTime = endTime,
                                                        RoomPersonName = current.RoomPersonName,
                                                        RoomAvailabilityTimeInMinutes=current.RoomAvailabilityTimeInMinutes,
                                                        Statuscolour = "#9ACD32",
                                                        StatusIcon = "icon_status_available2_26x26.png",
                                                        StatusStartEndTime = time,
                                                        RoomAvailabilityStatusIcon = current.RoomAvailabilityStatusIcon,
                                                        CapacityString = current.Capacity.ToString(),
                                                        BuildingAndFloorName = current.BuildingAndFloorName,
                                                        IsAvailability = true
                                                    });
                                                    lastRoom_mor = current.RoomName;

                                                }
                                            }

                                            else if (current.RoomAvailabilityStatusIcon == 2 && current.RoomTypeId == 1)
                                            {
                                                if (lastRoom_only == null || lastRoom_only != current.RoomName)
                                                {
                                                    only.Add(new FloorWiseRoomDetails()
                                                    {
                                                        Statuscolour = "#FFD700",
                                                        RoomName = current.RoomName,
                                                        RoomAvailabilityStatusName = end,
                                                        RoomType = current.RoomType,
                                                        RoomId = current.RoomId,
                                                        RoomAvailabilityTime = start,
                                                        RoomAvailabilityTimeInMinutes = current.RoomAvailabilityTimeInMinutes,
                                                        RoomStatusStartTime = startTime,
                                                        RoomStatusEndTime = endTime,
                                                        RoomPersonName=current.RoomPersonName,
                                                        StatusIcon = "icon_status_booked2_26x26.png",
                                                        StatusStartEndTime = time,
                                                        RoomAvailabilityStatusIcon = current.RoomAvailabilityStatusIcon,
                                                        CapacityString = current.Capacity.ToString(),
                                                        BuildingAndFloorName = current.BuildingAndFloorName,
                                                        IsAvailability = true
                                                    });
                                                    lastRoom_only = current.RoomName;
                                                }

                                            }

                                            else if (current.RoomAvailabilityStatusIcon == 1 && current.RoomTypeId == 2)
                                            {
                                                if (lastRoom_phone == null || lastRoom_phone != current.RoomName)
                                                {
                                                    phone.Add(new FloorWiseRoomDetails()
                                                    {
                                                        Statuscolour = "#9ACD32",
                                                        RoomName = current.RoomName,
                                                        RoomAvailabilityStatusName = end,
                                                        RoomId = current.RoomId,
                                                        RoomType = current.RoomType,
                                                        RoomAvailabilityTime = start,
                                                        RoomAvailabilityTimeInMinutes = current.RoomAvailabilityTimeInMinutes,
                                                        RoomStatusStartTime = startTime,
                                                        RoomStatusEndTime = endTime,
                                                        RoomPersonName=current.RoomPersonName,
                                                        StatusIcon = "icon_status_available2_26x26.png",
                                                        StatusStartEndTime = time,
                                                        RoomAvailabilityStatusIcon = current.RoomAvailabilityStatusIcon,
                                                        CapacityString = current.Capacity.ToString(),
                                                        BuildingAndFloorName = current.BuildingAndFloorName,
                                                        IsAvailability = false
                                                    });
                                                    lastRoom_phone = current.RoomName;
                                                }

                                            }

                                            else if (current.RoomTypeId == 3)
                                            {
                                                // A type-3 row takes its icon from its status value,
                                                // 1 or 5; rows with any other status get no entry.
                                                string msimg = String.Empty;
                                                if (current.RoomAvailabilityStatusIcon == 1)
                                                {
                                                    msimg = "icon_status_available2_26x26.png";
                                                }
                                                else if (current.RoomAvailabilityStatusIcon == 5)
                                                {
                                                    msimg = "PhoneboothUser.png";
                                                }

                                                if (current.RoomAvailabilityStatusIcon == 1 || current.RoomAvailabilityStatusIcon == 5)
                                                {
                                                    booked.Add(new FloorWiseRoomDetails()
                                                    {
                                                        Statuscolour = "#FFFFFF",
                                                        RoomName = current.RoomName,
                                                        RoomAvailabilityStatusName = end,
                                                        RoomId = current.RoomId,
                                                        RoomType = current.RoomType,
                                                        RoomAvailabilityTime = start,
                                                        RoomStatusStartTime = startTime,
                                                        RoomStatusEndTime = endTime,
                                                        RoomPersonName = current.RoomPersonName,
                                                        StatusIcon = msimg,
                                                        StatusStartEndTime = time,
                                                        RoomAvailabilityStatusIcon = current.RoomAvailabilityStatusIcon,
                                                        CapacityString = current.Capacity.ToString(),
                                                        BuildingAndFloorName = current.BuildingAndFloorName,
                                                        IsAvailability = false
                                                    });
                                                }
                                                lastRoom_only = current.RoomName;
                                            }
                                        }
                                        // Final order: mor rows sorted by
                                        // RoomAvailabilityTimeInMinutes with the largest first,
                                        // then only, phone and booked in arrival order. Union also
                                        // skips any element that the default equality of
                                        // FloorWiseRoomDetails finds equal to one already yielded.
                                        var query = mor.OrderByDescending(p => p.RoomAvailabilityTimeInMinutes);
                                        var sortedList = query.Union(only).Union(phone).Union(booked);
                                        foreach (var finalList in new ObservableCollection<FloorWiseRoomDetails>(sortedList))
                                        {
                                            book.Add(finalList);
                                        }

                                        FloorWiseRoomDetailsPOIList = new ObservableCollection<FloorWiseRoomDetails>(book);
                                        // When CoreAppData.POIName is set, matching rows get the
                                        // highlight colours. PhoneBooth rows also take the
                                        // highlight as their Statuscolour, replacing their group
                                        // colour.
                                        if (CoreAppData.POIName != null)
                                        {
                                            foreach (var map in FloorWiseRoomDetailsPOIList)
                                            {
                                                if (map.RoomName == CoreAppData.POIName && map.RoomType == "PhoneBooth")
                                                {
                                                    map.SelectedOneTabColor = "#00aeef";
                                                    map.SelectedColor = "White";
                                                    map.Statuscolour = "#00aeef";
                                                }
                                                else if (map.RoomName == CoreAppData.POIName && map.RoomType != "PhoneBooth")
                                                {
                                                    map.SelectedOneTabColor = "#00aeef";
                                                    map.SelectedColor = "White";
                                                }
                                            }
                                        }
                                    }
                                }

                                // Only RoomTypeId 1 rows with both a start and an end time are
                                // kept. A row goes into meetingrooms when the current time of day
                                // falls between its start and end, or else into onlyrooms when it
                                // starts within the next 30 minutes. At 10:00, a 09:30–10:30 row
                                // goes to meetingrooms, a 10:15–11:00 row goes to onlyrooms and an
                                // 11:00 start is dropped.
                                if (Location == (int)jalvoVan.MapsAndFacility.RoomsCategories.MeetingRooms)
                                {
                                    var meetingandonlyrooms = new ObservableCollection<FloorWiseRoomDetails>();
                                    var copylist2 = new List<FloorWiseRoomDetails>(result.FloorWiseRoomList).ToList();
                                    var meetingrooms = new ObservableCollection<FloorWiseRoomDetails>();
                                    var onlyrooms = new ObservableCollection<FloorWiseRoomDetails>();

                                    foreach (var current in copylist2)
                                    {
                                    if (current.RoomTypeId == 1)
                                    {
                                   string start = "-";
                                   if (!string.IsNullOrEmpty(current.RoomStatusStartTime) && !string.IsNullOrEmpty(current.RoomStatusEndTime))
                                   {
                                       if (current.RoomAvailabilityTime == null)
                                       {
                                           current.RoomAvailabilityTime = start;
                                       }
                                       if (!current.RoomAvailabilityTime.Equals("-"))
                                       {
                                           start = current.RoomAvailabilityTime;
                                       }
                                       string end = "-";

                                       if (current.RoomAvailabilityStatusName == null)
                                       {
                                           current.RoomAvailabilityStatusName = end;
                                       }
                                       DateConverter date = new DateConverter();
                                       var startTime = date.Convert(current.RoomStatusStartTime, null, AppResources.TimeLabel, null).ToString();
                                       var endTime = date.Convert(current.RoomStatusEndTime, null, AppResources.TimeLabel, null).ToString();
                                       var time = startTime + " - " + endTime;
                                       if (!current.RoomAvailabilityStatusName.Equals(string.Empty))
                                       {
                                           end = current.RoomAvailabilityStatusName;
                                       }


                                                            // _upcomingtime is the current time plus 30 minutes,
                                                            // as HH:mm text. Matching it against the start's
                                                            // HH:mm counts a meeting as upcoming to the minute
                                                            // even when seconds differ: with current 10:00:20
                                                            // and start 10:30:59, the DateTime test fails but
                                                            // both strings read 10:30.
                                                            if (DateTime.TryParseExact(current.RoomStatusStartTime, DateFormats.FullDateString, CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.None, out DateTime meetingstarttime))
                                                            {
                                                                _meetingstarttime = meetingstarttime.ToString("HH:mm");
                                                            }

                                                            if (DateTime.TryParseExact(current.CurrentTime, DateFormats.FullDateString, CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.None, out DateTime currenttime))
                                       {
                                           var currdate = currenttime.AddMinutes(30);
                                           _upcomingtime = currdate.ToString("HH:mm");
                                       }
                                       DateTime.TryParseExact(current.RoomStatusEndTime, DateFormats.FullDateString, CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.None, out DateTime meetingendtime);
                                                            // The in-progress test compares only the time of
                                                            // day, while the upcoming test compares full
                                                            // DateTime values. A failed TryParseExact leaves its
                                                            // out value at DateTime.MinValue, whose time of day
                                                            // is midnight.
                                                            if (meetingstarttime.TimeOfDay <= currenttime.TimeOfDay && (meetingendtime.TimeOfDay >= currenttime.TimeOfDay))
                                       {
                                           meetingrooms.Add(new FloorWiseRoomDetails()
                                           {
                                               RoomName = current.RoomName,
                                                RoomPersonName = current.RoomPersonName,
                                               RoomAvailabilityStatusName = end,
                                               RoomId = current.RoomId,
                                               RoomAvailabilityTime = start,
                                               RoomAvailabilityStatusId = current.RoomAvailabilityStatusId,
                                               RoomFloorId = current.RoomFloorId,
                                               RoomStatusStartTime = startTime,
                                               RoomStatusEndTime = endTime,
                                               StatusStartEndTime = time,
                                               CapacityString = current.Capacity.ToString(),
                                               BuildingAndFloorName = current.BuildingAndFloorName
                                           });
                                       }
                                       else if ((_upcomingtime == _meetingstarttime || (meetingstarttime <= currenttime.AddMinutes(30) && meetingstarttime >= currenttime)))
                                       {
                                           onlyrooms.Add(new FloorWiseRoomDetails()
                                           {
                                               RoomName = current.RoomName,
                                               RoomAvailabilityStatusName = end,
                                               RoomId = current.RoomId,
                                               RoomPersonName = current.RoomPersonName,
                                               RoomAvailabilityTime = start,
                                               RoomAvailabilityStatusId = current.RoomAvailabilityStatusId,
                                               RoomFloorId = current.RoomFloorId,
                                               RoomStatusStartTime = startTime,
                                               RoomStatusEndTime = endTime,
                                               StatusStartEndTime = time,
                                               CapacityString = current.Capacity.ToString(),
                                               BuildingAndFloorName = current.BuildingAndFloorName
                                           });
                                       }
                                   }
                               }
                           }
                                    // In-progress rooms are listed before upcoming ones, and Union
                                    // skips equal elements as in the grouped list.
                                    foreach (var fj in new ObservableCollection<FloorWiseRoomDetails>(meetingrooms.Union(onlyrooms)))
                                    {
                                        meetingandonlyrooms.Add(fj);

                                    }

                                FloorWiseRoomDetailsPOIList = new ObservableCollection<FloorWiseRoomDetails>(meetingandonlyrooms);
                                // Meeting-room rows matching CoreAppData.POIName get the highlight
                                // colours, with no special case for PhoneBooth.
                                if (CoreAppData.POIName != null)
                                {
                                    foreach (var map in FloorWiseRoomDetailsPOIList)
                                    {
                                        if (map.RoomName == CoreAppData.POIName)
                                        {
                                            map.SelectedOneTabColor = "#00aeef";
                                            map.SelectedColor = "White";
                                        }
                                    }
                                 }
                                }
                            }

                            // For Home and FloorRooms, an empty result hides the home summary and
                            // the floor list and raises IsRoomAvailble. This also happens when the
                            // response list was null or empty, because the collection was reset to
                            // empty above.
                            if (Location == (int)jalvoVan.MapsAndFacility.RoomsCategories.Home || Location == (int)jalvoVan.MapsAndFacility.RoomsCategories.FloorRooms)
                            {
                                if (FloorWiseRoomDetailsPOIList.Count == 0)
                                {
                                    IsHomeScreenData = false;
                                    FloorWiseRoomListVisibility = false;
                                    IsRoomAvailble = true;
                                }
                                else
                                {
                                    IsRoomAvailble = false;
                                }
                            }

                            // MeetingRooms shows either the list or its empty-state flag, never
                            // both.
                            if (Location == (int)jalvoVan.MapsAndFacility.RoomsCategories.MeetingRooms)
                            {
                                if (FloorWiseRoomDetailsPOIList.Count == 0)
                                {
                                    NoMeetingRoomListVisibility = true;
                                    MeetingRoomListVisibility = false;
                                }
                                else
                                {
                                    MeetingRoomListVisibility = true;
                                    NoMeetingRoomListVisibility = false;
                                }
                            }
                        });

                    }
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
                IsBusy = false;
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Runs each time the page is shown. It always re-enables the filter command and shows
        /// placeholders, but reloads only when the parameters contain SaveFilter. It then copies
        /// the filter from MapsAndFacilityAppData into the displayed fields, turns -111 for
        /// capacity or floor back into AllUpper, and calls the loader for the current Location.
        /// Being async void, it is not awaited by the navigation framework.
        /// </summary>
        public override async void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            try
            {
                    CanNavigate = true;
                    LoadPlaceHolderData();
                if (parameters.ContainsKey("SaveFilter"))
                    {
                    if (MapsAndFacilityAppData.Capacity == -111)
                    {
                        Capacity = AppResources.AllUpper;
                    }
                    else
                    {
                        Capacity = MapsAndFacilityAppData.Capacity.ToString();
                    }
                    if (MapsAndFacilityAppData.Floor == -111)
                    {
                        FloorName = AppResources.AllUpper;
                    }
                    else
                    {
                        FloorName = MapsAndFacilityAppData.Floor.ToString();
                    }
                    RoomType = MapsAndFacilityAppData.Type;
                    FloorImage = Uri.EscapeUriString(MapsAndFacilityAppData.FloorImage);
                    BuildingName = MapsAndFacilityAppData.MeetingsBuildingName;
                    // IsTypenCapacity is turned back on here, then turned off again below for the
                    // floor-map category.
                    IsTypenCapacity = true;

                        if (Location == (int)jalvoVan.MapsAndFacility.RoomsCategories.FloormMap)
                        {
                            if (FloorName.Equals(AppResources.AllUpper))
                            {
                                FloorName = MapsAndFacilityAppData.FloorMapFloor.ToString();
                            }
                            IsFloorImage = true;
                            IsTypenCapacity = false;
                            await GetFloorWiseMeetingRooms();

                            // Restroom status is fetched on a thread-pool thread after the map
                            // HTML has been set; GetRestRoomStatusMethod queues its script calls
                            // to the main thread itself.
                            await Task.Run(async () =>
                            {
                            await GetRestRoomStatusMethod();
                            return;
                                });
                        }

                        else if (Location == (int)jalvoVan.MapsAndFacility.RoomsCategories.Facility)
                        {
                            FacilityListVisibility = true;
                            await GetFloorWiseFacility();
                        }
                        else if (Location == (int)jalvoVan.MapsAndFacility.RoomsCategories.Persons)
                        {
                            PersonListVisibility = true;
                            await GetPersonListByFloor();
                        }
                        else if (Location == (int)jalvoVan.MapsAndFacility.RoomsCategories.MeetingRooms)
                        {
                            MeetingRoomListVisibility = true;
                            await GetFloorWiseMeetingRooms();
                        }
                        else if (Location == (int)jalvoVan.MapsAndFacility.RoomsCategories.FloorRooms)
                        {
                            FloorWiseRoomListVisibility = true;
                            await GetFloorWiseMeetingRooms();
                        }
                        else if (Location == (int)jalvoVan.MapsAndFacility.RoomsCategories.Home)
                        {
                            IsHomeScreenData = true;
                            await GetFloorWiseMeetingRooms();
                        }
                }                
            }
            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
        }

        /// <summary>
        /// Replaces FloorWiseRoomDetailsPOIList with 8 shimmer rows (ShowShimmer true, a
        /// placeholder image and filler text) so the list has its shape while loading. The next
        /// GetFloorWiseMeetingRooms run replaces them. Facility and Persons do not call that
        /// method, so these rows stay in the collection on those categories.
        /// </summary>
        void LoadPlaceHolderData()
        {
            var _Roomname = "xxxxxxxxxxxxx";
            var _Status = "xxxxxxxxxxxxx";

            FloorWiseRoomDetailsPOIList = new ObservableCollection<FloorWiseRoomDetails>();
            for (int i = 0; i < 8; i++)
            {
                var newitem = new FloorWiseRoomDetails()
                {
                    RoomName = _Roomname,
                    RoomPersonName = _Status,
                    RoomAvailabilityStatusName = _Status,
                    RoomId = 0,
                    RoomAvailabilityTime = _Status,
                    RoomAvailabilityStatusId = 0,
                    RoomFloorId = 0,
                    RoomStatusStartTime = _Status,
                    RoomStatusEndTime = _Status,
                    StatusStartEndTime = _Status,
                    BuildingAndFloorName = _Status,
                    CapacityString = _Status,
                    ShowShimmer = true,
                    StatusIcon = "image_placeholder.png"
                };
                FloorWiseRoomDetailsPOIList.Add(newitem);
            }
        }
    }
}
