/*
 * Backs the side menu: it loads the app's feature modules, shows the user's name and picture, and
 * builds the grouped list of menu entries. The constructor starts GroupsAction without awaiting
 * it. GroupsAction fetches the menu from the main service when online and caches the JSON in
 * Application.Current.Properties, then always rebuilds from that cache, shows blocked-user alerts
 * and filters the groups through ExtractGroupsOnClearance into Grouped. The tap, home and building
 * handlers share the App.IsHamburgerNavigated flag so that only one navigation runs at a time.
 * They also share the dataItem field, which tracks the highlighted entry. Logout runs through a
 * popup, a MessagingCenter message, device re-registration and a reset of the stored session
 * values.
 */
using jalvoVan.Bulletin.Services;
using jalvoVan.FoodAndEntertainment.Services;
using jalvoVan.Interfaces;
using jalvoVan.Models;
using jalvoVan.Services;
using jalvoVan.Views;
using jalvoVan.Views.Popups;
using Microsoft.IdentityModel.Clients.ActiveDirectory;
using Newtonsoft.Json;
using Prism.Modularity;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Services;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using jalvoVan.Core.Interfaces;
using jalvoVan.Core.Authentication;
using System.Collections;
using CarouselView.FormsPlugin.Abstractions;
using System.Timers;
using jalvoVan.MapsAndFacility.Services;
using Timer = System.Timers.Timer;
using jalvoVan.Core.Controls;
using jalvoVan.Core;
using jalvoVan.Core.ViewModels;

namespace jalvoVan.ViewModels
{
    /// <summary>
    /// Exposes menu state to the menu page; the Grouped list is what the menu shows, while
    /// GroupDetail keeps the unfiltered groups from the last response.
    /// </summary>
    public class HamburgerMenuViewModel : ViewModelBase
    {
        readonly IMainServices _MainServices;
        readonly IFoodAndDiningServices _foodAndDining;
        readonly IBulletinListServices _bulletinServices;
        readonly IMapsandFacilityServices _mapsService;

        private ObservableCollection<List<String>> _groupUserNames;

        private ObservableCollection<GroupDetails> _groupDetail;

        private ObservableCollection<string> _groupName;

        private bool _isPresented = false;

        private String _userName;
        private ImageSource _userImage;
        private string _userInitials;

        private readonly IModuleManager _moduleManager;

        /// <summary>
        /// Filtered, display-ready groups built by ExtractGroupsOnClearance or by
        /// LoadPlaceHolderData.
        /// </summary>
        private ObservableCollection<GroupedListDetails> _grouped; // observable grouped IList<GroupedListDetails>

        /// <summary>
        /// The entry currently drawn as selected; GroupUserSelectAction and HomeAction restore its
        /// unselected colours and icon before moving on.
        /// </summary>
        GroupUserDetails dataItem;

        /// <summary>
        /// Maps an entry name to its icon base name, with the two-character colour suffix removed;
        /// "_b.png" or "_w.png" is appended for the unselected or selected look.
        /// </summary>
        private readonly Dictionary<string, string> HamberIconsList;
        private string _deviceTypeText;
        private bool _isVisibleWhiteBackgroungImage;
        private readonly IPageDialogService _dialogService;
        private bool _isHamburgerEnabled;
        private bool _updateVisibility;


        public bool IsVisibleWhiteBackgroungImage
        {
            get { return _isVisibleWhiteBackgroungImage; }
            set { SetProperty(ref _isVisibleWhiteBackgroungImage, value); }
        }


        public ObservableCollection<List<String>> GroupUserNames
        {
            get { return _groupUserNames; }
            set
            {
                this.SetProperty(ref _groupUserNames, value);
            }
        }

        public ObservableCollection<GroupDetails> GroupDetail
        {
            get { return _groupDetail; }
            set
            {
                this.SetProperty(ref _groupDetail, value);
            }
        }

        public ObservableCollection<String> GroupName
        {
            get { return _groupName; }
            set
            {
                this.SetProperty(ref _groupName, value);
            }
        }

