namespace jalvoVan
{
    using jalvoVan.Core;
    using jalvoVan.Models;
    using jalvoVan.Services;
    using Prism.Navigation;
    using Prism.Unity;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;

    /// <summary>
    /// This is SmartAppData class
    /// All the application related data fields and method(s) are defined here.
    /// </summary>
    public sealed class SmartAppData
    {
        /// <summary>
        /// Gets or sets a value indicating the status of the feedback page.
        /// </summary>
        public static bool InFeedbackPage { get; set; }

        /// <summary>
        /// Gets or sets the value for logout storage 
        /// </summary>
        public static bool IsLogout { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SmartAppData" /> class.
        /// The class is made private to restrict the instantiation of this class anywhere to the Singleton instance of this class as created below.
        /// </summary>
        private SmartAppData()
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether the app is in widgets
        /// </summary>
        public static bool IsWidgets { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the app is in Featured Cards
        /// </summary>
        public static bool IsFeaturedCards { get; set; }

        /// <summary>
        /// Gets or sets my feature card home data. Used in Featured Page.
        /// </summary>
        public static List<FeaturedCard> FeatureCardsListData { get; set; } = new List<FeaturedCard>();


        /// <summary>
        /// Gets or sets all feature card home data. Used in Home Page and Featured Page.
        /// </summary>
        public static List<FeaturedCard> FeatureCardsLists { get; set; } = new List<FeaturedCard>();

        /// <summary>
        /// Gets or sets widgets list data 
        /// </summary>
        public static List<WidgetsModel> WidgetsListData { get; set; } = new List<WidgetsModel>();

        /// <summary>
        /// Gets or sets Release note  
        /// </summary>
        public static List<string> ReleaseNotesList { get; set; } = new List<string>();

        /// <summary>
        /// Gets the Singleton instance of the SmartAppData object to restrict instantiation of multiple instances.
        /// This instance will be created once on the first call only, guarded by a lock.
        /// </summary>
        public static SmartAppData Instance
        {
            // Every read takes the lock, even after the instance exists. The instance is created
            // on the first read only.
            get
            {
                lock (padlock)
                {
                    if (instance == null)
                    {
                        instance = new SmartAppData();
                    }

                    return instance;
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected country name
        /// </summary>
        public static string SelectedCountryName { get; set; } = "";

        /// <summary>
        /// This static property return default notification map.
        /// </summary>
        public static Dictionary<int, bool> GetDefaultNotificationMap =>
            new Dictionary<int, bool>
            {
                {(int) NotificationTypeId.Toast, false},
                {(int) NotificationTypeId.PushNotification, false},
                {(int) NotificationTypeId.Email, false},
                {(int) NotificationTypeId.Chat, false},
                {(int) NotificationTypeId.Voice, false},
                {(int) NotificationTypeId.SMS, false},
                {(int) NotificationTypeId.InboxMessage, false},
                {(int) NotificationTypeId.Exception, false},
                {(int) NotificationTypeId.AlertMe, false}
            };

        /// <summary>
        /// Gets or sets the featres card title
        /// </summary>
        public static string FeatresCardTitle { get; set; }

        /// <summary>
        /// Method to build the user registration info for the current device.
        /// </summary>
        /// <param name="isLogout">Whether the user is logging out.</param>
        /// <returns>The user registration model.</returns>
        public async Task<UserRegistrationModel> RegisterUserInfoApi(bool isLogout)
        {
            // DeviceType is a one-letter code. Every platform other than Android and iOS is
            // reported as "w".
            string platform;
#pragma warning disable SA1614 // Element parameter documentation must have text
            if (Device.RuntimePlatform == "Android")
#pragma warning restore SA1614 // Element parameter documentation must have text
            {
                platform = "a";
                // The FCM call is made only on Android. The token read below is whatever
                // CoreAppData.FCMToken holds at that moment.
                DependencyService.Get<IFcmInterface>().CallFCM();
            }
            else if (Device.RuntimePlatform == "iOS")
            {
                platform = "i";
            }
            else
            {
                platform = "w";
            }

            // On logout DeviceID is always sent as an empty string, whatever token is stored.
            var fcmToken = string.Empty;
            if (!isLogout)
            {
                // A non-empty token is passed through as it is, and an empty one stays empty.
                fcmToken = CoreAppData.FCMToken != string.Empty ? CoreAppData.FCMToken : string.Empty;
            }

            // The method contains no await, so the returned task is already complete. Status is
            // always 1. IsManagedCode carries CoreAppData.IsManaged as an integer: true gives 1,
            // false gives 0.
            return new UserRegistrationModel()
            {
                WWID = AppData.UserID,
                DeviceID = fcmToken,
                Version = CoreAppData.BuildVersion,
                DeviceType = platform,
                Status = 1,
                IsManagedCode = System.Convert.ToInt32(CoreAppData.IsManaged)
            };
        }

        /// <summary>
        /// Gets or sets the map image to save in the local machine and show in offline mode
        /// </summary>
        public static string CampusMavigationImage { get; set; }

        /// <summary>
        /// Gets or sets the office coordinates
        /// </summary>
        public static string OfficeCoordinated { get; set; }

        /// <summary>
        /// UWP navigation target and its parameters, held as static state shared by every caller
        /// for the life of the process. Both start initialised rather than null.
        /// </summary>
        public static string UWPNavUri { get; set; } = "";
        public static NavigationParameters UWP_KVP { get; set; } = new NavigationParameters();

        /// <summary>
        /// The object handling locking in the singleton class to make it thread-safe.
        /// </summary>
        private static readonly object padlock = new object();

        /// <summary>
        /// The static SmartAppData instance, use this instance to access all the fields and methods of SmartAppData class.
        /// </summary>
        private static SmartAppData instance = null;
    }
}
