/*
 * Backs a settings screen where a user turns push notifications on or off, overall and per module.
 * The constructor shows shimmering placeholder rows, then loads the saved per-module states from
 * the main services on a background task. The number of enabled modules that comes back sets the
 * master switch. Turning the master switch on checks permission (an iOS preference, or a per-user
 * flag in application properties elsewhere), registers the device and switches every module on or
 * off, while per-module switches edit single rows. Any edit marks the screen dirty through
 * IsSaveIconVisible, which SaveMyNotificationPreference needs before it posts the whole list back.
 */
using jalvoVan.Services;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using jalvoVan.Core.CustomException;
using Xamarin.Essentials;
using Rg.Plugins.Popup.Services;
using System.Collections.Generic;
using jalvoVan.Views.Popups;
using jalvoVan.Models;
using Prism.Commands;
using Prism.Navigation;

namespace jalvoVan.ViewModels
{
    class NotificationSettingsViewModel : Core.ViewModels.ViewModelBase
    {
        readonly IMainServices _MainServices;
        private string _allownotify;
        private bool _isSwitchToggled;
        private bool _ModuleVisibility;
        /// <summary>
        /// Set when the user refuses notifications in MasterSwitchEnableAction; the next
        /// master-switch call only clears it and does nothing else.
        /// </summary>
        bool denyNotification;
        private bool _isSaveIconVisible;
        /// <summary>
        /// Also acts as a re-entry guard for saving: it is false while a post is in flight.
        /// </summary>
        private bool _canNavigate = true;
        /// <summary>
        /// While this is true, the next MasterSwitchEnableAction call is consumed: it clears the
        /// flag and returns. It starts true, is set true at the start of each load, and after a
        /// successful load stays true only if at least one module is enabled.
        /// </summary>
        public bool NotificationAPIOperation { get; set; } = true;


        public bool ModuleVisibility
        {
            get { return _ModuleVisibility; }
            set
            {
                _ModuleVisibility = value;
                RaisePropertyChanged(nameof(ModuleVisibility));
            }
        }

        public string AllowNotify
        {
            get
            { return _allownotify; }

            set
            {
                _allownotify = value;
                RaisePropertyChanged(nameof(AllowNotify));
            }
        }

        public bool IsSwitchToggled
        {
            get { return _isSwitchToggled; }
            set
            {
                _isSwitchToggled = value;
                RaisePropertyChanged(nameof(IsSwitchToggled));
            }
        }

        List<NotificationMeta> _notificationModules = new List<NotificationMeta>();
        public List<NotificationMeta> NotificationModules
        {
            get { return _notificationModules; }
            set
            {
                _notificationModules = value;
                RaisePropertyChanged(nameof(NotificationModules));
            }
        }

        public bool CanNavigate
        {
            get { return _canNavigate; }
            set { _canNavigate = value; RaisePropertyChanged(nameof(CanNavigate)); }
        }

        public bool IsSaveIconVisible
        {
            get { return _isSaveIconVisible; }
            set
            {
                _isSaveIconVisible = value;
                RaisePropertyChanged(nameof(IsSaveIconVisible));
            }
        }

        public ICommand MasterSwitchEnableCommand { get; private set; }
        public ICommand SwitchCommand { get; private set; }
        public ICommand SaveNotificationPreference { get; private set; }


        public NotificationSettingsViewModel(INavigationService navigationService,
            IMainServices mainServices) : base(navigationService)
        {
            AllowNotify = Core.Resources.AppResources.AllowNotifications;
            _MainServices = mainServices;
            MasterSwitchEnableCommand = new DelegateCommand(async () => await MasterSwitchEnableAction());
            SwitchCommand = new Command<NotificationMeta>(SwitchAction);
            SaveNotificationPreference = new DelegateCommand(async () =>
            {
                await SaveMyNotificationPreference();
            });

            // Placeholders go in first so the list shows shimmer rows while the load runs. The
            // load task is not awaited, so the constructor returns before data arrives, and the
            // list is replaced when it does.
            LoadPlaceHolderData();
            Task.Run(async () =>
            {
                await GetNotificationPreferences();
            });
        }

