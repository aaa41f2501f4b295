/*
 * Boots the Prism application: it registers services and pages, lists six feature modules to be
 * loaded on demand, and on start restores the signed-in session from device preferences to choose
 * the first page. OnInitialized copies each stored preference into the static CoreAppData, AppData
 * and helper fields that other code reads. It then navigates to the home page or the country list,
 * or, with no stored user ID or after any exception, to the login page. The Prism base class calls
 * RegisterTypes before OnInitialized, so the pages named in the navigation paths are already
 * registered when startup navigates. The static properties at the end hold app-wide state that
 * every page can reach.
 */
using System;
using System.Collections.Generic;
using jalvoVan.Bulletin;
using jalvoVan.Core;
using jalvoVan.FoodAndEntertainment;
using jalvoVan.MapsAndFacility;
using Prism;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Unity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using jalvoVan.Core.Authentication;
using jalvoVan.ParkAndRide;
using jalvoVan.Services;
using jalvoVan.Core.Interfaces;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Base.Services;
using jalvoVan.Bulletin.Services;
using jalvoVan.FoodAndEntertainment.Services;
using jalvoVan.MapsAndFacility.Services;
using jalvoVan.ViewModels;
using jalvoVan.Views;
using Prism.Mvvm;

namespace jalvoVan
{
    public partial class App : PrismApplication
    {
        /// <summary>
        /// Parameterless constructor for platforms that add no registrations of their own; it
        /// passes a null initializer on to the main constructor.
        /// </summary>
        public App() : this(null) { }

        /// <summary>
        /// The initializer lets a platform project add its own container registrations; it is
        /// handed to the Prism base, which builds the container and runs the overrides below.
        /// </summary>
        public App(IPlatformInitializer initializer) : base(initializer) 
        {
            // The base constructor has already started the startup sequence, so this reads
            // whatever MainPage holds once it returns, and stores it in both AppData and
            // CoreAppData for code that needs a page outside Prism navigation.
            var page = Xamarin.Forms.Application.Current.MainPage;

            AppData.PageInstance = page;
            CoreAppData.PageInstance = page;
        }

