/*
 * Backs a filter screen where the user picks a building, floor, room type and capacity, starting
 * from the shared values in MapsAndFacilityAppData and writing them back at the end. OnNavigatedTo
 * turns the stored ids into display labels. Each dropdown command fetches options from
 * IMapsandFacilityServices when online, marks the option matching the current label, and opens a
 * FilterListPopupPage whose callback updates the labels and ids. The four label properties and the
 * private ids are shared by the dropdowns and callbacks, and later dropdowns query with the
 * building and floor chosen earlier. FilterDoneAction copies that state back and navigates back,
 * and throughout, -111 marks an All choice.
 */
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Models;
using jalvoVan.Core.Resources;
using jalvoVan.Core.ViewModels;
using jalvoVan.MapsAndFacility.Models;
using jalvoVan.MapsAndFacility.Services;
using jalvoVan.MapsAndFacility.Views;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace jalvoVan.MapsAndFacility.ViewModels
{
    public class FilterViewModel : ViewModelBase
    {
        #region Data Members

        readonly IMapsandFacilityServices _servicesListMapsandFacility;
        /// <summary>
        /// Option lists handed to the popups. Each dropdown clears and refills its list before
        /// showing it, and the matching selection callback re-marks IsSelected on the same list, so
        /// the popup and the label agree.
        /// </summary>
        readonly List<CampusBuildingListDetails> CampusBuildingListData = new List<CampusBuildingListDetails>();
        readonly List<FloorDetails> Floors = new List<FloorDetails>();
        readonly List<RoomTypeBasedOnFloorListDetails> RoomTypeList = new List<RoomTypeBasedOnFloorListDetails>();
        readonly List<RoomCapacityBasedOnFloorListDetails> CapacityTypeList = new List<RoomCapacityBasedOnFloorListDetails>();




        private string _buildingLabel;
        private string _floorLabel;
        private string _typeLabel;
        private string _capacityLabel;
        /// <summary>
        /// buildingID, floorImage and capacityID take their starting values from
        /// MapsAndFacilityAppData when the view model is built, and OnNavigatedTo does not refresh
        /// them. floorId and floorNo start at 0 and are set in OnNavigatedTo.
        /// </summary>
        int buildingID = MapsAndFacilityAppData.MeetingsBuildingId;
        private int floorId = 0;
        private int floorNo = 0;
        string floorImage = MapsAndFacilityAppData.FloorImage;
        int capacityID = MapsAndFacilityAppData.Capacity;
        /// <summary>
        /// Holds the GetFilterData parameter from OnNavigatedTo. The floor dropdown reads it and
        /// leaves out the All entry when it equals "FloormMap".
        /// </summary>
        string TabTitle;

        #endregion

        #region Binding

        /// <summary>
        /// Shown building name. It is also the key that building options are matched against,
        /// lower-cased on both sides.
        /// </summary>
        public string BuildingLabel
        {
            set
            {
                _buildingLabel = value;
                RaisePropertyChanged(nameof(BuildingLabel));
            }
            get
            {
                return _buildingLabel;
            }
        }

        /// <summary>
        /// Floor number as text, or the All resource when every floor is allowed. It is compared
        /// against option names to mark the current floor.
        /// </summary>
        public string FloorLabel
        {
            set
            {
                _floorLabel = value;
                RaisePropertyChanged(nameof(FloorLabel));
            }
            get
            {
                return _floorLabel;
            }
        }
        /// <summary>
        /// Room type text. Unlike the other filters it has no id and is passed on as this string,
        /// both to the capacity query and to MapsAndFacilityAppData.Type.
        /// </summary>
        public string TypeLabel
        {
            set
            {
                _typeLabel = value;
                RaisePropertyChanged(nameof(TypeLabel));
            }
            get
            {
                return _typeLabel;
            }
        }

        public string CapacityLabel
        {
            set
            {
                _capacityLabel = value;
                RaisePropertyChanged(nameof(CapacityLabel));
            }
            get
            {
                return _capacityLabel;
            }
        }

        #endregion

        #region Command

        public ICommand FilterDoneCommand { get; set; }
        public ICommand BuildingDropdownCommand { get; set; }
        public ICommand FloorDropdownCommand { get; set; }
        public ICommand TypeDropdownCommand { get; set; }
        public ICommand CapacityDropdownCommand { get; set; }

        #endregion

        #region Constructor

        public FilterViewModel(INavigationService navigationService, IMapsandFacilityServices mapsandFacilityServices) : base(navigationService)
        {
            _servicesListMapsandFacility = mapsandFacilityServices;

            // Each command wraps an async method in a lambda, so the Command runs it without
            // awaiting the result. Exceptions are handled inside the methods themselves.
            FilterDoneCommand = new Command(async () => await FilterDoneAction());
            BuildingDropdownCommand = new Command(async () => await BuildingDropDownAction());
            FloorDropdownCommand = new Command(async () => await FloorDropDownAction());
            TypeDropdownCommand = new Command(async () => await TypeDropdownAction());
            CapacityDropdownCommand = new Command(async () => await CapacityDropdownAction());
        }

        #endregion

        #region  BuildingList

        async Task BuildingDropDownAction()
        {
            // IsBusy is shared by all four dropdowns, so a tap while any list is being fetched or
            // pushed is ignored rather than starting a second request.
            if (IsBusy) return;

            try
            {
                IsBusy = true;
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    CampusBuildingListResponse campusbuildinglistresponse = await _servicesListMapsandFacility.GetCampusbuildingListAsync();

                    if (campusbuildinglistresponse != null)
                    {
                        // The cached list is cleared only once a response arrives. A null response
                        // leaves the previous options and shows nothing.
                        CampusBuildingListData.Clear();

                        if (campusbuildinglistresponse.Response.FilterData != null)
                        {
                            if (campusbuildinglistresponse.Response.FilterData.Count > 0)
                            {
                                foreach (var item in campusbuildinglistresponse.Response.FilterData)
                                {
                                    item.IsSelected = false;
                                    // Marks the building whose name matches the current label,
                                    // ignoring case, so the popup opens on the existing choice. A
                                    // null BuildingLabel throws here and ends in the catch below.
                                    if (item.BuildingName.ToLower() == BuildingLabel.ToLower())
                                    {
                                        item.IsSelected = true;
                                    }
                                    CampusBuildingListData.Add(item);
                                }

                                // Only the building slot of the popup is filled; the other three
                                // list arguments are null. The callback receives the proceed flag
                                // and the picked item.
                                FilterListPopupPage FilterListPopup = new FilterListPopupPage(AppResources.building, CampusBuildingListData, null, null, null, (proceed, obj) =>
                                {
                                    BuildingSelectedMethod(proceed, obj);
                                });

                                await PopupNavigation.Instance.PushAsync(FilterListPopup);
                            }
                            else
                            {
                                CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.NoBuildingsAvailable);
                            }
                        }
                    }
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
                // Reached after the popup push completes or after an alert. The catch also resets
                // IsBusy, so the guard is released on both paths.
                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Applies a picked building; when proceed is false nothing changes. If obj is not a
        /// CampusBuildingListDetails, data is null, and the resulting exception is logged.
        /// </summary>
        void BuildingSelectedMethod(bool proceed, object obj)
        {
            if (proceed)
            {
                try
                {
                    CampusBuildingListDetails data = (obj as CampusBuildingListDetails);
                    // A different building invalidates the floor and capacity ids, so they return
                    // to -111 and every dependent label returns to All. Picking the same building
                    // keeps the existing floor, type and capacity, and floorImage is left as it
                    // was in either case.
                    if (buildingID != data.BuildingId)
                    {
                        floorId = -111;
                        floorNo = -111;
                        capacityID = -111;
                        
                        FloorLabel = "All";
                        CapacityLabel = "All";
                        TypeLabel = "All";


                    }
                    BuildingLabel = data.BuildingName;
                    buildingID = data.BuildingId;


                    // Re-marks the cached building items so that only the new choice is selected.
                    if (CampusBuildingListData.Count > 0)
                    {
                        foreach (var item in CampusBuildingListData)
                        {
                            item.IsSelected = false;

                            if (item.BuildingName.ToLower() == BuildingLabel.ToLower())
                            {
                                item.IsSelected = true;
                            }

                        }
                    }
                }
                catch (Exception ex)
                {
                    AnalyticsSingleton.GetInstance.Analyze(ex);

                }
            }
        }
        #endregion

        #region  FloorList
        /// <summary>
        /// Applies a picked floor. Floor option names are the floor numbers written by
        /// FloorDropDownAction. Picking the option built from FloorId 3 sets FloorLabel to "3",
        /// floorNo to 3 and floorId to that option's BuildingFloorId.
        /// </summary>
        void FloorSelectedMethod(bool proceed, object obj)
        {
            if (proceed)
            {
                try
                {
                    var item = obj as FloorDetails;
                    FloorLabel = item.BuildingName;
                    floorNo = item.FloorId;
                    // The All entry has no real ids, so both floor ids become -111 and the image
                    // is cleared. The floorNo taken from its FloorId just above is overwritten
                    // here.
                    if (FloorLabel.ToLower() == AppResources.AllLower)
                    {
                        floorId = -111;
                        floorNo = -111;
                        floorImage = string.Empty;
                    }
                    else
                    {
                        floorId = item.BuildingFloorId;
                        floorImage = item.FloorMapImageURL;
                    }

                    foreach (var Item in Floors)
                    {
                        Item.IsSelected = false;
                        if (Item.BuildingName.ToLower() == FloorLabel.ToLower())
                        {
                            Item.IsSelected = true;
                        }
                    }


                }
                catch (Exception ex)
                {
                    AnalyticsSingleton.GetInstance.Analyze(ex);

                }
            }
        }
        public async Task FloorDropDownAction()
        {

            try
            {
                if (IsBusy) return;
                IsBusy = true;
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    // Floors are requested for the current buildingID, so a building chosen
                    // earlier on this screen decides the floor options. The second argument is
                    // passed empty.
                    var floordetailsresponse = await _servicesListMapsandFacility.GetFloorListasync(buildingID, String.Empty);

                    if (floordetailsresponse != null)
                    {
                        // If FloorList is null, reading Count throws and the catch logs it. An
                        // empty list shows the no-floors alert instead.
                        if (floordetailsresponse.FloorList.Count > 0)
                        {
                            Floors.Clear();
                            // Copies the floors and sorts them by FloorId in ascending order, so
                            // floors 2, 0, 1 are listed as 0, 1, 2.
                            List<FloorDetails> list = new List<FloorDetails>(floordetailsresponse.FloorList).OrderBy(f => f.FloorId).ToList();

                            // Every tab except the floor map gets a leading All entry, selected
                            // when the current label is All. The floor map tab only offers
                            // concrete floors.
                            if(!TabTitle.Equals("FloormMap"))
                            {
                                if (AppResources.AllLower == FloorLabel.ToLower())
                                {
                                    Floors.Add(new FloorDetails { BuildingName = AppResources.AllUpper, IsSelected = true });
                                }
                                else
                                {
                                    Floors.Add(new FloorDetails { BuildingName = AppResources.AllUpper, IsSelected = false });
                                }
                            }
                          

                            foreach (var item in list)
                            {
                                // Overwrites each floor's BuildingName with its floor number. That
                                // number is what the popup shows and what FloorSelectedMethod
                                // copies into FloorLabel. With FloorLabel "1", only the floor
                                // whose FloorId is 1 is selected.
                                item.BuildingName = item.FloorId.ToString();

                                item.IsSelected = false;

                                if (item.BuildingName.ToLower() == FloorLabel.ToLower())
                                {
                                    item.IsSelected = true;
                                }

                                Floors.Add(item);

                            }



                            FilterListPopupPage FilterListPopup = new FilterListPopupPage(AppResources.Floor, null, Floors, null, null, (proceed, obj) =>
                             {
                                 FloorSelectedMethod(proceed, obj);
                             });

                            await PopupNavigation.Instance.PushAsync(FilterListPopup);
                        }
                        else
                        {
                            CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.NoFloorsAvailable);
                        }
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
                IsBusy = false;
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        #endregion

        #region TypeList

        /// <summary>
        /// Applies a picked room type. Only TypeLabel changes and no id is kept; the loop keeps
        /// RoomTypeList in step with the new label.
        /// </summary>
        void TypeSelectedMethod(bool proceed, object obj)
        {
            if (proceed)
            {
                try
                {
                    var item = obj as RoomTypeBasedOnFloorListDetails;
                    TypeLabel = item.BuildingName;
                    foreach (var Item in RoomTypeList)
                    {
                        Item.IsSelected = false;
                        if (Item.BuildingName.ToLower() == TypeLabel.ToLower())
                        {
                            Item.IsSelected = true;
                        }
                    }


                }
                catch (Exception ex)
                {
                    AnalyticsSingleton.GetInstance.Analyze(ex);

                }
            }
        }

        public async Task TypeDropdownAction()
        {
            try
            {
                if (IsBusy) return;
                IsBusy = true;
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    // Types are requested for the current building and floorId; after an All floor
                    // choice, floorId is -111.
                    var roomtypeFloortype = await _servicesListMapsandFacility.GetRoomTypeBasedOnFloorAsync(buildingID, floorId);
                    if (roomtypeFloortype != null)
                    {
                        if (roomtypeFloortype.Response.FilterData.Count > 0)
                        {
                            RoomTypeList.Clear();
                            // A leading All entry is always added, selected when the current type
                            // label reads all in any case.
                            if ("all" == TypeLabel.ToLower())
                            {
                                RoomTypeList.Add(new RoomTypeBasedOnFloorListDetails { BuildingName = AppResources.AllUpper, IsSelected = true });
                            }
                            else
                            {
                                RoomTypeList.Add(new RoomTypeBasedOnFloorListDetails { BuildingName = AppResources.AllUpper, IsSelected = false });
                            }

                            // The service returns type names as plain values, so each is wrapped
                            // in a list item whose BuildingName holds the name.
                            foreach (var item in roomtypeFloortype.Response.FilterData)
                            {
                                RoomTypeBasedOnFloorListDetails test = new RoomTypeBasedOnFloorListDetails();
                                test.BuildingName = item;

                                test.IsSelected = false;

                                if (test.BuildingName.ToLower() == TypeLabel.ToLower())
                                {
                                    test.IsSelected = true;
                                }

                                RoomTypeList.Add(test);

                            }
                            FilterListPopupPage FilterListPopup = new FilterListPopupPage(AppResources.Type, null, null, RoomTypeList, null, (proceed, obj) =>
                            {
                                TypeSelectedMethod(proceed, obj);
                            });

                            await PopupNavigation.Instance.PushAsync(FilterListPopup);
                        }
                        else
                        {
                            CoreAppData.GetInstance.GenericAlert(string.Empty,AppResources.NoTypesAvailable);
                        }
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
                IsBusy = false;
                AnalyticsSingleton.GetInstance.Analyze(ex);

            }
        }
        #endregion


        #region CapacityList

        /// <summary>
        /// Applies a picked capacity. The All entry sets capacityID to -111, and any other label is
        /// parsed as an integer, so "12" gives 12. If the label is not a whole number, int.Parse
        /// throws and the catch logs it; CapacityLabel keeps the new text and capacityID keeps its
        /// old value.
        /// </summary>
        void CapacitySelectedMethod(bool proceed, object obj)
        {
            if (proceed)
            {
                try
                {
                    var item = obj as RoomCapacityBasedOnFloorListDetails;
                    CapacityLabel = item.BuildingName;
                    if (CapacityLabel.ToLower() == AppResources.AllLower)
                    {
                        capacityID = -111;
                    }
                    else
                    {
                        capacityID = int.Parse(CapacityLabel);
                    }
                    foreach (var Item in CapacityTypeList)
                    {
                        Item.IsSelected = false;
                        if (Item.BuildingName.ToLower() == CapacityLabel.ToLower())
                        {
                            Item.IsSelected = true;
                        }
                    }


                }
                catch (Exception ex)
                {
                    AnalyticsSingleton.GetInstance.Analyze(ex);

                }
            }
        }

        public async Task CapacityDropdownAction()
        {
            try
            {
                if (IsBusy) return;
                IsBusy = true;
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    // Capacity options depend on all the earlier choices: the building id, the
                    // floor id and the type label text.
                    var roomcapacitybasedonfloor = await _servicesListMapsandFacility.GetCapacityBasedOnFloorAsyns(buildingID, floorId, TypeLabel);
                    if (roomcapacitybasedonfloor != null)
                    {
                        if (roomcapacitybasedonfloor.Response.FilterData.Count > 0)
                        {
                            CapacityTypeList.Clear();
                            if (AppResources.AllLower == CapacityLabel.ToLower())
                            {
                                CapacityTypeList.Add(new RoomCapacityBasedOnFloorListDetails { BuildingName = AppResources.AllUpper, IsSelected = true });
                            }
                            else
                            {
                                CapacityTypeList.Add(new RoomCapacityBasedOnFloorListDetails { BuildingName = AppResources.AllUpper, IsSelected = false });
                            }
                            // Each capacity value is turned into text with ToString, and
                            // CapacitySelectedMethod later parses that text back into capacityID.
                            foreach (var item in roomcapacitybasedonfloor.Response.FilterData)
                            {
                                RoomCapacityBasedOnFloorListDetails test = new RoomCapacityBasedOnFloorListDetails();
                                test.BuildingName = item.ToString();

                                test.IsSelected = false;

                                if (test.BuildingName.ToLower() == CapacityLabel.ToLower())
                                {
                                    test.IsSelected = true;
                                }

                                CapacityTypeList.Add(test);

                            }
                            FilterListPopupPage FilterListPopup = new FilterListPopupPage(AppResources.Capacity, null, null,
                                null, CapacityTypeList, (proceed, obj) =>
                                {
                                    CapacitySelectedMethod(proceed, obj);
                                });

                            await PopupNavigation.Instance.PushAsync(FilterListPopup);
                        }
                        else
                        {
                            CoreAppData.GetInstance.GenericAlert(string.Empty,AppResources.NoCapacitysAvailable);
                        }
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
                IsBusy = false;
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        #endregion
        #region FilterDone

        /// <summary>
        /// Writes the chosen filter back to MapsAndFacilityAppData and returns to the previous
        /// page. Leaving the page any other way saves nothing.
        /// </summary>
        async Task FilterDoneAction()
        {
            MapsAndFacilityAppData.Type = TypeLabel;

            MapsAndFacilityAppData.Capacity = capacityID;


            // This comparison is exact and case-sensitive, matching the AllUpper text written by
            // OnNavigatedTo and the All entries. Before the stored floor is replaced by All, a
            // concrete stored floor and its id are kept as FloorMapFloor and FloorMapFloorId,
            // which OnNavigatedTo uses for the floor map tab. This must run before Floor and
            // FloorId are overwritten below.
            if(FloorLabel == AppResources.AllUpper)
            {
                if (MapsAndFacilityAppData.Floor != -111)
                {
                    MapsAndFacilityAppData.FloorMapFloor = MapsAndFacilityAppData.Floor;
                    MapsAndFacilityAppData.FloorMapFloorId = MapsAndFacilityAppData.FloorId;

                }
            }
            else
            {
                // Only a concrete floor updates the stored image; choosing All leaves the earlier
                // image in place.
                MapsAndFacilityAppData.FloorImage = floorImage;
            }
            

            MapsAndFacilityAppData.MeetingsBuildingName = BuildingLabel;
            MapsAndFacilityAppData.MeetingsBuildingId = buildingID;
            MapsAndFacilityAppData.Floor = floorNo;
            MapsAndFacilityAppData.FloorId = floorId;
           

            NavigationParameters parameters = new NavigationParameters();


            // The key carries no value; only its presence is passed back to the previous page.
            parameters.Add("SaveFilter", null);

            await NavigationService.GoBackAsync(parameters);
        }
        #endregion
        #region Navigation
        /// <summary>
        /// Loads the stored filter into the labels and ids, but only when the GetFilterData
        /// parameter is present. That parameter's text becomes TabTitle.
        /// </summary>
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            if (parameters.ContainsKey("GetFilterData"))
            {
                var parameterKey = parameters["GetFilterData"] as string;
                TabTitle = parameterKey;
                if (MapsAndFacilityAppData.Floor == -111)
                {
                    FloorLabel = AppResources.AllUpper;
                }
                else
                {
                    FloorLabel = MapsAndFacilityAppData.Floor.ToString();
                }

                // The floor map tab does not offer All, so when the stored floor is -111 it falls
                // back to the floor remembered in FloorMapFloor. For example, stored Floor -111
                // and FloorMapFloor 2 give FloorLabel "2" and floorNo 2.
                if (parameterKey.Equals("FloormMap"))
                {
                    if(FloorLabel.Equals(AppResources.AllUpper))
                    {
                        FloorLabel = MapsAndFacilityAppData.FloorMapFloor.ToString();
                        floorNo = MapsAndFacilityAppData.FloorMapFloor;
                        floorId = MapsAndFacilityAppData.FloorMapFloorId;

                    }
                    else
                    {
                        floorId = MapsAndFacilityAppData.FloorId;
                        floorNo = MapsAndFacilityAppData.Floor;
                    }
                }
                else
                {
                    floorId = MapsAndFacilityAppData.FloorId;
                    floorNo = MapsAndFacilityAppData.Floor;
                }

                    // A stored capacity of -111 is shown as All; any other stored capacity is
                    // shown as its number.
                    if (MapsAndFacilityAppData.Capacity == -111)
                {
                    CapacityLabel = AppResources.AllUpper;
                }
                else
                {
                    CapacityLabel = MapsAndFacilityAppData.Capacity.ToString();
                }
                TypeLabel = MapsAndFacilityAppData.Type;
                BuildingLabel = MapsAndFacilityAppData.MeetingsBuildingName;

               


            }
        }



        #endregion

    }
}
