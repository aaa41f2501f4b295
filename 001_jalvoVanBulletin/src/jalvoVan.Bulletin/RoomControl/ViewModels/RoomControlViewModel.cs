/*
 * Drives a room-control screen where the user picks a floor and a room, then switches that room's
 * air conditioning, fan speed and set point, or its light level, through IRoomControlServices.
 * Floor and room choices come back from a FloorAndRoomPicker popup over MessagingCenter and are
 * copied into the BulletinAppData singleton, so RetainTheDataWhenChangingTabs can rebuild the
 * labels and lists later. Service calls run only when there is internet access, and most methods
 * return at once while IsBusy is set, which is why the room reads are chained one after another
 * instead of being started together. TemperatureValue is shared: it holds the AC set point on the
 * air-conditioning page and the light level on the lighting page, and ModifyButton recolors the
 * fan or brightness buttons to mark the current choice. Exceptions are caught in each method,
 * passed to AnalyticsSingleton, and IsBusy is cleared.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using jalvoVan.Bulletin.RoomControl.Models;
using jalvoVan.Bulletin.RoomControl.Views;
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Models;
using jalvoVan.Core.Resources;
using jalvoVan.Core.ViewModels;
using Prism.Navigation;
using jalvoVan.Bulletin.Services;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using static jalvoVan.Core.ColorCode;
using static jalvoVan.Core.ColorCode.AlertPopupType;
namespace jalvoVan.Bulletin.RoomControl.ViewModels
{
    public class RoomControlViewModel : ViewModelBase
    {
        /// <summary>
        /// Every floor, room, AC and lighting read or write goes through this service; the room it
        /// acts on is sent as BulletinAppData.SelectedEntityRoom in the request models.
        /// </summary>
        private readonly IRoomControlServices _roomControlServices;
        #region Properties
        /// <summary>
        /// Holds the AC set point after GetTemperatureValueAction and the light level after
        /// GetRoomLightLevelValue or a brightness button, so its meaning depends on the selected
        /// page.
        /// </summary>
        private float _temperatureValue;
        public float TemperatureValue
        {
            get => _temperatureValue;
            set
            {
                _temperatureValue = value;
                RaisePropertyChanged(nameof(TemperatureValue));
            }
        }

        /// <summary>
        /// Starts as an empty list so GetFloorListData can append to it directly; after loading,
        /// this same list instance is also stored in BulletinAppData.FloorList.
        /// </summary>
        private List<FloorDetails> _floors=new List<FloorDetails>();
        public List<FloorDetails> Floors
        {
            get => _floors;
            set
            {
                _floors = value;
                RaisePropertyChanged(nameof(Floors));
            }
        }

        /// <summary>
        /// Replaced, not appended to, on each room load, and reset to an empty list when a
        /// different floor is chosen.
        /// </summary>
        private List<FloorWiseRoomDetails> _roomlist;
        public List<FloorWiseRoomDetails> roomlist
        {
            get => _roomlist;
            set
            {
                _roomlist = value;
                RaisePropertyChanged(nameof(roomlist));
            }
        }

        /// <summary>
        /// Mirrors the AC on/off state read from the service; ToggleAcAction sends its value as "1"
        /// or "0".
        /// </summary>
        private bool _isSelectedSwitch;
        public bool IsSelectedSwitch
        {
            get => _isSelectedSwitch;
            set
            {
                if (_isSelectedSwitch != value)
                {
                    _isSelectedSwitch = value;
                    RaisePropertyChanged(nameof(IsSelectedSwitch));
                }
            }
        }

        /// <summary>
        /// Set to true together with IsEmptyText set to false once a room is chosen, and back the
        /// other way when the floor changes or no room is selected.
        /// </summary>
        private bool _isAirConditionView;
        public bool IsAirConditionView
        {
            get => _isAirConditionView;
            set
            {
                if (_isAirConditionView != value)
                {
                    _isAirConditionView = value;
                    RaisePropertyChanged(nameof(IsAirConditionView));
                }
            }
        }

        /// <summary>
        /// True at start so the placeholder shows until MeetingRoomDropDownMethod runs for a chosen
        /// room.
        /// </summary>
        private bool _isEmptyText = true;
        public bool IsEmptyText
        {
            get => _isEmptyText;
            set
            {
                if (_isEmptyText != value)
                {
                    _isEmptyText = value;
                    RaisePropertyChanged(nameof(IsEmptyText));
                }
            }
        }

        /// <summary>
        /// Filled only by GetEnlightaedRoomDetails; both light-setting methods check it for null
        /// before reading its group, so it can stay null.
        /// </summary>
        private LightingRoomModel selectedLightingRoomData;
        /// <summary>
        /// Unlike most properties here, assigning a new collection also clears IsBusy.
        /// </summary>
        private ObservableCollection<LightButtons> _fanSpeedsButtons;
        public ObservableCollection<LightButtons> FanSpeedsButtons
        {
            get => _fanSpeedsButtons;
            set
            {
                if (_fanSpeedsButtons != value)
                {
                    _fanSpeedsButtons = value;
                    RaisePropertyChanged(nameof(FanSpeedsButtons));
                    IsBusy = false;
                }
            }
        }


        private ObservableCollection<LightButtons> _brightnessSpeedsButtons;
        public ObservableCollection<LightButtons> BrightnessSpeedsButtons
        {
            get => _brightnessSpeedsButtons;
            set
            {
                if (_brightnessSpeedsButtons != value)
                {
                    _brightnessSpeedsButtons = value;
                    RaisePropertyChanged(nameof(BrightnessSpeedsButtons));
                    IsBusy = false;
                }
            }
        }

        /// <summary>
        /// Shows either the floor number as text or the DeskControlFloor resource text; several
        /// methods compare against that resource text to decide whether room actions are allowed.
        /// </summary>
        private string _floorLabel;
        public string FloorLabel
        {
            get => _floorLabel;
            set
            {
                _floorLabel = value;
                RaisePropertyChanged(nameof(FloorLabel));
            }
        }
        /// <summary>
        /// Shows the chosen room's BuildingName, or the Room resource text while no room is picked.
        /// </summary>
        private string _roomLabel;
        public string RoomLabel
        {
            get => _roomLabel;
            set
            {
                _roomLabel = value;
                RaisePropertyChanged(nameof(RoomLabel));
            }
        }
        #endregion

        #region Command
        public ICommand FloorDropdownCommand { get; set; }
        public ICommand MeetingRoomDropdownCommand { get; set; }
        public ICommand ToggleSwitchCommand { get; }
        public ICommand FanSpeedButtonCommand { get; set; }
        public ICommand TemparatureCommand { get; set; }
        public ICommand BrightnessButtonCommand { get; set; }
        public ICommand ModifyLightLevelCommand { get; set; }
        #endregion

        #region constructor
        /// <summary>
        /// Labels are restored from shared data first, then both button sets are built, the
        /// commands wired, and the floor list load is started on a thread-pool task without
        /// awaiting, so the constructor returns before floors arrive.
        /// </summary>
        public RoomControlViewModel(INavigationService navigationService, IRoomControlServices roomControlServices) : base(navigationService)
        {
            _roomControlServices = roomControlServices;
            FloorAndRoomLabelData();
            FanSpeedsButtons = GetFanSpeedButtons();
            BrightnessSpeedsButtons = CoreAppData.GetBrightnessButtons();
            FloorDropdownCommand = new Command(async () =>
            {
                await FloorDropDownAction();
            });
            MeetingRoomDropdownCommand = new Command(async () =>
            {
                await MeetingRoomsDropDownData();
            });
            ToggleSwitchCommand = new Command(async () =>
            {
                await ToggleAcAction();
            }); 
            FanSpeedButtonCommand = new Command<LightButtons>(async (x) =>
            {
                await FanSpeedButtonAction(x);
            });
            // The command parameter is ignored; the request uses whatever TemperatureValue holds
            // when the command runs.
            TemparatureCommand = new Command(async (x) =>
            {
                await TemparatureChangeAction();
            });
            BrightnessButtonCommand = new Command<LightButtons>(async (x) =>
            {
                await SetBMSRoomDetails(x);
            });
            ModifyLightLevelCommand = new Command(async () =>
            {
                await SetLightSliderAction();
            });
            // GetFloorListData sets IsBusy while it runs, so commands tapped during the load
            // return early.
            Task.Run(GetFloorListData);
        }
        #endregion
        

        #region method
        /// <summary>
        /// When FloorNo equals 1111 the label takes the DeskControlFloor resource text instead of
        /// the number; a null SelectedRoom gives the Room placeholder.
        /// </summary>
        public void FloorAndRoomLabelData()
        {
            if (BulletinAppData.GetInstance.FloorNo == 1111)
            {
                FloorLabel = AppResources.DeskControlFloor;
            }
            else
            {
                FloorLabel = BulletinAppData.GetInstance.FloorNo.ToString(); 
            }
            if (BulletinAppData.GetInstance.SelectedRoom == null)
            {
                RoomLabel = AppResources.Room;
            }
            else
            {
                RoomLabel = BulletinAppData.GetInstance.SelectedRoom;
            }
        }

        /// <summary>
        /// Rebuilds view state from the BulletinAppData singleton; with both a floor and a room
        /// already chosen it re-reads that room's values, and with a floor but no room it shows the
        /// placeholder again.
        /// </summary>
        public void RetainTheDataWhenChangingTabs()
        {
            FloorAndRoomLabelData();
            // Null lists in shared data leave the current lists as they are.
            if (BulletinAppData.GetInstance.FloorList != null)
            {
                Floors = BulletinAppData.GetInstance.FloorList;
            }

            if (BulletinAppData.GetInstance.RoomsList != null)
            {
                roomlist = BulletinAppData.GetInstance.RoomsList;
            }
            if (FloorLabel != AppResources.DeskControlFloor)
            {
                if (RoomLabel != AppResources.Room)
                {
                    MeetingRoomDropDownMethod();
                }
                else
                {
                    IsEmptyText = true;
                    IsAirConditionView = false;
                }
            }
        }
        /// <summary>
        /// Loads the floor list; a null result does nothing, an empty list shows the
        /// NoFloorsAvailable alert, and otherwise floors sorted by FloorId are appended to Floors.
        /// </summary>
        private async Task GetFloorListData()
        {
            try
            {
                if (IsBusy)
                    return;
                IsBusy = true;
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    var result = await _roomControlServices.GetFloorListData();
                    if (result != null)
                    {
                        if (result.FloorList.Count > 0)
                        {
                            // Floors are copied and sorted ascending by FloorId before being
                            // appended, so the picker lists them in numeric order.
                            foreach (var data in new List<FloorDetails>(result.FloorList).OrderBy(f=>f.FloorId).ToList())
                            {
                                // BuildingName is overwritten with the FloorId text because
                                // FloorDropDownAction matches it against FloorLabel, which the
                                // floor handler sets from FloorId; FloorId 5 becomes "5" on both
                                // sides.
                                data.BuildingName = data.FloorId.ToString();
                                data.IsSelected = false;
                                Floors.Add(data);
                            }
                            // Shares the same list instance, so later changes to IsSelected on
                            // these items also appear in the shared copy.
                            BulletinAppData.GetInstance.FloorList = Floors;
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
        /// <summary>
        /// Opens the floor picker and handles the picked floor through a one-shot MessagingCenter
        /// subscription.
        /// </summary>
        public async Task FloorDropDownAction()
        {
            try
            {
                if (IsBusy)
                    return;
                // A null or empty shared floor list shows an alert instead of opening the picker.
                if(BulletinAppData.GetInstance.FloorList == null || BulletinAppData.GetInstance.FloorList.Count<1)
                {
                    CoreAppData.GetInstance.GenericAlert("", AppResources.NoFloorsAvailable);
                }
                else
                {
                    // Removing any earlier handler before subscribing keeps repeated opens from
                    // stacking several handlers on the same message.
                    MessagingCenter.Unsubscribe<FloorAndRoomPicker, FloorDetails>(this, "RoomControlFloorDetails");
                    MessagingCenter.Subscribe<FloorAndRoomPicker, FloorDetails>(this, "RoomControlFloorDetails", (sender, arg) =>
                    {
                        // Picking the floor already shown changes nothing; a different floor
                        // clears the room choice and room list, hides the control panel and loads
                        // the new floor's rooms.
                        if (FloorLabel != arg.FloorId.ToString())
                        {
                            IsEmptyText = true;
                            IsAirConditionView = false;
                            BulletinAppData.GetInstance.FloorNo = arg.FloorId;
                            FloorLabel = arg.FloorId.ToString();
                            // The chained assignment writes the Room placeholder to both the
                            // shared selection and the label.
                            RoomLabel = BulletinAppData.GetInstance.SelectedRoom = AppResources.Room;
                            roomlist = BulletinAppData.GetInstance.RoomsList = new List<FloorWiseRoomDetails>();
                            // Runs after FloorNo in shared data has been updated, on a background
                            // task so the message handler returns at once.
                            Task.Run(GetFloorWiseMeetingRoomsListData);
                        }
                        // The handler removes itself after the first message, so each picker
                        // opening yields at most one floor change.
                        MessagingCenter.Unsubscribe<FloorAndRoomPicker, FloorDetails>(this, "RoomControlFloorDetails");
                    });
                    // IsBusy stays set while the popup is being pushed, blocking the other
                    // commands until the final line of this method clears it.
                    IsBusy = true;
                    // Marks the item whose BuildingName matches the current label, ignoring case,
                    // so the picker opens with the shown floor selected.
                    foreach (var data in Floors)
                    {
                        data.IsSelected = false;
                        if (FloorLabel!=null && data.BuildingName.ToLower() == FloorLabel.ToLower())
                        {
                            data.IsSelected = true;
                        }
                    }
                    await PopupNavigation.Instance.PushAsync(new FloorAndRoomPicker(AppResources.Floor, Floors, null));
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            // Runs after a normal finish as well as after the catch.
            IsBusy = false;
          
        }
        /// <summary>
        /// Loads the rooms for the current floor; a null result or an empty or missing room list
        /// leaves roomlist as it was, which after a floor change is the empty list set by the
        /// handler.
        /// </summary>
        public async Task GetFloorWiseMeetingRoomsListData()
        {
            if (IsBusy)
                return;
            try
            {
                IsBusy = true;
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    var result = await _roomControlServices.GetFloorWiseMeetingRoomsListasync();
                    if (result != null)
                    {
                        if (result.FloorWiseRoomList!=null && result.FloorWiseRoomList.Count>0)
                        {
                            // Stores a copy of the returned list, and the shared data receives
                            // that same copy.
                            roomlist = new List<FloorWiseRoomDetails>(result.FloorWiseRoomList).ToList();
                            BulletinAppData.GetInstance.RoomsList = roomlist;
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
                IsBusy = false;
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            IsBusy = false;
        }
        /// <summary>
        /// Opens the room picker; the finally block clears IsBusy even when the picker push throws.
        /// </summary>
        public async Task MeetingRoomsDropDownData()
        {
            if (IsBusy)
                return;
            try
            {
                IsBusy = true;
                // Rooms can be picked only when the floor label is not the DeskControlFloor text;
                // otherwise the SelectFloor alert is shown.
                if (FloorLabel != AppResources.DeskControlFloor)
                {
                    // Same one-shot pattern as the floor picker: any old handler is removed, and
                    // the new one removes itself after the first room arrives.
                    MessagingCenter.Unsubscribe<FloorAndRoomPicker, FloorWiseRoomDetails>(this, "RoomControlRoomDetails");
                    MessagingCenter.Subscribe<FloorAndRoomPicker, FloorWiseRoomDetails>(this, "RoomControlRoomDetails", (sender, arg) =>
                    {
                        // Re-picking the room already shown does nothing; a new room updates the
                        // label, the shared selection and the entity name, then reads that room's
                        // values.
                        if (RoomLabel != arg.BuildingName)
                        {
                            RoomLabel = BulletinAppData.GetInstance.SelectedRoom = arg.BuildingName;
                            // The entity name, not the display name, is what every later AC and
                            // lighting request sends as RoomName.
                            BulletinAppData.GetInstance.SelectedEntityRoom = arg.EntityName;
                            // Cleared so the previous room's value is not shown while the new
                            // room's reads are in progress.
                            TemperatureValue = 0;
                            MeetingRoomDropDownMethod();
                        }
                        MessagingCenter.Unsubscribe<FloorAndRoomPicker, FloorWiseRoomDetails>(this, "RoomControlRoomDetails");
                    });
                    // Pre-selects the room whose RoomName equals the current label, ignoring case.
                    foreach (var data in roomlist)
                    {
                        data.IsSelected = false;
                        if (FloorLabel != null && data.RoomName.ToLower() == RoomLabel.ToLower())
                        {
                            data.IsSelected = true;
                        }
                    }
                    await PopupNavigation.Instance.PushAsync(new FloorAndRoomPicker("Rooms",null, roomlist));
               }
                else
                {
                    CoreAppData.GetInstance.GenericAlert("", AppResources.SelectFloor);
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
        /// Reads the chosen room's current values for whichever page is selected and reveals the
        /// control panel.
        /// </summary>
        public void MeetingRoomDropDownMethod()
        {
            // On the lighting page button id 1 is highlighted at once, and GetRoomLightLevelValue
            // re-highlights the matching button once the level arrives.
            if (BulletinAppData.GetInstance.SelectedPage == AppResources.Lighting)
            {
                ModifyButton(1, BrightnessSpeedsButtons);
                Task.Run(GetRoomLightLevelValue);
            }
            else
            {
                // The AC read, the set-point read and the fan-speed read run strictly in that
                // order; each returns early while IsBusy is set, so starting them together would
                // drop all but one.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Task.Run(() => GetAcValueAction())
                    .ContinueWith(async t1 =>
                    {
                        await GetTemperatureValueAction();
                        await GetFanSpeedDataAction();
                    });
                });
            }
            // Set right away, before any of the background reads finish.
            IsEmptyText = false;
            IsAirConditionView = true;
        }
        /// <summary>
        /// Reads whether the room's AC is on; when there is no connection IsBusy is never set, so
        /// nothing needs clearing.
        /// </summary>
        public async Task GetAcValueAction()
        {
            if (IsBusy)
                return;
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    IsBusy = true;
                    var result = await _roomControlServices.GetBMSValueAsync();
                    if (result != null)
                    {
                        // Only a non-null result changes the switch; otherwise it keeps its
                        // previous state.
                        IsSelectedSwitch = Convert.ToBoolean(result.Value);
                    }

                    IsBusy = false;
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
                IsBusy = false;
            }
        }
        /// <summary>
        /// Has no IsBusy check, so FanSpeedButtonAction and TemparatureChangeAction can call it
        /// while they hold IsBusy; it clears IsBusy when it returns and shows the success toast
        /// after the request.
        /// </summary>
        public async Task ToggleAcAction()
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    IsBusy = true;
                    var postData = new AcOnOffModel();
                    // The switch state is sent as "1" for on or "0" for off.
                    postData.Value = Convert.ToInt32(IsSelectedSwitch).ToString();
                    postData.RoomName = BulletinAppData.GetInstance.SelectedEntityRoom;
                    await _roomControlServices.SetBMSValueAsync(postData);
                    CoreAppData.GetInstance.InvokeToast(AppResources.RequestSubmittedSuccessfully);
                    IsBusy = false;
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
                IsBusy = false;
            }
        }
        /// <summary>
        /// Reads the room's fan speed and highlights the matching fan button.
        /// </summary>
        public async Task GetFanSpeedDataAction()
        {
            if (IsBusy)
                return;
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    IsBusy = true;
                    var result = await _roomControlServices.GetBMSFanSpeedValueAsync();
                    if (result != null)
                    {
                        // The returned value is used as a button id, so 3 highlights "Medium"; a
                        // value matching no button leaves every fan button unhighlighted.
                        ModifyButton(result.Value, FanSpeedsButtons);
                    }
                    IsBusy = false;
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
                IsBusy = false;
            }
        }
        /// <summary>
        /// Highlights the tapped fan button immediately, then sends its id as the new speed.
        /// </summary>
        public async Task FanSpeedButtonAction(LightButtons obj)
        {
            if (IsBusy)
                return;
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    IsBusy = true;
                    ModifyButton(obj.Id, FanSpeedsButtons);
                    var postData = new AcOnOffModel();
                    // The button id itself is the speed value sent: tapping "High" sends "4".
                    postData.Value = Convert.ToInt32(obj.Id).ToString();
                    postData.RoomName = BulletinAppData.GetInstance.SelectedEntityRoom;
                    // When the AC is reported off it is switched on first by setting the switch
                    // and calling ToggleAcAction, which sends "1"; a 50 ms pause then separates
                    // that request from the fan-speed request.
                    if (!IsSelectedSwitch)
                    {
                        IsSelectedSwitch = true;
                        await ToggleAcAction();
                        await Task.Delay(50);
                    }
                    await _roomControlServices.SetBMSFanSpeedValueAsync(postData);
                    CoreAppData.GetInstance.InvokeToast(AppResources.RequestSubmittedSuccessfully);
                    IsBusy = false;
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
                IsBusy = false;
            }
        }
        /// <summary>
        /// Reads the room's set point into TemperatureValue; a null result leaves the shown value
        /// unchanged.
        /// </summary>
        public async Task GetTemperatureValueAction()
        {
            if (IsBusy)
                return;
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    IsBusy = true;
                    var result = await _roomControlServices.GetBMSPointValueForMultiBuildingAsync();
                    if (result != null)
                    {
                       TemperatureValue = result.Value;
                    }
                    IsBusy = false;
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
                IsBusy = false;
            }
        }
        /// <summary>
        /// Sends TemperatureValue as the new set point, switching the AC on first the same way
        /// FanSpeedButtonAction does.
        /// </summary>
        public async Task TemparatureChangeAction()
        {
            if (IsBusy)
                return;
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    IsBusy = true;
                    var postData = new AcOnOffModel();
                    // Rounds up to a whole degree before sending: 22.1 is sent as "23", while 22.0
                    // stays "22".
                    int data = (int)Math.Ceiling(TemperatureValue);
                    postData.Value = data.ToString();
                    postData.RoomName = BulletinAppData.GetInstance.SelectedEntityRoom;
                    if (!IsSelectedSwitch)
                    {
                        IsSelectedSwitch = true;
                        await ToggleAcAction();
                        await Task.Delay(50);
                    }
                    await _roomControlServices.SetBMSSetPointValueAsync(postData);
                    CoreAppData.GetInstance.InvokeToast(AppResources.RequestSubmittedSuccessfully);
                    IsBusy = false;
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
                IsBusy = false;
            }
        }
        #endregion

        #region buttons
        /// <summary>
        /// Gives every button whose Id equals id the selected colors and resets all others to the
        /// unselected colors; only the colors change, not IsSelected.
        /// </summary>
        public void ModifyButton(int id, ObservableCollection<LightButtons> buttons)
        {
            foreach (var item in buttons)
            {
                if (item.Id == id)
                {
                    item.BorderColor = ColorCode.Instance.DarkBlueColor;
                    item.BgColor = ColorCode.Instance.LightVioletColor;
                    item.TextColor = ColorCode.Instance.WhiteColor;
                }
                else
                {
                    item.BorderColor = ColorCode.Instance.GrayColor;
                    item.BgColor = ColorCode.Instance.WhiteColor;
                    item.TextColor = ColorCode.Instance.BlackColor;
                }
            }
        }
        /// <summary>
        /// Builds the fan buttons with "Auto" highlighted; each Id is the value
        /// FanSpeedButtonAction sends, so the ids are 0, 2, 3 and 4.
        /// </summary>
        public static ObservableCollection<LightButtons> GetFanSpeedButtons()
        {
            var SpeedsList = new ObservableCollection<LightButtons>()
            {
                new LightButtons()
                {
                    Id = 0, Name = "Auto",
                    BgColor = ColorCode.Instance.LightVioletColor,
                    TextColor = ColorCode.Instance.WhiteColor,
                    BorderColor = ColorCode.Instance.DarkBlueColor,
                    IsSelected = true
                },
                new LightButtons()
                {
                    Id = 2, Name = "Low",
                    BgColor = ColorCode.Instance.WhiteColor,
                    TextColor = ColorCode.Instance.BlackColor,
                    BorderColor = ColorCode.Instance.GrayColor,
                    IsSelected = false
                },
                new LightButtons()
                {
                    Id = 3, Name = "Medium",
                    BgColor = ColorCode.Instance.WhiteColor,
                    TextColor = ColorCode.Instance.BlackColor,
                    BorderColor = ColorCode.Instance.GrayColor,
                    IsSelected = false
                },
                new LightButtons()
                {
                    Id = 4, Name = "High",
                    BgColor = ColorCode.Instance.WhiteColor,
                    TextColor = ColorCode.Instance.BlackColor,
                    BorderColor = ColorCode.Instance.GrayColor,
                    IsSelected = false
                },
            };
            return SpeedsList;
        }
        #endregion
        
        #region Lighting
        /// <summary>
        /// Reads the room's light level; a null Value becomes 0, otherwise the text is parsed with
        /// float.Parse, and the brightness buttons are then re-highlighted to match.
        /// </summary>
        public async Task GetRoomLightLevelValue()
        {
            if (IsBusy)
                return;
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    IsBusy = true;
                    var result = await _roomControlServices.GetCurrentBMSRoomLightLevelAsync();
                    if (result != null)
                    {
                        if (result.Value == null)
                        {
                            TemperatureValue = 0;
                        }
                        else
                        {
                            TemperatureValue=float.Parse(result.Value);
                        }
                        // Runs only for a non-null result, so a failed read leaves the button
                        // highlight as MeetingRoomDropDownMethod set it.
                        AdjustBrightnessButtons(TemperatureValue);
                    }
                    IsBusy = false;
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
                IsBusy = false;
            }
        }
        /// <summary>
        /// Fetches lighting details for the selected entity room into selectedLightingRoomData; a
        /// null result keeps any earlier details.
        /// </summary>
        public async Task GetEnlightaedRoomDetails()
        {
            
            if (IsBusy)
                return;
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    IsBusy = true;
                    LightingRoomModel lightingRoomModel = new LightingRoomModel();
                    lightingRoomModel.RoomName = BulletinAppData.GetInstance.SelectedEntityRoom;
                    var result = await _roomControlServices.GetEnlightedRoomDetailsAsync(lightingRoomModel);
                    if (result != null)
                    {
                        selectedLightingRoomData = result;
                    }
                    IsBusy = false;
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
                IsBusy = false;
            }
        }
        /// <summary>
        /// Handles a brightness button tap by taking the button's preset level and sending it as
        /// the room's light level.
        /// </summary>
        public async Task SetBMSRoomDetails(LightButtons obj)
        {
            if (IsBusy)
                return;
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    IsBusy = true;
                    SetLigthingValueModel data = new SetLigthingValueModel();
                    data.RoomName = BulletinAppData.GetInstance.SelectedRoom;
                    if (selectedLightingRoomData!=null&& selectedLightingRoomData.responseData.Group!=null)
                    {
                        data.GroupName = "";
                    }
                    // Must run before the request is built, because it sets TemperatureValue to
                    // the tapped button's preset and highlights it.
                    LightButtonAction(obj);
                    // Convert.ToInt32 rounds a float to the nearest whole number, with halves
                    // going to the even neighbor: 33.5 gives 34 and 60.7 gives 61, while Value
                    // keeps the text "33.5".
                    data.DimValue = Convert.ToInt32(TemperatureValue);
                    data.Value = TemperatureValue.ToString();
                    data.ColorTuneValue = 0;
                    data.Scene = "";
                    data.Command = "Dim";
                    // A level of zero, which button 0 produces, switches the command to "Off".
                    if (TemperatureValue==0)
                    {
                        data.Command = "Off";
                    }
                    // Overwrites the display name set earlier, so the request goes out with the
                    // entity name.
                    data.RoomName = BulletinAppData.GetInstance.SelectedEntityRoom;
                    await _roomControlServices.SetBMSLightValueAsync(data);
                    CoreAppData.GetInstance.InvokeToast(AppResources.RequestSubmittedSuccessfully);
                    IsBusy = false;
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
                IsBusy = false;
            }
        }
        /// <summary>
        /// Maps brightness button ids to preset levels: 0 to 0, 1 to 33.5, 2 to 60.7 and 3 to 95;
        /// any other id leaves TemperatureValue unchanged but still updates the highlight.
        /// </summary>
        public void LightButtonAction(LightButtons btn)
        {
            switch (btn.Id)
            {
                case 0:
                    TemperatureValue = 0;
                    break;
                case 1:
                    TemperatureValue = 33.5f;
                    break;
                case 2:
                    TemperatureValue = 60.7f;
                    break;
                case 3:
                    TemperatureValue = 95;
                    break;  
            }
            ModifyButton(btn.Id, BrightnessSpeedsButtons);
        }
        /// <summary>
        /// Chooses the brightness button for a level: above 20 up to 47.5 gives 1, above 47.5 up to
        /// 71.25 gives 2, and above 71.25 gives 3; the presets 33.5, 60.7 and 95 therefore map back
        /// to buttons 1, 2 and 3.
        /// </summary>
        public void AdjustBrightnessButtons(double value)
        {
            // Button 1 is the default when no branch below changes it.
            int id = 1;
            if (value==0 && value<=20)
            {
                id = 0;
            }
            else if (value>20 && value<=47.5)
            {
                id = 1;
            }
            else if (value > 47.5 && value <= 71.25)
            {
                id = 2;
            }
            else if (value > 71.25)
            {
                id = 3;
            }
            ModifyButton(id, BrightnessSpeedsButtons);
        }
        /// <summary>
        /// Sends the current TemperatureValue as the light level with the same rules as
        /// SetBMSRoomDetails, but without a preset, so the level is sent as it stands.
        /// </summary>
        private async Task SetLightSliderAction()
        {
            
            if (IsBusy)
                return;
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    IsBusy = true;
                    SetLigthingValueModel data = new SetLigthingValueModel();
                    data.RoomName = BulletinAppData.GetInstance.SelectedRoom;
                    if (selectedLightingRoomData != null && selectedLightingRoomData.responseData.Group != null)
                    {
                        data.GroupName = "";
                    }
                    data.DimValue = Convert.ToInt32(TemperatureValue);
                    data.ColorTuneValue = 0;
                    data.Scene = "";
                    data.Value = TemperatureValue.ToString();
                    data.Command = "Dim";
                    if (TemperatureValue == 0)
                    {
                        data.Command = "Off";
                    }
                    // Highlights the preset band the sent level falls in, so a level of 50
                    // highlights button 2.
                    AdjustBrightnessButtons(TemperatureValue);
                    data.RoomName = BulletinAppData.GetInstance.SelectedEntityRoom;
                    await _roomControlServices.SetBMSLightValueAsync(data);
                    CoreAppData.GetInstance.InvokeToast(AppResources.RequestSubmittedSuccessfully);
                    IsBusy = false;
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
                IsBusy = false;
            }
        }
        #endregion
    }
}