        void SwitchAction(NotificationMeta obj)
        {
            if (obj == null)
            {
                return;
            }
            // Keeps the integer status that is posted on save in step with the bool the row's
            // switch edits: true gives 1, false gives 0.
            obj.NotificationModuleStatus = obj.IsNotificationEnabled ? 1 : 0;

            // Example: with three modules where two are already off, turning off the third leaves
            // zero enabled, so the list is hidden and the master switch goes off.
            var totalEnabledModules = NotificationModules.FindAll(x => x.NotificationModuleStatus == 1).Count;
            if (totalEnabledModules == 0)
            {
                ModuleVisibility = false;
                IsSwitchToggled = false;
            }
            IsSaveIconVisible = true;
        }
        private async Task MasterSwitchEnableAction()
        {
            // A call right after a load that found enabled modules is swallowed here once, so the
            // load's own switch-on does not run the permission check and device registration.
            if (NotificationAPIOperation)
            {
                NotificationAPIOperation = false;
                return;
            }


            if (!denyNotification)
            {

                // Starts true, so on non-iOS platforms with no stored per-user flag yet, the
                // device is registered without any prompt.
                bool isNotificationEnabled = true;
                // check to see if notifications are enabled
                if (Device.RuntimePlatform == "iOS")
                {

                    // check to see if the user has set this app to allow notifications. (permission set in iOS Settings
                    isNotificationEnabled = Preferences.Get("iOSEnableNotifications", false);

                    // if notifications on this campus is turned off, create an overlay to explain how to turn them on.
                    if (!isNotificationEnabled)
                    {
                        var prompt = new IOSNotificationPopUp();
                        await PopupNavigation.Instance.PushAsync(prompt);
                    }

                }
                else
                {
                    // check to see if the user has turned on/off notifications for this campus
                    if (Application.Current.Properties.ContainsKey($"{AppData.UserID}EnableNotifications"))
                    {
                        // The stored flag is per user, keyed by user ID. If it is false the user
                        // is asked again, and the answer (Allow gives true) is stored for next
                        // time.
                        isNotificationEnabled = (bool)Application.Current.Properties[$"{AppData.UserID}EnableNotifications"];

                        // if notifications on this campus is turned off, create an overlay to explain how to turn them on and then post to api to allow notifications.
                        if (!isNotificationEnabled)
                        {
                            isNotificationEnabled = await Application.Current.MainPage.DisplayAlert(Core.Resources.AppResources.NotificationsHeader, Core.Resources.AppResources.NotificationPromptMessage, Core.Resources.AppResources.Allow, Core.Resources.AppResources.Deny);
                            Application.Current.Properties[$"{AppData.UserID}EnableNotifications"] = isNotificationEnabled;
                        }
                    }
                }
                //If user allowed notification,
                if (isNotificationEnabled)
                {
                    //Register device of notification
                    await RegisterDeviceMethod();
                    // Runs whether or not registration succeeded; registration failures show up
                    // only as a toast and, off iOS, as a cleared stored flag.
                    AllowNotifcationAction();
                }
                else //Denied notification
                {
                    // Once this is set, the next master-switch call only resets it.
                    denyNotification = true;
                    IsSwitchToggled = false;

                }
            }
            else
            {
                denyNotification = false;
            }
        }


        private async Task RegisterDeviceMethod()
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    IsBusy = true;
                    var registerModel = await SmartAppData.Instance.RegisterUserInfoApi(false);
                    var responseReg = await _MainServices.RegisterDevice(registerModel);