        public String UserName
        {
            get { return _userName; }
            set
            {
                this.SetProperty(ref _userName, value);
            }
        }

        public ImageSource UserImage
        {
            get { return _userImage; }
            set
            {
                // SetProperty only notifies when the value changes, so the extra notification
                // refreshes bindings even when the same image source is assigned again.
                this.SetProperty(ref _userImage, value);
                RaisePropertyChanged(nameof(UserImage));
            }
        }

        public string UserInitials
        {
            get { return _userInitials; }
            set
            {
                this.SetProperty(ref _userInitials, value);
            }
        }

        private string _buildingNameText;

        public string BuildingNameText
        {
            get { return _buildingNameText; }
            set
            {
                this.SetProperty(ref _buildingNameText, value);
            }
        }


        public bool IsPresented
        {
            get { return _isPresented; }
            set { this.SetProperty(ref _isPresented, value); }
        }
        public ObservableCollection<GroupedListDetails> Grouped
        {
            get => _grouped;
            // Unlike SetProperty, this setter notifies on every assignment, including the same
            // instance.
            set
            {
                _grouped = value;
                RaisePropertyChanged(nameof(Grouped));
            }
        }
        public string DeviceTypeText
        {
            get => _deviceTypeText;
            set
            {
                _deviceTypeText = value;
                RaisePropertyChanged(nameof(DeviceTypeText));
            }
        }
        public bool IsHamburgerEnabled
        {
            get => _isHamburgerEnabled;
            set
            {
                _isHamburgerEnabled = value;
                RaisePropertyChanged(nameof(IsHamburgerEnabled));
            }
        }

        public bool UpdateVisibility
        {
            get => _updateVisibility;
            set
            {
                _updateVisibility = value;
                RaisePropertyChanged(nameof(UpdateVisibility));
            }
        }

        public ICommand ChangeBuildingLocation { get; private set; }

        public ICommand GroupUserSelectCommand { get; private set; }

        public ICommand GroupDetailDoneCommand { get; private set; }

        public ICommand GroupDetailCancelCommand { get; private set; }

        public ICommand ChooseImageCommand { get; private set; }
        public ICommand HomeCommand { get; private set; }

        public ICommand UpdateCommand { get; private set; }

        /// <summary>
        /// Employee type from the menu response; only "EMP" keeps the guest meal voucher entry in
        /// the menu.
        /// </summary>
        private string EmpType = "";

        /// <summary>
        /// Most recent menu response, replaced by the deserialized cache copy in GroupsAction's
        /// finally block.
        /// </summary>
        public jalvoVan.Models.GroupList gropsListResult { set; get; } = new GroupList();

