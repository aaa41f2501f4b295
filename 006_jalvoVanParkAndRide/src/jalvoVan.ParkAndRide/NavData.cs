/*
 * Builds Park and Ride navigation targets from string constants. Bare page names are for
 * navigating from the current page, and absolute paths start again from the hamburger menu's
 * navigation page at a given screen.
 */
namespace jalvoVan.ParkAndRide
{
    /// <summary>
    /// Navigation routes of the Park &amp; Ride module. The carpool tab names are the suffixes appended to the
    /// carpool tabbed page's absolute path to come back to the tab a flow started from.
    /// </summary>
    public static class NavData
    {
        /// <summary>
        /// This is the shared prefix of every absolute path here; its scheme makes the URI
        /// absolute.
        /// </summary>
        private const string Root = "jalvoVan:///HamburgerMenuPage/NavigationPage/";
        private const string CarpoolRoot = Root + "CarPoolMainTabbedPage";
        private const string CommuteRoot = Root + "CommuteMainPage";

        /// <summary>
        /// This path is relative and is not built from Root; its leading ".." segment steps up from
        /// the current page first.
        /// </summary>
        public static string HomePagePath { get; } = "../HamburgerMenuPage/NavigationPage/HomePage";

        public static string CarpoolMainPage { get; } = "?selectedTab=CarpoolMainPage";
        public static string CarpoolOpenPage { get; } = "?selectedTab=CarPoolOpenPage";
        public static string CarpoolAcceptedPage { get; } = "?selectedTab=CarPoolAcceptedPage";
        public static string CarpoolCompletedPage { get; } = "?selectedTab=CarPoolCompletedPage";
        /// <summary>
        /// These two start with a slash, so appending them to CarpoolRoot adds a child page.
        /// RideOffersPagePath becomes Root +
        /// "CarPoolMainTabbedPage/ManageRidesTabbedPage?selectedTab=RideOffersPage".
        /// </summary>
        public static string RideOfferPage { get; } = "/ManageRidesTabbedPage?selectedTab=RideOffersPage";
        public static string RideRequestPage { get; } = "/ManageRidesTabbedPage?selectedTab=RideRequestsPage";

        /// <summary>
        /// Bare names must equal the names the pages are registered under in ParkAndRideModule,
        /// which are their type names.
        /// </summary>
        public static string ChangeLocationPage { get; } = "ChangeLocationPage";
        public static string LookForCarpool { get; } = "LookForCarpool";
        public static string CreateDriver { get; } = "CreateDriver";
        public static string CreateDriverPath { get; } = CarpoolRoot + "/CreateDriver";
        public static string CreatePassenger { get; } = "CreatePassenger";
        public static string CreatePassengerPath { get; } = CarpoolRoot + "/CreatePassenger";
        public static string ManageRidesTabbedPage { get; } = "ManageRidesTabbedPage";
        /// <summary>
        /// Static property initializers run in declaration order, so RideOfferPage and
        /// RideRequestPage must stay above these two; otherwise these paths would read null.
        /// </summary>
        public static string RideOffersPagePath { get; } = CarpoolRoot + RideOfferPage;
        public static string RideRequestsPagePath { get; } = CarpoolRoot + RideRequestPage;

        public static string CommuteMainPagePath { get; } = CommuteRoot;
        public static string CommuteLocationPage { get; } = "CommuteLocationPage";
        public static string CommuteLocationPagePath { get; } = CommuteRoot + "/CommuteLocationPage";
        public static string CommuteSettingsPage { get; } = "CommuteSettingsPage";
        public static string CommuteSettingsPagePath { get; } = CommuteRoot + "/CommuteSettingsPage";
        public static string CreateCommutePage { get; } = "CreateCommutePage";
        public static string CreateCommutePagePath { get; } = CommuteRoot + "/CreateCommutePage";

        public static string RegisterCarPage { get; } = "RegisterCarPage";
        /// <summary>
        /// This path sits directly under Root, not under the carpool or commute root.
        /// </summary>
        public static string MyCarHomePagePath { get; } = Root + "MyCarHomePage";

        public static string OthersDeskControl { get; } = "OthersDeskControl";
    }
}