        /// <summary>
        /// async void because the Prism override returns void, so its caller does not wait; the
        /// first page appears only after the awaited steps below finish. InitializeComponent runs
        /// first so the XAML resources exist before any page is shown.
        /// </summary>
        protected override async void OnInitialized()
        {
            InitializeComponent();
            try
            {
                // A stored UserID is taken as a signed-in session; every other key is optional,
                // and when one is absent its static field keeps whatever value it already had.
                if (Preferences.ContainsKey("UserID"))
                {
                    if (Preferences.ContainsKey("BuildingName"))
                    {
                        CoreAppData.BuildingName = Preferences.Get("BuildingName", "");
                    }
                    var UserID = Preferences.Get("UserID", "");
                    CoreAppData.UWPLogList.Add("USER ID, " + UserID);
                    // The token goes to both CoreAppData and GlobalSettings so that code reading
                    // either holder gets the same value.
                    if (Preferences.ContainsKey("AccessAuthToken"))
                    {
                        var authAccessTokenValue = Preferences.Get("AccessAuthToken", "").ToString();
                        CoreAppData.AccessToken = authAccessTokenValue;
                        GlobalSettings.Instance.AuthAccessToken = authAccessTokenValue;
                    }
                    if (Preferences.ContainsKey("UserName"))
                    {
                        var userNameValue = Preferences.Get("UserName", "").ToString();
                        CoreAppData.UserName = userNameValue;
                        // The same user name is copied into three separate static holders so they
                        // all agree.
                        jalvoVan.ParkAndRide.Helper.UserName = userNameValue;
                        jalvoVan.Services.AppData.UserName = userNameValue;
                    }
                    if (Preferences.ContainsKey("UserInitials"))
                    {
                        jalvoVan.Services.AppData.UserInitials = Preferences.Get("UserInitials", "").ToString();
                    }
                    if (Preferences.ContainsKey("UserImage"))
                    {
                        jalvoVan.Services.AppData.UserImage = Preferences.Get("UserImage", "").ToString();
                    }
                    var userId = UserID;
                    CoreAppData.UserID = userId;
                    AppData.UserID = userId;
                    if (Preferences.ContainsKey("BuildingId"))
                    {
                        // Preferences.Get with an int default reads the stored value as an int, so
                        // BuildingId and the other numeric keys here must have been saved as ints.
                        CoreAppData.BuildingId = Preferences.Get("BuildingId", 0);
                    }
                    if (Preferences.ContainsKey("BuildingName"))
                    {
                        CoreAppData.BuildingName = Preferences.Get("BuildingName", "");
                    }
                    if (Preferences.ContainsKey("TenantId"))
                    {
                        CoreAppData.TenantId = Preferences.Get("TenantId", 1);
                    }
                    if (Preferences.ContainsKey("TenantName"))
                    {
                        CoreAppData.TenantName = Preferences.Get("TenantName", "");
                    }
                    if (Preferences.ContainsKey("TermsAccepted"))
                    {
                        CoreAppData.IsTermsAccepted = Preferences.Get("TermsAccepted", "");
                    }
                    if (Preferences.ContainsKey("CarpoolOfficeLocationId"))
                    {
                        CoreAppData.CarpoolOfficeLocationId = Preferences.Get("CarpoolOfficeLocationId", 0);
                    }
                    if (Preferences.ContainsKey("CountryId"))
                    {
                        CoreAppData.CountryId = Preferences.Get("CountryId", 0);
                    }
                    if (Preferences.ContainsKey("CampusId"))
                    {
                        CoreAppData.CampusId = Preferences.Get("CampusId", 0);
                    }
                    if (Preferences.ContainsKey("BuildingTimeZone"))
                    {
                        CoreAppData.BuildingTimeZone = Preferences.Get("BuildingTimeZone", "");
                    }
                    if (Preferences.ContainsKey("CurrencySymbol"))
                    {
                        CoreAppData.CurrencySymbol = Preferences.Get("CurrencySymbol", "");
                    }
                    // Whatever CarpoolOfficeLocationId and CountryId now hold, loaded or not, is
                    // written back, so both keys exist in preferences from now on.
                    Preferences.Set("CarpoolOfficeLocationId", CoreAppData.CarpoolOfficeLocationId);
                    Preferences.Set("CountryId", CoreAppData.CountryId);
                    if (Preferences.ContainsKey("EmailID"))
                    {
                        CoreAppData.EmailId = Preferences.Get("EmailID", "").ToString();
                    }
                    // Only on UWP is the app registered through the platform IAppRegistration
                    // service, and this finishes before any navigation.
                    if (Device.RuntimePlatform == Device.UWP)
                    {
                        await DependencyService.Get<IAppRegistration>().GetAppRegistered();
                    }
                    // Any building name other than the empty string is taken to mean a location
                    // was already chosen and goes straight home; an empty name sends the user to
                    // pick a country first.
                    if (CoreAppData.BuildingName != "")
                    {
                        await NavigationService.NavigateAsync(NavigationData.HomePagePath);
                    }
                    else
                    {
                        await NavigationService.NavigateAsync(NavigationData.CountryListPagePath);
                    }

                }
                else
                {
                    // Without a user ID, every trace of a previous session is cleared (essential
                    // preferences, the cached Azure token, the global access token, cookies and
                    // the cached hamburger menu), and the reminder and test-user flags are reset
                    // so a fresh login starts from defaults.
                    CoreAppData.UWPLogList.Add("No USER ID");
                    CoreAppData.GetInstance.ClearEssentialPreferences();
                    await AzureAuthentication.GetInstance.ClearToken();
                    GlobalSettings.Instance.AuthAccessToken = "";
                    DependencyService.Get<IAuth>().RemoveCookies();
                    CoreAppData.IsManaged = false;
                    CoreAppData.IsLogout = false;
                    Application.Current.Properties["HamburgerMenuCache"] = "";
                    Application.Current.Properties["LunchTimeReminderSet"] = false;
                    Application.Current.Properties["PreferenceReminderSet"] = false;
                    Xamarin.Essentials.Preferences.Set("IsTestUser", false);
                    await NavigationService.NavigateAsync(NavigationData.NewLoginPagePath);
                }
                // Unsubscribing first stops a repeated start from adding a second handler for the
                // same message.
                MessagingCenter.Unsubscribe<object>(this, "CarpoolAccepted");
                // The handler removes itself after it runs, so one CarpoolAccepted message leads
                // to at most one navigation per subscription.
                MessagingCenter.Subscribe<object>(this, "CarpoolAccepted", (sender) => {
                    // The flag is set before navigating so the car-pool page can read it when it
                    // loads; the navigation itself is not awaited inside this plain lambda.
                    CoreAppData.IsFromHamburgerMenuPR = true;
                    NavigationService.NavigateAsync(NavigationData.CarPoolAcceptedPagePath);
                    MessagingCenter.Unsubscribe<object>(this, "CarpoolAccepted");
                });
            }
            catch (Exception ex)
            {
                // Any failure during startup is sent to analytics and to the UWP log with its
                // message and stack trace, and the user falls back to the login page.
                AnalyticsSingleton.GetInstance.Analyze(ex);
                CoreAppData.UWPLogList.Add("App Startup Failed");
                CoreAppData.UWPLogList.Add(ex.Message);
                CoreAppData.UWPLogList.Add(ex.StackTrace);
                await NavigationService.NavigateAsync(NavigationData.NewLoginPagePath);
            }
        }

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Register maps an interface to a new instance on each resolve, so these services
            // share no instance through the container.
            containerRegistry.Register<IRequestProvider, RequestProvider>();
            containerRegistry.Register<IMainServices, MainServices>();
            containerRegistry.Register<IFoodAndDiningServices, FoodAndDiningServices>();
            containerRegistry.Register<IBulletinListServices, BulletinServiceList>();
            containerRegistry.Register<IMapsandFacilityServices, MapsandFacilityServiceList>();
            // RegisterForNavigation makes each page reachable by its class name in navigation
            // paths such as those in NavigationData, and pairs it with the view model Prism builds
            // for it; pages listed without a view model get none from this call.
            containerRegistry.RegisterForNavigation<NavigationPage>();
            containerRegistry.RegisterForNavigation<NewLoginPage, UserLoginViewModel>();
            containerRegistry.RegisterForNavigation<HamburgerMenuPage, HamburgerMenuViewModel>();
            containerRegistry.RegisterForNavigation<HomePage, HomeViewModel>();
            containerRegistry.RegisterForNavigation<CountryListPage, CountryListViewModel>();
            containerRegistry.RegisterForNavigation<BuildingLocationsPage, BuildingLocationViewModel>();
            // Both disclaimer pages share one view model type, each getting its own instance.
            containerRegistry.RegisterForNavigation<DisclaimerPageForIR4, DisclaimerPageViewModel>();
            containerRegistry.RegisterForNavigation<DisclaimerPage, DisclaimerPageViewModel>();
            containerRegistry.RegisterForNavigation<TermsAndPrivacyPolicyPage, TermsAndPrivacyPolicyViewModel>();
            containerRegistry.RegisterForNavigation<CampusNavigationPage>();
            containerRegistry.RegisterForNavigation<VersionFeatureListPage>();
            containerRegistry.RegisterForNavigation<HomeLayoutPage>();
            containerRegistry.RegisterForNavigation<NotificationSettings, NotificationSettingsViewModel>();
            containerRegistry.RegisterForNavigation<Feedback, FeedBackViewModel>();
            containerRegistry.RegisterForNavigation<WebDataPage>();
            // These pages are not navigation targets; the view model locator only pairs each with
            // its view model for when the page asks for one.
            ViewModelLocationProvider.Register<WidgetListPage, WidgetListViewmodel>();
            ViewModelLocationProvider.Register<FeaturedCardPage, FeaturedCardViewModel>();
            ViewModelLocationProvider.Register<PrivacyPage, PrivacyPageViewModel>();
        }