        /// <summary>
        /// Sets up services and user display values, then requests the menu in the background, so
        /// the constructor returns before Grouped is filled.
        /// </summary>
        public HamburgerMenuViewModel(IModuleManager moduleManager, INavigationService navigationService, IMainServices mainServices, IFoodAndDiningServices foodAndDiningServices, IBulletinListServices bulletinServices, IMapsandFacilityServices mapsService, IPageDialogService dialogService) : base(navigationService)
        {
            _dialogService = dialogService;
            BuildingNameText = jalvoVan.Core.CoreAppData.BuildingName;
            IsHamburgerEnabled = true;
            _MainServices = mainServices;
            _foodAndDining = foodAndDiningServices;
            _moduleManager = moduleManager;
            _bulletinServices = bulletinServices;
            _mapsService = mapsService;

            // The modules load before the menu request starts, and before any menu entry can
            // navigate to a page they register.
            LoadBulletinModule();

            LoadFoodAndEntertainmentModule();

            LoadParkAndRideModule();

            LoadServicesModule();

            LoadMapAndFacilities();

            LoadCoreModule();


            UserName = AppData.UserName;
            // Uses a bundled default picture when no user image is stored; UWP needs the ms-appx
            // package URI to find the asset.
            if (string.IsNullOrEmpty(AppData.UserImage))
            {
                UserImage = "Hamburgur_Profile.png";
                if (Device.RuntimePlatform == Device.UWP)
                {
                    UserImage = "ms-appx:///Assets/Hamburgur_Profile.png";
                }
            }
            else
            {
                UserImage = AppData.UserImage;
            }

            UserInitials = AppData.UserInitials;

            // The command parameter is the tapped GroupUserDetails; GroupUserSelectAction casts it
            // to that type.
            GroupUserSelectCommand = new Xamarin.Forms.Command<object>(async (x) => { GroupUserSelectAction(x); });
            ChooseImageCommand = new Xamarin.Forms.Command(async () => { await ChooseImageAction(); });

            HomeCommand = new Xamarin.Forms.Command(async () => { await HomeAction(); });

            ChangeBuildingLocation = new Xamarin.Forms.Command(async () => { await ChangeBuildingLocationAction(); });

            // Seeded with the update entry because ExtractGroupsOnClearance adds it without
            // registering an icon name.
            HamberIconsList = new Dictionary<string, string>
            {
                { "Update App","appUpdate_b.png"}
            };

            // Runs on a thread-pool task and is not awaited, so its exceptions do not reach the
            // constructor.
            Task.Run(() => GetHamburgerMenu());

            // ProfileImagePopup sends the new image path after an upload; it is stored in memory
            // and in Preferences so the picture survives restarts, and the busy indicator is
            // cleared.
            MessagingCenter.Subscribe<ProfileImagePopup, string>(this, "NotifyImageUpload", (arg1, arg2) =>
            {
                AppData.UserImage = arg2;
                Preferences.Set("UserImage", arg2);
                UserImage = AppData.UserImage;
                IsBusy = false;

            });

            string AccessToken = string.Empty;
            {
                // A null or empty token is normalised to string.Empty before it is placed in the
                // message text.
                if (CoreAppData.AccessToken == "" || CoreAppData.AccessToken == null) {
                    AccessToken = string.Empty;
                }
                else
                {
                    AccessToken = CoreAppData.AccessToken;
                }
            }
            var message = $"Hamburger constructor called.. acces token{AccessToken}";

            var properties = new Dictionary<string, string>();
            properties.Add("HamburgerMenuModelAccesstoken", message);


        }

