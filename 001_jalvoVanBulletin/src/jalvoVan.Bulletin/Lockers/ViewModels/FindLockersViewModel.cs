/*
 * Loads free-locker statistics for the user's building and shows them as counts and a two-slice
 * donut chart, first for the user's own floor, then for whatever floor or zone is picked. On
 * navigation, GetBuildingLockerDetails fetches per-floor and per-zone counts into
 * _floorAndZoneLockerDetails, then loads the floor list and that floor's zones. The floor and zone
 * dropdown commands open popup pickers and receive the chosen item back through MessagingCenter.
 * The chosen item drives the highlight flags, the labels, another zone fetch for a new floor, and
 * a redraw of the chart from the cached data. The async work runs off the UI thread, so list
 * replacements are posted to the main thread.
 */
using jalvoVan.Bulletin.Lockers.Models;
using jalvoVan.Bulletin.Lockers.Views.Pickers;
using jalvoVan.Bulletin.Services;
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.ViewModels;
using Microcharts;
using Prism.Navigation;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace jalvoVan.Bulletin.Lockers.ViewModels
{
    /// <summary>
    /// View model for the find-lockers screen; the view binds to its labels, counts, chart,
    /// visibility flag, collections and dropdown commands.
    /// </summary>
    public class FindLockersViewModel : ViewModelBase
    {
        #region Dependency Injections
        /// <summary>
        /// Service used for all three remote calls: free-locker data, the floor list and the zones
        /// of a floor.
        /// </summary>
        private readonly ILockerServices _lockerServices;
        #endregion

        #region Properties        

        /// <summary>
        /// Backing field of the floor dropdown's caption; it is never null or empty because the
        /// setter substitutes the default floor text.
        /// </summary>
        private string _floorLabel;
        public string FloorLabel
        {
            get { return _floorLabel; }
            set
            {
                if (string.IsNullOrEmpty(value))
                    _floorLabel = jalvoVan.Core.Resources.AppResources.DeskControlFloor;
                else
                    _floorLabel = value;
                RaisePropertyChanged(nameof(FloorLabel));
            }
        }

        /// <summary>
        /// Entity ID of the floor currently shown, set from the user's floor on load and from each
        /// floor pick; zone lookups search only this floor's zone data.
        /// </summary>
        private int _selectedFloorEntityID;

        private string _zoneLabel;
        public string ZoneLabel
        {
            get { return _zoneLabel; }
            set
            {
                _zoneLabel = value;
                RaisePropertyChanged(nameof(ZoneLabel));
            }
        }

        private int _freeLockerCount;
        public int FreeLockerCount
        {
            get { return _freeLockerCount; }
            set
            {
                _freeLockerCount = value;
                RaisePropertyChanged(nameof(FreeLockerCount));
            }
        }

        private int _totalLockerCount;
        public int TotalLockerCount
        {
            get { return _totalLockerCount; }
            set
            {
                _totalLockerCount = value;
                RaisePropertyChanged(nameof(TotalLockerCount));
            }
        }

        /// <summary>
        /// Starts as an empty chart so the binding has an object before any data arrives; each
        /// update assigns a new chart rather than changing this one's entries.
        /// </summary>
        private DonutChart _donutGraph = new DonutChart();

        public DonutChart DonutGraph
        {
            get { return _donutGraph; }
            set
            {
                _donutGraph = value;
                RaisePropertyChanged(nameof(DonutGraph));
            }
        }

        /// <summary>
        /// Per-floor statistics from the free-locker call, each with its own ZoneData list; floor
        /// and zone picks are answered from this cache without calling the service again.
        /// </summary>
        private List<CurrentFloorWiseData> _floorAndZoneLockerDetails;

        /// <summary>
        /// Stays false until the first successful UpdateDonutGraph, so no empty chart shows before
        /// data arrives.
        /// </summary>
        private bool _isDonutVisible;
        public bool IsDonutVisible
        {
            get => _isDonutVisible;
            set
            {
                _isDonutVisible = value;
                RaisePropertyChanged(nameof(IsDonutVisible));
            }
        }

        /// <summary>
        /// Replaced with a new collection rather than refilled, so the floor picker receives
        /// whatever instance is current when it opens.
        /// </summary>
        public ObservableCollection<FloorMeta> FloorDataList { get; set; }

        public ObservableCollection<ZoneMeta> ZoneDataList { get; set; }

        /// <summary>
        /// Opens the floor picker; it does nothing while busy or while a popup wait flag is set.
        /// </summary>
        public ICommand FloorDropdownCommand { get; set; }

        public ICommand ZoneDropdownCommand { get; set; }

        #endregion

        #region Constructors
        /// <summary>
        /// Only wires fields and commands; data loading waits for OnNavigatedTo.
        /// </summary>
        public FindLockersViewModel(INavigationService navigationService, ILockerServices lockerServices) 
            : base(navigationService)
        {
            _lockerServices = lockerServices;
            _floorAndZoneLockerDetails = new List<CurrentFloorWiseData>();
            FloorDataList = new ObservableCollection<FloorMeta>();
            ZoneDataList = new ObservableCollection<ZoneMeta>();
            FloorDropdownCommand = new Command(FloorDropdownAction);
            ZoneDropdownCommand = new Command(ZoneDropdownAction);
            // Sets the default captions through the setters, so the bound labels show text before
            // any floor or zone is known.
            FloorLabel = jalvoVan.Core.Resources.AppResources.DeskControlFloor;
            ZoneLabel = jalvoVan.Core.Resources.AppResources.ZoneLabel;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Entry method for retreiving the Building Locker Details
        /// </summary>
        private async Task GetBuildingLockerDetails()
        {
            // Marks the page busy so both dropdown commands refuse to open while data loads; the
            // nested floor and zone calls set and clear the same flag in their own finally blocks.
            IsBusy = true;

            try
            {
                // Connectivity is checked before each remote call, so losing the network between
                // steps shows the no-connectivity alert instead of making the request.
                var current = Connectivity.NetworkAccess;

                if (current == NetworkAccess.Internet)
                {
                    FreeLockerResponse respData = await _lockerServices.FindFreeLockers(CoreAppData.UserID);

                    // Only code 200 counts as success; any other code shows the server's message
                    // as a toast.
                    if (respData.Code == 200)
                    {
                        // An empty floor list leaves the screen at its defaults, with no chart,
                        // counts, floors or zones loaded.
                        if (respData.Data.LockerCurrentFloorWiseData.Count > 0)
                        {
                            _floorAndZoneLockerDetails = respData.Data.LockerCurrentFloorWiseData;
                            // The user's own floor is the starting selection, so the first chart
                            // and zone list describe where the employee sits.
                            _selectedFloorEntityID = respData.Data.LockerCurrentData.EmployeeFloorEntityID;
                            // Awaited before the chart update so the floor list and zones for this
                            // floor are loaded first.
                            await GetBuildingFloors(_selectedFloorEntityID, respData.Data.LockerCurrentData.EmployeeFloor);
                            UpdateFloorLockerDetails(_selectedFloorEntityID);
                        }
                    }
                    else CoreAppData.GetInstance.InvokeToast(respData.Message);
                }
                else CoreAppData.GetInstance.NoConnectivityAlert();
            }
            catch (Exception ex)
            {
                // Any failure, such as a null Data in the response, is only passed to analytics,
                // and the screen keeps whatever it already showed.
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Updates the floor level locker details based on the selected floor entity id
        /// </summary>
        /// <param name="selectedFloorEntityID">Current Floor EntityID</param>
        private void UpdateFloorLockerDetails(int selectedFloorEntityID)
        {
            // Posted to the main thread because the callers run on a background task and these
            // setters update bound UI.
            Device.BeginInvokeOnMainThread(() =>
            {
                foreach (CurrentFloorWiseData userFloorWiseData in _floorAndZoneLockerDetails)
                {
                    // The first floor with a matching EntityID wins; if none matches, the counts
                    // and chart keep their earlier values.
                    if (userFloorWiseData.EntityID == selectedFloorEntityID)
                    {
                        TotalLockerCount = userFloorWiseData.TotalLockerCount;
                        FreeLockerCount = userFloorWiseData.FreeLockerCount;
                        // The donut shows the server's free percentage in the server's colour for
                        // this floor.
                        UpdateDonutGraph(userFloorWiseData.FreeLockerPercentage, userFloorWiseData.Color);
                        break;
                    }
                }
            });
        }

        /// <summary>
        /// Updates the zone level locker details based on the selected zone name
        /// </summary>
        /// <param name="selectedZoneName">Current Zone Name</param>
        private void UpdateZoneLockerDetails(string selectedZoneName, int selectedFloorEntityID)
        {
            //retrieve the zone wise data of selected floor

            List<CurrentFloorWiseData> currentZoneWiseData = new List<CurrentFloorWiseData>();

            // Starts from an empty list, so an unknown floor ID or a floor without zones skips the
            // search below and leaves the counts unchanged.
            foreach (CurrentFloorWiseData userFloorWiseData in _floorAndZoneLockerDetails)
            {
                if (userFloorWiseData.EntityID == selectedFloorEntityID)
                {
                    currentZoneWiseData = userFloorWiseData.ZoneData;
                    break;
                }
            }

            //look for the specific selected zone in that floor
            if (currentZoneWiseData.Count > 0)
            {
                foreach (CurrentFloorWiseData zoneWiseData in currentZoneWiseData)
                {
                    // Matching is a case-insensitive substring test, so the first zone whose
                    // Entity contains the picked name wins; for example "zone 1" matches an Entity
                    // "Zone 10" if that entry comes first.
                    if (zoneWiseData.Entity.ToLower().Contains(selectedZoneName.ToLower()))
                    {
                        TotalLockerCount = zoneWiseData.TotalLockerCount;
                        FreeLockerCount = zoneWiseData.FreeLockerCount;
                        UpdateDonutGraph(zoneWiseData.FreeLockerPercentage, zoneWiseData.Color);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Retrieve all floors of the building
        /// </summary>
        /// <param name="employeeFloorEntityId">Employee sitting floor's entity ID</param>
        /// <param name="employeeFloorName"> Employee sitting floor name</param>
        private async Task GetBuildingFloors(int employeeFloorEntityId, string employeeFloorName)
        {
            // No busy flag is set when offline; only the alert is shown and the floor list is not
            // touched.
            var current = Connectivity.NetworkAccess;

            if (current == NetworkAccess.Internet)
            {
                IsBusy = true;
                try
                {
                    // When the list loads, the floor caption and highlight are set and the zones
                    // of the user's floor are fetched, so all three depend on this one call.
                    FloorListResponse resp = await _lockerServices.GetFloors();

                    if (resp.Response.Code == 200)
                    {
                        // An empty floor list keeps the previous collection, so the dropdown's
                        // empty-list check still decides whether it can open.
                        UpdateFloorData(resp.Response.Data);

                        // An empty floor name falls back to the default floor caption through the
                        // FloorLabel setter.
                        FloorLabel = employeeFloorName;
                        // Highlights by entity ID on the collection just assigned, so the picker
                        // opens with the user's floor marked.
                        AdjustFloorHighlight(FloorDataList, employeeFloorEntityId);

                        //get zones data of selected floor
                        await GetFloorZones(employeeFloorName);
                    }
                    else
                        CoreAppData.GetInstance.InvokeToast(jalvoVan.Core.Resources.AppResources.CantFetchFloorsInfo);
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
            else
                CoreAppData.GetInstance.NoConnectivityAlert();
        }

        /// <summary>
        /// Retrieve the zones based on the concatenated floors
        /// </summary>
        /// <param name="concatenatedFloors"></param>
        private async Task GetFloorZones(string concatenatedFloors)
        {
            var current = Connectivity.NetworkAccess;

            if (current == NetworkAccess.Internet)
            {
                IsBusy = true;
                try
                {
                    // The zones are requested by floor name, which is carried in the FloorName
                    // field of a ZoneListResponse object used as the request.
                    ZoneListResponse resp = await _lockerServices.GetZones(new ZoneListResponse { FloorName = concatenatedFloors});

                    // A failed code only shows a toast; the zone list keeps its earlier contents,
                    // which after a floor pick is the empty list posted by FloorSelectedAction.
                    if (resp.Response.Code == 200)
                        UpdateZoneData(resp.Response.Data);
                    else
                        CoreAppData.GetInstance.InvokeToast(jalvoVan.Core.Resources.AppResources.CantFetchZonesInfo);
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
            else
                CoreAppData.GetInstance.NoConnectivityAlert();
        }

        /// <summary>
        /// Retrieve the floor list for the selected building and update the ObservableCollection to reflect in UI
        /// </summary>
        /// <param name="floorMetas">List of floors under the selected building</param>
        private void UpdateFloorData(List<FloorMeta> floorMetas)
        {
            // Fewer than one floor leaves FloorDataList as it was, never replacing it with an
            // empty collection.
            if (floorMetas.Count > 0)
                FloorDataList = new ObservableCollection<FloorMeta>(floorMetas);
        }

        /// <summary>
        /// Updates the observable collection of the zone
        /// </summary>
        /// <param name="zoneMetas">List of Zones in the selected floor</param>
        private void UpdateZoneData(List<ZoneMeta> zoneMetas)
        {
            // On the main thread, after FloorSelectedAction's reset of the list posted there (set here first, the reset emptied it: "No zones available").
            if (zoneMetas.Count > 0)
                Device.BeginInvokeOnMainThread(() => ZoneDataList = new ObservableCollection<ZoneMeta>(zoneMetas));
        }

        /// <summary>
        /// Action for opening floor dropdown
        /// </summary>
        private void FloorDropdownAction()
        {
            // Opens the picker only when no popup wait is set, nothing is loading, and floors
            // exist; when busy with a non-empty list the tap does nothing.
            if (!CoreAppData.RgPluginWait && !IsBusy && FloorDataList.Count > 0)
            {
                // Unsubscribing first keeps a single handler even if the dropdown was opened
                // before without a pick.
                MessagingCenter.Unsubscribe<FloorPicker, FloorMeta>(this, "PickedLockerFloorFromList");
                MessagingCenter.Subscribe<FloorPicker, FloorMeta>(this, "PickedLockerFloorFromList", (sender, arg) =>
                {
                    // The pick is processed on a background task, which is why FloorSelectedAction
                    // and the updates it calls post their UI changes to the main thread.
                    Task.Run(async () =>
                    {
                        await FloorSelectedAction(arg);
                    });

                    // The handler removes itself after the first message, so each opening of the
                    // picker handles at most one pick.
                    MessagingCenter.Unsubscribe<FloorPicker, FloorMeta>(this, "PickedLockerFloorFromList");
                });

                // The picker gets the current collection, whose IsSelected flags show the
                // highlighted floor.
                FloorPicker floorPicker = new FloorPicker(FloorDataList);
                PopupNavigation.Instance.PushAsync(floorPicker);
            }
            else if (FloorDataList.Count == 0)
                CoreAppData.GetInstance.GenericAlert("", jalvoVan.Core.Resources.AppResources.NoFloorsAvailable);
        }

        /// <summary>
        /// Action for opening zone dropdown
        /// </summary>
        private void ZoneDropdownAction()
        {
            try
            {
                // Same rules as the floor dropdown; an empty zone list shows an alert asking for a
                // different choice.
                if (!CoreAppData.RgPluginWait && !IsBusy && ZoneDataList.Count > 0)
                {
                    MessagingCenter.Unsubscribe<ZonePicker, ZoneMeta>(this, "PickedLockerZoneFromList");
                    // This handler runs the zone pick directly in the message callback; like the
                    // floor handler, it unsubscribes after one message.
                    MessagingCenter.Subscribe<ZonePicker, ZoneMeta>(this, "PickedLockerZoneFromList", (sender, arg) =>
                    {
                        ZoneSelectedAction(arg);
                        MessagingCenter.Unsubscribe<ZonePicker, ZoneMeta>(this, "PickedLockerZoneFromList");
                    });

                    ZonePicker zonePicker = new ZonePicker(ZoneDataList);
                    PopupNavigation.Instance.PushAsync(zonePicker);
                }
                else if (ZoneDataList.Count == 0)
                    CoreAppData.GetInstance.GenericAlert("", jalvoVan.Core.Resources.AppResources.NoZonesAvailable + Environment.NewLine + jalvoVan.Core.Resources.AppResources.SelectDifferentZone);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Action for finding the lockers on selected floor
        /// </summary>
        /// <param name="selectedFloor">Selected floor meta</param>
        /// <returns>Async Task</returns>
        private async Task FloorSelectedAction(FloorMeta selectedFloor)
        {
            try
            {
                // The caption and the floor ID are updated before the zone fetch, so a zone pick
                // made later searches this floor's zone data.
                FloorLabel = selectedFloor.FloorName;
                _selectedFloorEntityID = selectedFloor.FloorEntityID;
                //highlight the selected floor
                AdjustFloorHighlight(FloorDataList, selectedFloor.FloorEntityID);
                //change the default Zone
                ZoneLabel = jalvoVan.Core.Resources.AppResources.ZoneLabel;

                // Clears the old floor's zones on the main thread so the zone dropdown cannot
                // offer them while this floor's zones load.
                Device.BeginInvokeOnMainThread(() =>
                {
                    ZoneDataList = new ObservableCollection<ZoneMeta>();
                });

                //Get Zone List for the selected floor
                await GetFloorZones(selectedFloor.FloorName);
                // Runs after the zone fetch, so the chart switches to the new floor's totals once
                // zone loading has finished or failed.
                UpdateFloorLockerDetails(selectedFloor.FloorEntityID);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Calls the process search method for Zone based search
        /// </summary>
        private void ZoneSelectedAction(ZoneMeta selectedZone)
        {
            try
            {
                // The chart and counts move to zone level; picking a floor again brings back floor
                // totals.
                ZoneLabel = selectedZone.ZoneName;
                //highlight the selected zone
                AdjustZoneHiglight(ZoneDataList, selectedZone.ZoneName);
                //update the details of the selected zone above the donut graph
                UpdateZoneLockerDetails(selectedZone.ZoneName, _selectedFloorEntityID);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Adjust the highglight on selected floor from list.
        /// </summary>
        /// <param name="floors">Observable collection of floors</param>
        /// <param name="selectedFloorEntityId">Selected floor id</param>
        private void AdjustFloorHighlight(ObservableCollection<FloorMeta> floors, int selectedFloorEntityId)
        {
            try
            {
                // Every entry's flag is rewritten, so exactly the floors with the given ID end up
                // selected and all others are cleared.
                if (floors.Count > 0)
                {
                    foreach (FloorMeta floor in floors)
                    {
                        if (floor.FloorEntityID == selectedFloorEntityId)
                            floor.IsSelected = true;
                        else
                            floor.IsSelected = false;
                    }
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Adjust the highlight on selected zone from list
        /// </summary>
        /// <param name="zones">Observcable collection of zones</param>
        /// <param name="selectedZoneName">Selected zone</param>
        private void AdjustZoneHiglight(ObservableCollection<ZoneMeta> zones, string selectedZoneName)
        {
            try
            {
                if (zones.Count > 0)
                {
                    foreach (ZoneMeta zone in zones)
                    {
                        // Compares each zone's ZoneNumber with the picked name, ignoring case via
                        // ToLower; a zone with a null ZoneNumber throws, and the exception is
                        // passed to analytics.
                        if (zone.ZoneNumber.ToLower() == selectedZoneName.ToLower())
                            zone.IsSelected = true;
                        else
                            zone.IsSelected = false;
                    }
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Updates the donut graph
        /// </summary>
        /// <param name="freeLockerPercentage">Percentage portion that has to be graphed</param>
        private void UpdateDonutGraph(int freeLockerPercentage, string graphColor)
        {
            try
            {
                // The donut has two slices that add up to 100; for example a free percentage of 30
                // gives a coloured 30 slice and a grey 70 slice.
                int busyLockerPercent = 100 - freeLockerPercentage;
                Microcharts.Entry[] entries = new Microcharts.Entry[]
                {
                    #region ColorCodes
                    new Microcharts.Entry(freeLockerPercentage)
                    {
                        // Empty labels keep the chart free of text; the counts are shown by the
                        // bound properties instead.
                        Label = "",
                        ValueLabel = "",
                        Color = SKColor.Parse(graphColor)
                    }, 
                    new Microcharts.Entry(busyLockerPercent)
                    {
                        Label = "",
                        ValueLabel = "",
                        Color = SKColor.Parse("#BBBBBB")
                    }   
                    #endregion
                };

                // If the colour string cannot be parsed, the exception skips these lines and the
                // old chart and visibility stay as they were.
                IsDonutVisible = true;
                // A new chart is assigned so the property setter raises the change and the view
                // redraws.
                DonutGraph = new DonutChart() { Entries = entries };
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        #endregion

        /// <summary>
        /// When true, navigating to this page skips the data load and keeps the current screen
        /// state.
        /// </summary>
        public bool DontRun { get; set; }
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Returns after the base handling, so only the load is skipped.
            if (DontRun)
                return;
                
            var current = Connectivity.NetworkAccess;

            // The load runs as a background task that is not awaited, so navigation finishes at
            // once, and the busy flag covers the wait.
            if (current == NetworkAccess.Internet)
                Task.Run(() => GetBuildingLockerDetails());
            else
                CoreAppData.GetInstance.NoConnectivityAlert();
        }
    }
}