        /// <summary>
        /// Static, so the flag is shared app-wide and survives page changes; it starts false.
        /// </summary>
        public static bool IsHamburgerNavigated { get; set; } = false;

        protected override void ConfigureModuleCatalog(IModuleCatalog moduleCatalog)
        {

            // Each module is listed under its class name with OnDemand mode, so none is
            // initialized at startup; its own registrations exist only once it is loaded, by that
            // name, through the module manager.
            Type BulletinModuleType = typeof(BulletinModule);
            moduleCatalog.AddModule(new ModuleInfo(BulletinModuleType)
            {
                ModuleName = BulletinModuleType.Name,
                ModuleType = BulletinModuleType,
                InitializationMode = InitializationMode.OnDemand
            });
            Type FoodModuleType = typeof(FoodAndEntertainmentModule);
            moduleCatalog.AddModule(new ModuleInfo(FoodModuleType)
            {
                ModuleName = FoodModuleType.Name,
                ModuleType = FoodModuleType,
                InitializationMode = InitializationMode.OnDemand
            });

            Type MapModuleType = typeof(MapsAndFacilityModule);
            moduleCatalog.AddModule(new ModuleInfo(MapModuleType)
            {
                ModuleName = MapModuleType.Name,
                ModuleType = MapModuleType,
                InitializationMode = InitializationMode.OnDemand
            });
            Type ParkAndRideModuleType = typeof(ParkAndRideModule);
            moduleCatalog.AddModule(new ModuleInfo(ParkAndRideModuleType)
            {
                ModuleName = ParkAndRideModuleType.Name,
                ModuleType = ParkAndRideModuleType,
                InitializationMode = InitializationMode.OnDemand
            });
            Type ServicesModuleType = typeof(ServicesModule);
            moduleCatalog.AddModule(new ModuleInfo(ServicesModuleType)
            {
                ModuleName = ServicesModuleType.Name,
                ModuleType = ServicesModuleType,
                InitializationMode = InitializationMode.OnDemand
            });
            Type CoreModuleType = typeof(CoreModule);
            moduleCatalog.AddModule(new ModuleInfo(CoreModuleType)
            {
                ModuleName = CoreModuleType.Name,
                ModuleType = CoreModuleType,
                InitializationMode = InitializationMode.OnDemand
            });
        }

        /// <summary>
        /// Static list shared by the whole app; it starts empty rather than null.
        /// </summary>
        public static List<string> LiveParkingLabels { get; set; } = new List<string>();
    }
}