                    // The reply counts as success only if its message equals the Success resource,
                    // ignoring case. Otherwise the stored flag is cleared (iOS reads its own
                    // preference instead), so the Allow/Deny prompt appears on the next switch-on.
                    if (responseReg.Message.ToLower() != Core.Resources.AppResources.Success.ToLower())
                    {
                        // set the allow notifications flag to false. This should prompt them to register devices on next app load
                        if (Device.RuntimePlatform != "iOS")//For ios setting will open 
                            Application.Current.Properties[$"{AppData.UserID}EnableNotifications"] = false;
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            Core.CoreAppData.GetInstance.InvokeToast(Core.Resources.AppResources.CouldntRegisterDevice);
                        });
                    }
                    IsBusy = false;
                }
                else
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Core.CoreAppData.GetInstance.NoConnectivityAlert();
                    });
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            finally { IsBusy = false; }
        }

        /// <summary>
        /// Applies the master switch to every module, reading IsSwitchToggled as its current value.
        /// On gives status 1 and enabled for all rows, off gives 0 and disabled for all, and the
        /// module list is shown only when the switch is on.
        /// </summary>
        private void AllowNotifcationAction()
        {
            // set the obj modules and update the bool property
            ModuleVisibility = IsSwitchToggled;

            foreach (var item in NotificationModules)
            {
                if (IsSwitchToggled)
                {
                    item.NotificationModuleStatus = 1;
                    item.IsNotificationEnabled = true;
                }
                else
                {
                    item.NotificationModuleStatus = 0;
                    item.IsNotificationEnabled = false;
                }
            }
            IsSaveIconVisible = true;
        }
        /// <summary>
        /// Fetches saved per-module states. On a success code the list is rebuilt from
        /// response.Data, with each switch taken from its status (1 means on). Without internet
        /// only an alert is shown and the placeholders stay; exceptions are logged.
        /// </summary>
        private async Task GetNotificationPreferences()
        {
            NotificationAPIOperation = true;
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                try
                {
                    var response = await _MainServices.GetNotificationDetails();
                    if (response.Code == Core.Models.HttpResponseCode.Instance.Success)
                    {
                        var data = new List<NotificationMeta>(response.Data);

                        foreach (var item in data)
                            item.IsNotificationEnabled = item.NotificationModuleStatus == 1;

                        NotificationModules = new List<NotificationMeta>(data);

                        //Settings for iOS
                        if (Device.RuntimePlatform == "iOS" && !Preferences.Get("iOSEnableNotifications", false))
                        {
                            foreach (var item in NotificationModules)
                            {
                                item.IsNotificationEnabled = false;
                                item.NotificationModuleStatus = 0;
                            }
                            IsSaveIconVisible = true;
                            await SaveMyNotificationPreference(false);
                        }

                        // Example: statuses 1, 0, 1 give a count of 2, so the list shows, the
                        // master switch is on and the next master-switch call is consumed. All
                        // zeros turn all three off.
                        var toggledCount = NotificationModules.FindAll(x => x.NotificationModuleStatus == 1).Count;
                        ModuleVisibility = IsSwitchToggled = toggledCount > 0;
                        NotificationAPIOperation = toggledCount > 0;
                    }
                }
                catch (Exception ex)
                {
                    AnalyticsSingleton.GetInstance.Analyze(ex);
                }
            }
            else
            {
                Core.CoreAppData.GetInstance.NoConnectivityAlert();
            }
        }
        /// <summary>
        /// Posts every module's status, keyed by BuildingMapId, under the current user ID. It does
        /// nothing unless there are unsaved edits and no save is running. CanNavigate stays false
        /// for the whole post and is restored on every path.
        /// </summary>
        public async Task SaveMyNotificationPreference(bool displayToast = true)
        {
            if (!IsSaveIconVisible || !CanNavigate)
            {
                return;
            }

            CanNavigate = false;

            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                IsBusy = true;
                var prefs = new List<NotificationPreference>();
                foreach (var item in NotificationModules)
                {
                    prefs.Add(new NotificationPreference { BuildingMapId = item.BuildingMapId, IsEnable = item.NotificationModuleStatus });
                }
                var toPost = new NotificationPost
                {
                    WWID = Services.AppData.UserID,
                    NotificationPrefList = prefs
                };

                try
                {
                    var response = await _MainServices.PostNotificationDetails(toPost);

                    if (response.Response.Code == Core.Models.HttpResponseCode.Instance.Success)
                    {
                        // Hiding the save icon marks the edits as stored, so a repeat call returns
                        // early until something changes again.
                        IsSaveIconVisible = false;
                        if (displayToast)
                            Core.CoreAppData.GetInstance.InvokeToast(Core.Resources.AppResources.NotificationSaveSuccess);

                    }
                    else
                        Core.CoreAppData.GetInstance.InvokeToast(Core.Resources.AppResources.NotificationSaveFail);
                }
                catch (Exception ex)
                {
                    AnalyticsSingleton.GetInstance.Analyze(ex);
                    Core.CoreAppData.GetInstance.InvokeToast(Core.Resources.AppResources.NotificationSaveFail);
                }
                finally
                {
                    IsBusy = false;
                    CanNavigate = true;
                }
            }
            else
            {
                // Without internet the edits stay pending and the save icon remains, so saving can
                // be retried.
                Core.CoreAppData.GetInstance.NoConnectivityAlert();
                CanNavigate = true;
            }
        }
        /// <summary>
        /// Fills eight rows of placeholder text flagged ShowShimmer and shows the list; these stand
        /// in until GetNotificationPreferences replaces NotificationModules.
        /// </summary>
        private void LoadPlaceHolderData()
        {
            ModuleVisibility = true;
            var dummyString = "xxxxxxxxxxxxx";
            NotificationModules = new List<NotificationMeta>();
            for (int i = 0; i < 8; i++)
            {
                var tempModule = new NotificationMeta
                {
                    NotificationModule = dummyString,
                    ShowShimmer = true
                };
                NotificationModules.Add(tempModule);
            }
        }
    }
}