        /// <summary>
        /// Opens the building picker unless another menu navigation is in progress; the finally
        /// block clears the flag so a failed navigation cannot lock the menu.
        /// </summary>
        async Task ChangeBuildingLocationAction()
        {
            try
            {
                if (!App.IsHamburgerNavigated)
                {
                    App.IsHamburgerNavigated = true;
                    await NavigationService.NavigateAsync(NavigationData.BuildingLocationsPagePath);
                }
            }
            catch (Exception ex)
            {
                Core.CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            finally
            {
                App.IsHamburgerNavigated = false;
            }
        }


        async Task GetHamburgerMenu()
        {
            await GroupsAction();
        }


        /// <summary>
        /// Only active users can change their picture; the popup receives the current image or the
        /// bundled default, together with the main services.
        /// </summary>
        async Task ChooseImageAction()
        {
            if (AppData.IsActiveUser)
            {
                ProfileImagePopup popup;

                if (string.IsNullOrEmpty(AppData.UserImage))
                {
                    popup = new ProfileImagePopup("Hamburgur_Profile.png", _MainServices);
                }
                else
                {
                    popup = new ProfileImagePopup(AppData.UserImage.ToString(), _MainServices);
                }

                await PopupNavigation.Instance.PushAsync(popup);
            }

        }

        private void LoadBulletinModule()
        {
            _moduleManager.LoadModule("BulletinModule");
        }

        private void LoadFoodAndEntertainmentModule()
        {
            _moduleManager.LoadModule("FoodAndEntertainmentModule");
        }

        private void LoadParkAndRideModule()
        {
            _moduleManager.LoadModule("ParkAndRideModule");
        }

        private void LoadServicesModule()
        {
            _moduleManager.LoadModule("ServicesModule");
        }

        private void LoadCoreModule()
        {
            _moduleManager.LoadModule("CoreModule");
        }
        private void LoadMapAndFacilities()
        {
            _moduleManager.LoadModule("MapsAndFacilityModule");
        }

        /// <summary>
        /// Fetches the menu and refreshes every value derived from it; the finally block is the
        /// single place where the result is applied.
        /// </summary>
        async Task GroupsAction()
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    gropsListResult = await _MainServices.GetHamburgerMenu("user");
                    // A null response returns early, but the finally block still runs and rebuilds
                    // from whatever cache an earlier call stored.
                    if (gropsListResult == null)
                    {
                        return;
                    }
                    // The cache is written only after a non-null online response, so offline
                    // starts show the last menu received.
                    Application.Current.Properties["HamburgerMenuCache"] = JsonConvert.SerializeObject(gropsListResult);
                }
                else
                {
                    // Offline, no request is made; the finally block still applies the cached menu
                    // if there is one.
                    IsBusy = false;
                    return;
                }
            }
            catch (Exception ae)
            {
                Core.CustomException.AnalyticsSingleton.GetInstance.Analyze(ae);
            }
            finally
            {
                // LogoutAction sets the cache to an empty string, so after logout this check skips
                // the stale menu.
                if (Application.Current.Properties.ContainsKey("HamburgerMenuCache") && (string)Application.Current.Properties["HamburgerMenuCache"] != "")
                {
                    string hamburgerMenu = (string)Application.Current.Properties["HamburgerMenuCache"];
                    gropsListResult = JsonConvert.DeserializeObject<GroupList>(hamburgerMenu);
                    // Both blocked checks can fire for the same response, which shows two alerts.
                    // With no accept button, closing the alert returns false, and the app is then
                    // exited through the platform ICloseApplication service if one is registered.
                    if (gropsListResult.EmployeeStatus == 0)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            var result = await _dialogService.DisplayAlertAsync(string.Empty, Core.Resources.AppResources.BlockedBody, null, Core.Resources.AppResources.CloseText);
                            if (!result)
                            {
                                DependencyService.Get<Core.Interfaces.ICloseApplication>(DependencyFetchTarget.GlobalInstance)?.ExitApplication();
                            }
                        });
                    }
                    if (!gropsListResult.IsActive)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            var result = await _dialogService.DisplayAlertAsync(string.Empty, Core.Resources.AppResources.BlockedBody, null, Core.Resources.AppResources.CloseText);
                            if (!result)
                            {
                                DependencyService.Get<Core.Interfaces.ICloseApplication>(DependencyFetchTarget.GlobalInstance)?.ExitApplication();
                            }
                        });

                    }
                    // The platform version strings are stored before the groups are filtered,
                    // because ExtractGroupsOnClearance reads them for the update check.
                    AppData.IsActiveUser = gropsListResult.IsActive;
                    CoreAppData.androidVersion = gropsListResult.androidVersion;
                    CoreAppData.windowsVersion = gropsListResult.windowsVersion;
                    CoreAppData.iOSVersion = gropsListResult.iosVersion;
                    EmpType = gropsListResult.EmployeeType;
                    GroupDetail = new ObservableCollection<GroupDetails>(gropsListResult.GroupsList);
                    Grouped = this.ExtractGroupsOnClearance(GroupDetail);
                }
                IsBusy = false;
            }
        }

        /// <summary>
        /// Builds display groups from enabled groups and enabled members. For guests it skips the
        /// CommuteAndRide group and removes it from the passed collection, which is the GroupDetail
        /// property.
        /// </summary>
        private ObservableCollection<GroupedListDetails> ExtractGroupsOnClearance(ObservableCollection<GroupDetails> groupDetail)
        {
            var items = new ObservableCollection<GroupedListDetails>();

            // The index is advanced by hand at the loop's end so it can be moved back after a
            // removal.
            for (int i = 0; i < groupDetail.Count;)
            {
                GroupDetails Items = groupDetail[i];
                // Guests never see the CommuteAndRide group, even when it is enabled.
                if (Items.IsEnabled && !(CoreAppData.IsGuest == true && Items.GroupName == Core.Resources.AppResources.CommuteAndRide))
                {
                    GroupedListDetails Group = new GroupedListDetails
                    {
                        GroupName = Items.GroupName,
                        IsSelectedImage = true
                    };

                    for (int j = 0; j < Items.GroupMember.Count;)
                    {

                        bool flag = true;

                        // A member that fails this test is skipped, but the update check below
                        // still runs for it.
                        if (Items.GroupMember[j].Name == Core.Resources.AppResources.GuestMealVoucher && EmpType != "EMP")
                        {
                            flag = false;
                        }

                        // The entry labelled WarningLabel is the logout entry; it also triggers
                        // the update check. When the build is older than the server version, an
                        // "Update App" entry is inserted just before it.
                        if (Items.GroupMember[j].Name == Core.Resources.AppResources.WarningLabel)
                        {
                            string appversion = String.Empty;

                            if (Device.RuntimePlatform == Device.Android)
                            {
                                appversion = CoreAppData.androidVersion;
                            }

                            if (Device.RuntimePlatform == Device.iOS)
                            {
                                appversion = CoreAppData.iOSVersion;
                            }

                            if (Device.RuntimePlatform == Device.UWP)
                            {
                                appversion = CoreAppData.windowsVersion;
                            }
                            // The server version string is split on '|' and only its first part is
                            // compared. For example, BuildVersion "2.3" against "2.4|x" gives 2.3
                            // < 2.4, so the update entry is added.
                            String[] val = appversion.Split(new char[] { '|' });

                            if (double.Parse(Core.CoreAppData.BuildVersion) < double.Parse(val[0]))
                            {
                                Group.Add(new GroupUserDetails { UserName = "Update App", ImageName = "appUpdate_b.png", IsSelectedImageUser = 45, TextColor = "#252525", IsDataVisible = true });
                            }
                        }

                        if (flag)
                        {
                            string typeTextNav = "1.0";

                            if (Items.GroupMember[j].IsEnabled)
                            {
                                Group.Add(new GroupUserDetails
                                {
                                    UserName = Items.GroupMember[j].Name,
                                    ImageName = Items.GroupMember[j].ImagePath,
                                    NavigationPage = Items.GroupMember[j].NavigationPage,
                                    IsSelectedImageUser = 45,
                                    IsDataVisible = true,
                                    TextColor = typeTextNav
                                });

                                // Derives the icon base from the image path by cutting at the
                                // first '.' and dropping the last two characters. For example,
                                // "food_b.png" gives "food_b" and then "food".
                                string[] Arr = Items.GroupMember[j].ImagePath.Split(new char[] { '.' });

                                var iconItem = Arr[0].Substring(0, Arr[0].Count() - 2);

                                HamberIconsList[Items.GroupMember[j].Name] = iconItem;
                            }
                        }
                        j += 1;
                    }
                    // When a guest's group is processed, the CommuteAndRide group is removed from
                    // the source list. If it sat at or before the current index, i is decremented
                    // so the later i += 1 lands on the next unvisited group. For example, i = 2
                    // and k = 0 gives i = 1, and then i = 2, which now holds the group that was at
                    // index 3.
                    if (CoreAppData.IsGuest == true)
                    {
                        for (int k = 0; k < groupDetail.Count; k++)
                        {
                            if (groupDetail[k].GroupName == Core.Resources.AppResources.CommuteAndRide)
                            {
                                groupDetail.RemoveAt(k);
                                if (k <= i)
                                {
                                    i -= 1;
                                }
                                break;
                            }
                        }
                    }

                    items.Add(Group);
                }
                i += 1;
            }

            return items;

        }
        /// <summary>
        /// Handles a tap on the main thread. On UWP it first closes the menu pane, and it ignores
        /// the tap while another menu navigation is in progress.
        /// </summary>
        private void GroupUserSelectAction(Object sender)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (Device.RuntimePlatform == Device.UWP)
                {
                    IsPresented = false;
                }
                if (!App.IsHamburgerNavigated)
                {
                    try
                    {
                        App.IsHamburgerNavigated = true;

                        // The early returns still pass through finally, so the navigation flag is
                        // cleared for logout and update taps too.
                        if (((GroupUserDetails)sender).UserName == Core.Resources.AppResources.WarningLabel)
                        {
                            await LogoutPrompt();
                            return;
                        }

                        if (((GroupUserDetails)sender).UserName == "Update App")
                        {
                            PlaystoreNavigation();
                            return;
                        }

                        // Entries with an empty NavigationPage do nothing.
                        if (((GroupUserDetails)sender).NavigationPage != string.Empty)
                        {
                            // Restores the previously selected entry to the unselected colours and
                            // the "_b" icon before the new one is highlighted.
                            if (dataItem != null)
                            {
                                dataItem.BackgroundColour = "White";
                                dataItem.SelectedTextColor = "#252525";
                                dataItem.ImageName = HamberIconsList[dataItem.UserName] + "_b.png";
                            }
                            dataItem = sender as GroupUserDetails;
                            Core.CoreAppData.HamburgerMenuTitle = dataItem.UserName;
                            dataItem.BackgroundColour = "#00AEEF";
                            dataItem.SelectedTextColor = "White";
                            dataItem.ImageName = HamberIconsList[dataItem.UserName] + "_w.png";
                            // Sets the menu-origin flags and resets the featured card lists before
                            // navigating, so the target page starts from a clean state.
                            Core.CoreAppData.IsFromHamburgerMenuPR = true;
                            Core.CoreAppData.IsHamburgerFeedbackClicked = true;
                            SmartAppData.FeatureCardsLists = new List<FeaturedCard>();
                            SmartAppData.FeatureCardsListData = new List<FeaturedCard>();
                            await NavigationService.NavigateAsync(dataItem.NavigationPage);
                        }
                    }
                    catch (Exception ex)
                    {
                        Core.CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
                    }
                    finally
                    {
                        App.IsHamburgerNavigated = false;
                    }

                }

            });
        }

        /// <summary>
        /// Sends the user to the store listing, through the platform IForceUpdate service or, on
        /// UWP, by launching a URI. It then asks IForceUpdate to close the app on every platform.
        /// </summary>
        private void PlaystoreNavigation()
        {
            if (Device.RuntimePlatform != Device.UWP)
            {
                DependencyService.Get<IForceUpdate>().OpenAppInStore();
            }
            else
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    Xamarin.Essentials.Launcher.OpenAsync(new Uri(NavigationData.Google));
                });
            }
            DependencyService.Get<IForceUpdate>().Closeapp();
        }

        /// <summary>
        /// Navigates home under the same guard flag; it un-highlights the selected entry but keeps
        /// it in dataItem.
        /// </summary>
        async Task HomeAction()
        {
            try
            {
                if (!App.IsHamburgerNavigated)
                {
                    if (Device.RuntimePlatform == Device.UWP)
                    {
                        IsPresented = false;
                    }

                    App.IsHamburgerNavigated = true;

                    if (dataItem != null)
                    {
                        dataItem.BackgroundColour = "White";
                        dataItem.SelectedTextColor = "#252525";
                        dataItem.ImageName = HamberIconsList[dataItem.UserName] + "_b.png";
                    }

                    await NavigationService.NavigateAsync(NavigationData.JustHomePage);
                }
            }
            catch (Exception ex)
            {
                Core.CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            finally
            {
                App.IsHamburgerNavigated = false;
            }

        }

        /// <summary>
        /// Unsubscribing first stops repeated prompts from stacking handlers. The handler also
        /// unsubscribes itself, so each prompt logs out at most once when a LogoutPopUp sends the
        /// message.
        /// </summary>
        async Task LogoutPrompt()
        {
            MessagingCenter.Unsubscribe<LogoutPopUp>(this, "LogoutFromIntelSmartCampus");

            MessagingCenter.Subscribe<LogoutPopUp>(this, "LogoutFromIntelSmartCampus", async (sender) =>
            {
                await LogoutAction();
                MessagingCenter.Unsubscribe<LogoutPopUp>(this, "LogoutFromIntelSmartCampus");
            });

            LogoutPopUp Logout = new LogoutPopUp("logout", string.Empty);

            await PopupNavigation.Instance.PushAsync(Logout);
        }

        /// <summary>
        /// Re-registers the device first, then clears the authentication and session data. The
        /// login page is opened in finally, so it is reached even if a clearing step throws.
        /// </summary>
        async Task LogoutAction()
        {
            try
            {
                await RegisterDeviceMethod();

                SmartAppData.IsLogout = true;

                CoreAppData.GetInstance.ClearEssentialPreferences();

                // Token clearing and cookie removal run only when an access token is present.
                if (!string.IsNullOrEmpty(GlobalSettings.Instance.AuthAccessToken))
                {
                    await AzureAuthentication.GetInstance.ClearToken();
                    GlobalSettings.Instance.AuthAccessToken = string.Empty;
                    DependencyService.Get<IAuth>().RemoveCookies();
                }

               Core.CoreAppData.IsManaged = false;

                Core.CoreAppData.IsLogout = false;

                Core.CoreAppData.FloorSelection = string.Empty;

                Core.CoreAppData.BuildingName = string.Empty;

                Core.CoreAppData.CampusId = 0;

                Core.CoreAppData.BuildingId = 0;

                Core.CoreAppData.UserID = string.Empty;

                // An empty string rather than a removed key, which GroupsAction's cache check
                // treats as no cache.
                Application.Current.Properties["HamburgerMenuCache"] = string.Empty;

                Application.Current.Properties["LunchTimeReminderSet"] = false;
                Application.Current.Properties["PreferenceReminderSet"] = false;


                Preferences.Set("IsTestUser", false);
            }
            catch (Exception ex)
            {
                Core.CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            finally
            {
                await NavigationService.NavigateAsync(NavigationData.NewLoginPageFullPath);

            }
        }

        /// <summary>
        /// Re-registers the device with user info built by RegisterUserInfoApi(true) and writes the
        /// response message to the console. Offline, it shows the no-connectivity alert on the main
        /// thread. Errors are logged, not rethrown, and IsBusy ends false on every path.
        /// </summary>
        async Task RegisterDeviceMethod()
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    IsBusy = true;

                    var user = await SmartAppData.Instance.RegisterUserInfoApi(true);

                    System.Console.WriteLine((await _MainServices.RegisterDevice(user)).Message);

                    IsBusy = false;
                    return;
                }
                else
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        CoreAppData.GetInstance.NoConnectivityAlert();
                    });
                    IsBusy = false;
                    return;
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                Core.CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Fills Grouped with 3 shimmer groups of 4 placeholder entries each, 12 entries in all, to
        /// stand in for the real menu.
        /// </summary>
        private void LoadPlaceHolderData()
        {
            string PlaceHolderText = "xxxxxxxxxxxxx";
            Grouped = new ObservableCollection<GroupedListDetails>();
            for (int i = 0; i < 3; i++)
            {
                GroupedListDetails Group = new GroupedListDetails
                {
                    GroupName = PlaceHolderText,
                    ShowShimmer = true
                };

                for (int j = 0; j < 4; j++)
                {
                    GroupUserDetails groupUser = new GroupUserDetails() { UserName = PlaceHolderText, ImageName = "image_placeholder.png", ShowShimmer = true, IsDataVisible = true };
                    Group.Add(groupUser);
                }

                Grouped.Add(Group);
            }
        }
    }
}
