namespace jalvoVan.ParkAndRide.ViewModels.DeskControl
{
    using jalvoVan.Core;
    using jalvoVan.Core.Models;
    using jalvoVan.Core.Resources;
    using jalvoVan.Core.ViewModels;
    using jalvoVan.ParkAndRide.Models.DeskControl;
    using jalvoVan.ParkAndRide.Services;
    using jalvoVan.ParkAndRide.Views;
    using jalvoVan.ParkAndRide.Views.DeskControl;
    using jalvoVan.Services;
    using Prism.Commands;
    using Prism.Navigation;
    using Rg.Plugins.Popup.Services;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Threading.Tasks;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using CustomException = jalvoVan.Core.CustomException;
    /// <summary>
    /// Shared state and actions for desk control screens: the favourite desk list, the desk
    /// configuration, light button highlighting, default-desk and favourite changes, and navigation
    /// to controlling other desks.
    /// </summary>
    public class BaseDeskControl : ViewModelBase
    {
        /// <summary>
        /// The eWC services
        /// </summary>
        public readonly IEwcServices _eWCServices;

        /// <summary>
        /// The main view
        /// </summary>
        private bool _mainView;

        /// <summary>
        /// Gets or sets a value indicating whether [show shimmer].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [show shimmer]; otherwise, <c>false</c>.
        /// </value>
        public bool ShowShimmer { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [main view].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [main view]; otherwise, <c>false</c>.
        /// </value>
        public bool MainView
        {
            get { return _mainView; }
            set
            {
                _mainView = value;
                RaisePropertyChanged(nameof(MainView));
            }
        }

        /// <summary>
        /// The default visible
        /// </summary>
        private bool _isDefaultVisible;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is default visible.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is default visible; otherwise, <c>false</c>.
        /// </value>
        public bool IsDefaultVisible { get => _isDefaultVisible; set { _isDefaultVisible = value; RaisePropertyChanged(nameof(IsDefaultVisible)); } }

        /// <summary>
        /// The floor label
        /// </summary>
        private string _floorLabel;

        /// <summary>
        /// Gets or sets the floor label.
        /// </summary>
        /// <value>
        /// The floor label.
        /// </value>
        public string FloorLabel { get => _floorLabel; set { _floorLabel = value; RaisePropertyChanged(nameof(FloorLabel)); } }

        /// <summary>
        /// The workspace label
        /// </summary>
        private string _workspaceLabel;

        /// <summary>
        /// Gets or sets the workspace label.
        /// </summary>
        /// <value>
        /// The workspace label.
        /// </value>
        public string WorkspaceLabel { get => _workspaceLabel; set { _workspaceLabel = value; RaisePropertyChanged(nameof(WorkspaceLabel)); } }

        /// <summary>
        /// The cubicle label
        /// </summary>
        private string _cubicleLabel;

        /// <summary>
        /// Gets or sets the cubicle label.
        /// </summary>
        /// <value>
        /// The cubicle label.
        /// </value>
        public string CubicleLabel { get => _cubicleLabel; set { _cubicleLabel = value; RaisePropertyChanged(nameof(CubicleLabel)); } }

        /// <summary>
        /// The temperature value
        /// </summary>
        private string _temparatureValueText;

        /// <summary>
        /// Gets or sets the name of the temperature value.
        /// </summary>
        /// <value>
        /// The name of the temperature value.
        /// </value>
        public string TemparatureValueText
        {
            get
            {
                return _temparatureValueText;
            }
            set
            {
                _temparatureValueText = value;
                RaisePropertyChanged(nameof(TemparatureValueText));
            }
        }

        /// <summary>
        /// The user name
        /// </summary>
        private string _userName;

        /// <summary>
        /// Gets or sets the name of the user.
        /// </summary>
        /// <value>
        /// The name of the user.
        /// </value>
        public string UserName
        {
            get { return _userName; }
            set
            {
                _userName = value;
                RaisePropertyChanged(nameof(UserName));
            }
        }

        /// <summary>
        /// The can set temperature
        /// </summary>
        private bool _canSetTemperature;

        /// <summary>
        /// Gets or sets a value indicating whether the temperature can be set.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the temperature can be set; otherwise, <c>false</c>.
        /// </value>
        public bool CanSetTemperature { get => _canSetTemperature; set { _canSetTemperature = value; RaisePropertyChanged(nameof(CanSetTemperature)); } }

        /// <summary>
        /// The temperature color
        /// </summary>
        private Color _temperatureColor;

        /// <summary>
        /// Gets or sets the color of the temperature.
        /// </summary>
        /// <value>
        /// The color of the temperature.
        /// </value>
        public Color TemperatureColor { get => _temperatureColor; set { _temperatureColor = value; RaisePropertyChanged(nameof(TemperatureColor)); } }

        /// <summary>
        /// The is temperature visible
        /// </summary>
        private bool _isTemperatureVisible;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is temperature visible.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is temperature visible; otherwise, <c>false</c>.
        /// </value>
        public bool IsTemperatureVisible
        {
            get => _isTemperatureVisible;
            set
            {
                _isTemperatureVisible = value;
                RaisePropertyChanged(nameof(IsTemperatureVisible));
            }
        }

        /// <summary>
        /// The is floating button visible
        /// </summary>
        private bool _isFloatingButtonVisible = true;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is floating button visible.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is floating button visible; otherwise, <c>false</c>.
        /// </value>
        public bool IsFloatingButtonVisible { get => _isFloatingButtonVisible; set { _isFloatingButtonVisible = value; RaisePropertyChanged(nameof(IsFloatingButtonVisible)); } }

        /// <summary>
        /// The can navigate
        /// </summary>
        private bool _canNavigate = true;

        /// <summary>
        /// Gets or sets a value indicating whether this instance can navigate.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance can navigate; otherwise, <c>false</c>.
        /// </value>
        public bool CanNavigate
        {
            get { return _canNavigate; }
            set
            {
                _canNavigate = value;
                // On UWP no change notification is raised. Bindings and ExpandDeskCommand's
                // ObservesCanExecute therefore don't see this flag toggle there.
                if (Device.RuntimePlatform != Device.UWP)
                    RaisePropertyChanged(nameof(CanNavigate));
            }
        }

        /// <summary>
        /// The is change default visible
        /// </summary>
        private bool _isChangeDefaultVisible;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is change default visible.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is change default visible; otherwise, <c>false</c>.
        /// </value>
        public bool IsChangeDefaultVisible
        {
            get => _isChangeDefaultVisible;
            set
            {
                _isChangeDefaultVisible = value;
                RaisePropertyChanged(nameof(IsChangeDefaultVisible));
            }
        }

        /// <summary>
        /// Gets or sets the color buttons.
        /// </summary>
        /// <value>
        /// The color buttons.
        /// </value>
        public ObservableCollection<LightButtons> ColorButtons { get; set; } = new ObservableCollection<LightButtons>();

        /// <summary>
        /// Gets or sets the brightness buttons.
        /// </summary>
        /// <value>
        /// The brightness buttons.
        /// </value>
        public ObservableCollection<LightButtons> BrightnessButtons { get; set; } = new ObservableCollection<LightButtons>();

        /// <summary>
        /// The new desk collection
        /// </summary>
        private ObservableCollection<EwcModel> _newDeskCollection = new ObservableCollection<EwcModel>();

        /// <summary>
        /// Gets or sets the new desk collection.
        /// </summary>
        /// <value>
        /// The new desk collection.
        /// </value>
        public ObservableCollection<EwcModel> NewDeskCollection { get => _newDeskCollection; set { _newDeskCollection = value; RaisePropertyChanged(nameof(NewDeskCollection)); } }

        /// <summary>
        /// Gets or sets the desk configuration.
        /// </summary>
        /// <value>
        /// The desk configuration.
        /// </value>
        public DeskConfig DeskConfiguration { get; set; } = new DeskConfig();

        /// <summary>
        /// Gets or sets the user fav desk list.
        /// </summary>
        /// <value>
        /// The user fav desk list.
        /// </value>
        public List<EwcModel> UserFavDeskList { get; set; } = new List<EwcModel>();

        /// <summary>
        /// Gets or sets the ewc post object.
        /// </summary>
        /// <value>
        /// The ewc post object.
        /// </value>
        public EwcPostModel EWCPostObj { get; set; }

        /// <summary>
        /// Gets the light color total.
        /// </summary>
        /// <value>
        /// The light color total.
        /// </value>
        public int LightColorTotal => 7100;

        /// <summary>
        /// Gets or sets the temparature command.
        /// </summary>
        /// <value>
        /// The temparature command.
        /// </value>
        public System.Windows.Input.ICommand TemparatureCommand { get; set; }

        /// <summary>
        /// Gets or sets the modify light level command.
        /// </summary>
        /// <value>
        /// The modify light level command.
        /// </value>
        public System.Windows.Input.ICommand ModifyLightLevelCommand { get; set; }

        /// <summary>
        /// Gets or sets the modify light color command.
        /// </summary>
        /// <value>
        /// The modify light color command.
        /// </value>
        public System.Windows.Input.ICommand ModifyLightColorCommand { get; set; }

        /// <summary>
        /// Gets or sets the light button command.
        /// </summary>
        /// <value>
        /// The light button command.
        /// </value>
        public System.Windows.Input.ICommand LightButtonCommand { get; set; }

        /// <summary>
        /// Gets the expand desk command.
        /// </summary>
        /// <value>
        /// The expand desk command.
        /// </value>
        public System.Windows.Input.ICommand ExpandDeskCommand { get; private set; }

        /// <summary>
        /// Gets or sets the change default command.
        /// </summary>
        /// <value>
        /// The change default command.
        /// </value>
        public System.Windows.Input.ICommand ChangeDefaultCommand { get; set; }

        /// <summary>
        /// Gets or sets the delete fav desk command.
        /// </summary>
        /// <value>
        /// The delete fav desk command.
        /// </value>
        public System.Windows.Input.ICommand DeleteFavDeskCommand { get; set; }

        /// <summary>
        /// Gets or sets the edit fav desk command.
        /// </summary>
        /// <value>
        /// The edit fav desk command.
        /// </value>
        public System.Windows.Input.ICommand EditFavDeskCommand { get; set; }

        /// <summary>
        /// Gets or sets the control others command.
        /// </summary>
        /// <value>
        /// The control others command.
        /// </value>
        public System.Windows.Input.ICommand ControlOthersCommand { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseDeskControl"/> class.
        /// </summary>
        /// <param name="navigationService">The navigation service.</param>
        /// <param name="eWCServices">The e WC services.</param>
        public BaseDeskControl(INavigationService navigationService, IEwcServices eWCServices)
        : base(navigationService)
        {
            _eWCServices = eWCServices;
            UserName = AppResources.HeyLabel + AppData.UserName;
            TemparatureValueText = string.Empty;
            TemperatureColor = Color.Transparent;
            IsTemperatureVisible = false;
            CanSetTemperature = true;

            // ObservesCanExecute re-evaluates CanExecute when CanNavigate raises PropertyChanged.
            // The command is disabled while a navigation or expand is in progress.
            ExpandDeskCommand = new DelegateCommand<EwcModel>(x => ExpandDeskAction(x)).ObservesCanExecute(() => CanNavigate);

            // Guests never get the floating button.
            if (CoreAppData.IsGuest)
            {
                IsFloatingButtonVisible = false;
            }
        }

        /// <summary>
        /// Posts the ewc change.
        /// </summary>
        /// <param name="eWC">The ew c.</param>
        /// <param name="ewcPost">The ewc post.</param>
        /// <returns></returns>
        public async Task PostEwcChange(EwcType eWC, EwcPostModel ewcPost)
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    // Converts the UI-side colour value back to the device base, the inverse of
                    // AdjustDeskLight. For example, 3000 is sent as "4100". The "#" format drops
                    // decimals, and a result of 0 gives an empty string. ewcPost is changed in
                    // place, so posting the same object twice inverts it back. A null level counts
                    // as 0, giving "7100".
                    if (ewcPost.LightColorLevel != string.Empty)
                    {
                        ewcPost.LightColorLevel = (LightColorTotal - Convert.ToDouble(ewcPost.LightColorLevel)).ToString("#"); // this is mainly for changing the light color values to correct base
                    }

                    // Uses the "EmailID" preference, falling back to CoreAppData.EmailId when it
                    // is not stored.
                    ewcPost.EmailId = Preferences.Get("EmailID", CoreAppData.EmailId);
                    EwcPostModel res = await _eWCServices.Change(eWC, ewcPost);
                    // A null result ends silently, with no toast.
                    if (res == null)
                    {
                        return;
                    }

                    // Server text is shown when present; otherwise the generic success text is
                    // shown.
                    string msg = string.IsNullOrEmpty(res.Data.Data) ? AppResources.RequestSubmittedSuccessfully : res.Data.Data;
                    CoreAppData.GetInstance.InvokeToast(msg);
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
            }
            catch (Exception ex)
            {
                CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Controls the others command action.
        /// </summary>
        /// <param name="ewcObject">The ewc object.</param>
        /// <param name="userFavList">The user fav list.</param>
        /// <param name="isLight">if set to <c>true</c> [is light].</param>
        /// <param name="isNew">if set to <c>true</c> [is new].</param>
        public async Task ControlOthersCommandAction(EwcPostModel ewcObject, List<EwcModel> userFavList, bool isLight, bool isNew = false)
        {
            // Blocks ExpandDeskCommand while navigation is pending. It is restored after
            // NavigateAsync returns.
            CanNavigate = false;
            NavigationParameters navigationParams = new NavigationParameters();
            // Allocation details are sent only from the main view, for an existing desk and not a
            // new one. Every other case sends DeskAllocated = false alone.
            if (MainView && ewcObject != null && !isNew)
            {
                navigationParams.Add("DeskAllocated", true);
                navigationParams.Add("FloorAllocated", ewcObject.EntityId);
                navigationParams.Add("WorkspaceAllocated", ewcObject.WorkspaceName);
                navigationParams.Add("CubeAllocated", ewcObject.CubicNumber);
            }
            else
            {
                navigationParams.Add("DeskAllocated", false);
            }

            if (isLight)
            {
                navigationParams.Add("IsLightControl", true);
            }

            // An empty list is not passed at all, so the key is absent rather than holding an
            // empty list.
            if (userFavList.Count > 0)
            {
                navigationParams.Add("UserFavDeskList", userFavList);
            }

            // Brightness and colour flags always come from the current DeskConfiguration, even
            // when it is still the default instance.
            navigationParams.Add("IsBrightnessEnabled", DeskConfiguration.BrightnessEnable);
            navigationParams.Add("IsColorEnabled", DeskConfiguration.ColorEnable);
            if (ewcObject != null)
            {
                navigationParams.Add("EwcObject", ewcObject);
            }

            // IsNewEwcEnabled is added only when there is also an object to carry.
            if (isNew && ewcObject != null)
            {
                navigationParams.Add("IsNewEwcEnabled", isNew);
            }

            await NavigationService.NavigateAsync(NavData.OthersDeskControl, navigationParams);
            CanNavigate = true;
        }

        /// <summary>
        /// Gets the color buttons.
        /// </summary>
        /// <returns></returns>
        public static ObservableCollection<LightButtons> GetColorButtons()
        {
            // Returns a fresh collection on every call, so desks don't share selection state.
            // ModifyButton matches buttons by Name, not Id, so these names must be the same
            // AppResources strings that AdjustColorButtons picks.
            return new ObservableCollection<LightButtons>()
            {
                new LightButtons
                {
                    Id = 4, // key used for light color
                    Name = AppResources.White, // display label
                    BgColor = ColorCode.Instance.WhiteColor, // background color
                    TextColor = ColorCode.Instance.BlackColor, // text color
                    BorderColor = ColorCode.Instance.GrayColor, // Border color
                    IsSelected = false, // if it is selected or not
                },
                new LightButtons
                {
                    Id = 5, // key used for light color
                    Name = AppResources.Sunset, // display label
                    BgColor = ColorCode.Instance.WhiteColor, // background color
                    TextColor = ColorCode.Instance.BlackColor, // text color
                    BorderColor = ColorCode.Instance.GrayColor, // Border color
                    IsSelected = false, // if it is selected or not
                },
                new LightButtons
                {
                    Id = 6, // key used for light color
                    Name = AppResources.Daylight, // display label
                    BgColor = ColorCode.Instance.WhiteColor, // background color
                    TextColor = ColorCode.Instance.BlackColor, // text color
                    BorderColor = ColorCode.Instance.GrayColor, // Border color
                    IsSelected = false, // if it is selected or not
                },
                new LightButtons
                {
                    Id = 7, // key used for light color
                    Name = AppResources.Yellow, // display label
                    BgColor = ColorCode.Instance.WhiteColor, // background color
                    TextColor = ColorCode.Instance.BlackColor, // text color
                    BorderColor = ColorCode.Instance.GrayColor, // Border color
                    IsSelected = false, // if it is selected or not
                },
            };
        }

        /// <summary>
        /// Adjusts the brightness buttons.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="buttons">The buttons.</param>
        public void AdjustBrightnessButtons(double value, ObservableCollection<LightButtons> buttons = null)
        {
            string colorButton;
            // Bands: 0 is Off, (20, 47.5] Dim, (47.5, 71.25] Bright, above 71.25 Brightest. For
            // example, 50 gives Bright, while 15 or a negative value gives NoValue, which leaves
            // every button unhighlighted. buttons must be non-null despite the default, because
            // ModifyButton enumerates it.
            if (value == 0)
            {
                colorButton = AppResources.Off; // Key used for light level
            }
            else if (value > 20 && value <= 47.5)
            {
                colorButton = AppResources.Dim; // Key used for light level
            }
            else if (value > 47.5 && value <= 71.25)
            {
                colorButton = AppResources.Bright; // Key used for light level
            }
            else if (value > 71.25)
            {
                colorButton = AppResources.Brightest; // Key used for light level
            }
            else
            {
                colorButton = AppResources.NoValue; // Key used for everything else
            }

            ModifyButton(colorButton, buttons);
        }

        /// <summary>
        /// Adjusts the color buttons.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="buttons">The buttons.</param>
        public void AdjustColorButtons(double value, ObservableCollection<LightButtons> buttons = null)
        {
            string colorLevel;
            // Bands work on the already inverted value: [2600, 3010] White, (3010, 3550] Sunset,
            // (3550, 4025] Daylight, above 4025 Yellow, below 2600 NoValue. For example, a raw
            // 4100 becomes 3000, which is White.
            if (value >= 2600 && value <= 3010)
            {
                colorLevel = AppResources.White; // Key used for light level
            }
            else if (value > 3010 && value <= 3550)
            {
                colorLevel = AppResources.Sunset; // Key used for light level
            }
            else if (value > 3550 && value <= 4025)
            {
                colorLevel = AppResources.Daylight; // Key used for light level
            }
            else if (value > 4025)
            {
                colorLevel = AppResources.Yellow; // Key used for light level
            }
            else
            {
                colorLevel = AppResources.NoValue; // Key used for everything else
            }

            ModifyButton(colorLevel, buttons);
        }

        /// <summary>
        /// Modifies the button.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="buttons">The buttons.</param>
        private void ModifyButton(string id, ObservableCollection<LightButtons> buttons)
        {
            // Exactly the buttons whose Name equals id are highlighted, and every other button is
            // reset. When nothing matches, all are reset. The comparison is ordinal and
            // case-sensitive.
            foreach (var button in buttons)
            {
                if (button.Name == id)
                {
                    button.BorderColor = ColorCode.Instance.DarkBlueColor;
                    button.BgColor = ColorCode.Instance.LightVioletColor;
                    button.TextColor = ColorCode.Instance.WhiteColor;
                }
                else
                {
                    button.BorderColor = ColorCode.Instance.GrayColor;
                    button.BgColor = ColorCode.Instance.WhiteColor;
                    button.TextColor = ColorCode.Instance.BlackColor;
                }
            }
        }

        /// <summary>
        /// Gets the desk information.
        /// </summary>
        /// <param name="isLight">if set to <c>true</c> [is light].</param>
        public async Task GetDeskInformation(bool isLight)
        {
            IsBusy = true;
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                // Placeholders are shown first, and the fetch starts only after a fixed one-second
                // delay, so the shimmer lasts at least that long.
                LoadPlaceHolderData();
                await Task.Delay(1000);
                try
                {
                    EwcMeta res = await _eWCServices.GetExtendedDeskDetails();
                    // Returning here still runs the finally block, which clears ShowShimmer and
                    // IsBusy.
                    if (res == null)
                    {
                        return;
                    }

                    if (res.Data.Count > 0)
                    {
                        MainView = true;
                        IsDefaultVisible = false;
                        // UserFavDeskList and res.Data are the same list instance. The reordering
                        // in AddNewDesksToCollection therefore also reorders UserFavDeskList.
                        UserFavDeskList = res.Data;
                        DeskConfiguration = res.Config;
                        // Wrapped in a new collection so the NewDeskCollection setter raises a
                        // change.
                        NewDeskCollection = new ObservableCollection<EwcModel>(AddNewDesksToCollection(res, isLight));
                    }
                    else
                    {
                        // The previous configuration is kept when the response carries none.
                        if (res.Config != null)
                        {
                            DeskConfiguration = res.Config;
                        }

                        MainView = false;
                        IsDefaultVisible = true;
                        UserFavDeskList = new List<EwcModel>();
                    }
                }
                catch (Exception ex)
                {
                    CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
                    // Reset so later navigation doesn't pass a stale favourite list.
                    UserFavDeskList = new List<EwcModel>();
                }
                finally
                {
                    ShowShimmer = false;
                    IsBusy = false;
                }
            }
            else
            {
                CoreAppData.GetInstance.NoConnectivityAlert();
                // This branch is outside the try, so it has to clear IsBusy itself.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Adds the new desks to collection.
        /// </summary>
        /// <param name="res">The res.</param>
        /// <param name="isLight">if set to <c>true</c> [is light].</param>
        /// <returns></returns>
        public List<EwcModel> AddNewDesksToCollection(EwcMeta res, bool isLight)
        {
            NewDeskCollection.Clear();
            EwcModel desk = null;
            foreach (var item in res.Data)
            {
                item.IsLight = isLight;
                item.IsBrightSliderVisible = res.Config.BrightnessEnable;
                item.IsColorSliderVisible = res.Config.ColorEnable;
                // Only an empty string is replaced; a null ACLevel is kept.
                if (item.ACLevel == string.Empty)
                {
                    item.ACLevel = "20";
                }

                // A desk with DeskLocationMapId 0 cannot be edited.
                item.IsEditable = item.DeskLocationMapId != 0;
                AdjustDeskLight(isLight, item);
                // If several desks are flagged default, the last one wins.
                if (item.IsDefault)
                {
                    desk = item;
                }
            }

            // Changing the default is offered for two or more desks, or for a single desk that has
            // a location map id.
            if (res.Data.Count == 1 && res.Data[0].DeskLocationMapId != 0)
            {
                IsChangeDefaultVisible = true;
            }
            else
            {
                IsChangeDefaultVisible = res.Data.Count > 1;
            }

            // The default desk is moved to the front, which is the desk EWCPostObj is built from
            // below.
            if (desk != null)
            {
                res.Data.Remove(desk);
                res.Data.Insert(0, desk);
            }

            // Requires a non-empty res.Data. GetDeskInformation calls this only when Count > 0.
            EWCPostObj = new EwcPostModel(res.Data[0]);
            return res.Data;
        }

        /// <summary>
        /// Adjusts the desk light.
        /// </summary>
        /// <param name="isLight">if set to <c>true</c> [is light].</param>
        /// <param name="desk">The desk.</param>
        private void AdjustDeskLight(bool isLight, EwcModel desk)
        {
            if (isLight)
            {
                // A null level converts to 0 and selects Off. Non-numeric text throws
                // FormatException to the caller's catch.
                if (desk.LightLevel != string.Empty)
                {
                    AdjustBrightnessButtons(Convert.ToDouble(desk.LightLevel), desk.BrightnessButtons);
                }

                if (desk.LightColorLevel != string.Empty)
                {
                    // For example, a received 4100 is stored and shown as 3000. PostEwcChange
                    // applies the same subtraction to send 4100 again.
                    double valueForButton = LightColorTotal - Convert.ToDouble(desk.LightColorLevel); // modifying the value for color light buttons
                    desk.LightColorLevel = valueForButton.ToString(); // modifying the value for the recieved value for better UI. Note the value shouldnt be modified before
                    AdjustColorButtons(valueForButton, desk.ColorButtons);
                }
            }
        }

        /// <summary>
        /// Expands the desk action.
        /// </summary>
        /// <param name="deskCard">The desk card.</param>
        public void ExpandDeskAction(EwcModel deskCard)
        {
            CanNavigate = false;
            if (deskCard == null)
            {
                CanNavigate = true;
                return;
            }

            // Accordion behaviour: the tapped card toggles and every other card collapses. Cards
            // are matched by CubicNumber, so desks sharing a number toggle together. The
            // collection is replaced so the list is notified of the change.
            List<EwcModel> collection = new List<EwcModel>(NewDeskCollection);
            foreach (var item in collection)
            {
                if (item.CubicNumber == deskCard.CubicNumber)
                {
                    item.IsExpanded = !item.IsExpanded;
                }
                else
                {
                    item.IsExpanded = false;
                }
            }

            NewDeskCollection = new ObservableCollection<EwcModel>(collection);
            CanNavigate = true;
        }

        /// <summary>
        /// Changes the default action.
        /// </summary>
        /// <param name="evm">The evm.</param>
        /// <param name="lvm">The lvm.</param>
        public async Task ChangeDefaultAction(EnvironmentViewModel evm, LightingViewModel lvm)
        {
            // Ignored while placeholder rows are shown.
            if (!ShowShimmer)
            {
                CanNavigate = false;
                FavDeskPicker popup = new FavDeskPicker(NewDeskCollection, evm, lvm);
                // The picker gets the live collection and both view models so it can trigger the
                // refresh after a change.
                await PopupNavigation.Instance.PushAsync(popup, true);
                CanNavigate = true;
            }
        }

        /// <summary>
        /// Updates the default desk asynchronous.
        /// </summary>
        /// <param name="favDesk">The fav desk.</param>
        /// <param name="evm">The evm.</param>
        /// <param name="lvm">The lvm.</param>
        public async Task UpdateDefaultDeskAsync(EwcModel favDesk, EnvironmentViewModel evm, LightingViewModel lvm)
        {
            IsBusy = true;
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                try
                {
                    FavDeskWrap favWrapper = new FavDeskWrap()
                    {
                        DeskLocationMapId = favDesk.DeskLocationMapId,
                        BuildingId = CoreAppData.BuildingId,
                        EmailId = Preferences.Get("EmailID", CoreAppData.EmailId),
                    };

                    FavDeskWrap res = await _eWCServices.UpdateDefaultDeskLocation(favWrapper);
                    // The outcome is handled later on the main thread, outside this try. IsBusy is
                    // cleared below without waiting for it.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (res.Code == HttpResponseCode.Instance.Success)
                        {
                            CoreAppData.GetInstance.InvokeToast(AppResources.DefaultDeskChanged);
                            // Refreshes whichever screen supplied its view model, preferring evm
                            // when both are given.
                            if (evm != null)
                            {
                                await evm.GetEntities(false);
                            }
                            else if (lvm != null)
                            {
                                await lvm.GetDeskInformation(true);
                            }
                        }
                        else
                        {
                            CoreAppData.GetInstance.InvokeToast(AppResources.CouldntChangeDesk);
                        }
                    });
                }
                catch (Exception ex)
                {
                    CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
                    IsBusy = false;
                }
            }
            else
            {
                CoreAppData.GetInstance.NoConnectivityAlert();
            }

            IsBusy = false;
        }

        /// <summary>
        /// Deletes the fav desk action.
        /// </summary>
        /// <param name="desk">The desk.</param>
        /// <param name="evm">The evm.</param>
        /// <param name="lvm">The lvm.</param>
        public async Task DeleteFavDeskAction(EwcModel desk, EnvironmentViewModel evm, LightingViewModel lvm)
        {
            CanNavigate = false;
            // The popup's callback receives the user's choice. Nothing opens while busy.
            if (!IsBusy)
            {
                DeleteFavDeskPopUp deletePopUp = new DeleteFavDeskPopUp(async x =>
                {
                    await RemoveFavDesk(x, desk, evm, lvm);
                });

                await PopupNavigation.Instance.PushAsync(deletePopUp, true);
            }

            // Restored once the popup is shown, not after the user answers.
            CanNavigate = true;
        }

        /// <summary>
        /// Removes the fav desk.
        /// </summary>
        /// <param name="proceed">if set to <c>true</c> [proceed].</param>
        /// <param name="desk">The desk.</param>
        /// <param name="evm">The evm.</param>
        /// <param name="lvm">The lvm.</param>
        private async Task RemoveFavDesk(bool proceed, EwcModel desk, EnvironmentViewModel evm, LightingViewModel lvm)
        {
            // A false answer does nothing.
            if (proceed)
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    IsBusy = true;
                    try
                    {
                        DeskMap deskMap = new DeskMap
                        {
                            DeskLocationMapId = desk.DeskLocationMapId,
                        };
                        var res = await _eWCServices.DeleteFavoriteDeskLocation(deskMap);
                        if (res.Code == HttpResponseCode.Instance.Success)
                        {
                            CoreAppData.GetInstance.InvokeToast(AppResources.RemovedDeskFromFavorites);
                            if (evm != null)
                            {
                                await evm.GetEntities(false);
                            }
                            else if (lvm != null)
                            {
                                await lvm.GetDeskInformation(true);
                            }
                        }
                        else
                        {
                            CoreAppData.GetInstance.InvokeToast(AppResources.CouldntDeleteDesk);
                        }
                    }
                    catch (Exception ex)
                    {
                        CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
            }
        }

        /// <summary>
        /// Edits the fav desk action.
        /// </summary>
        /// <param name="desk">The desk.</param>
        /// <param name="isLight">if set to <c>true</c> [is light].</param>
        public async Task EditFavDeskAction(EwcModel desk, bool isLight)
        {
            CanNavigate = false;
            EwcPostModel ewcReq = new EwcPostModel(desk);
            // isNew is false, so allocation details are sent whenever MainView is true.
            await ControlOthersCommandAction(ewcReq, UserFavDeskList, isLight, false);
            CanNavigate = true;
        }

        /// <summary>
        /// Loads the place holder data.
        /// </summary>
        private void LoadPlaceHolderData()
        {
            ShowShimmer = true;
            string placeHolderText = "xxxxxxxxxxxxx";
            NewDeskCollection = new ObservableCollection<EwcModel>();
            // Shows the list area rather than the default view while the three shimmer rows load.
            MainView = true;
            IsDefaultVisible = false;
            for (int i = 0; i < 3; i++)
            {
                EwcModel ewc = new EwcModel
                {
                    CubicNumber = placeHolderText,
                    ShowShimmer = true,
                    IsDefault = false,
                    DeskLocationMapId = 1,
                };

                NewDeskCollection.Add(ewc);
            }
        }
    }
}
