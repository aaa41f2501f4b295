/*
 * Holds the navigation targets the app passes around as strings, each a getter-only static
 * property fixed at its initializer. Most are bare page names or page paths separated by slashes.
 * Several pages come in graded forms (name, Path and FullPath) that build on each other, and two
 * entries are web addresses instead of pages.
 */
namespace jalvoVan
{
    public static class NavigationData
    {
        public static string HomePageFullPath { get; } = "jalvoVan:///HamburgerMenuPage/NavigationPage/HomePage";

        public static string HomePagePath { get; } = "HamburgerMenuPage/NavigationPage/HomePage";

        public static string JustHomePage { get; } = "NavigationPage/HomePage";

        public static string CountryListPageFullPath { get; } = "jalvoVan:///NavigationPage/CountryListPage";

        public static string CountryListPagePath { get; } = "NavigationPage/CountryListPage";

        public static string DisclaimerPageForIR4 { get; } = "DisclaimerPageForIR4";

        public static string DisclaimerPage { get; } = "DisclaimerPage";

        public static string BuildingLocationsPage { get; } = "BuildingLocationsPage";

        public static string BuildingLocationsPagePath { get; } = "NavigationPage/BuildingLocationsPage";
       
        public static string BuildingLocationsPageFullPath { get; } = "jalvoVan:///NavigationPage/BuildingLocationsPage";

        public static string TermsAndPrivacyPolicyPage { get; } = "TermsAndPrivacyPolicyPage";

        public static string NewLoginPageFullPath { get; } = "jalvoVan:///NavigationPage/NewLoginPage";

        public static string NewLoginPagePath { get; } = "NavigationPage/NewLoginPage";

        public static string SpecialOfferViewAllPage { get; } = "SpecialOfferViewAllPage";

        public static string FoodAndEntertainmentHomePage { get; } = "FoodAndEntertainmentHomePage";

        /// <summary>
        /// In Prism's format, a leading ../ removes the current page before the rest of the path is
        /// pushed. This value therefore steps back one level and then opens
        /// HamburgerMenuPage/NavigationPage/FoodAndEntertainmentHomePage.
        /// </summary>
        public static string FoodAndEntertainmentHomePagePath { get; } = "../HamburgerMenuPage/NavigationPage/FoodAndEntertainmentHomePage";

        public static string CampusNavigationPage { get; } = "CampusNavigationPage";
        
        public static string CarPoolMainTabbedPage { get; } = "CarPoolMainTabbedPage";

        public static string MyCarHomePage { get; } = "MyCarHomePage";

        public static string VersionFeatureListPage { get; } = "VersionFeatureListPage";

        public static string AllPostsPage { get; } = "AllPostsPage";

        public static string CommuteMainPage { get; } = "CommuteMainPage";

        public static string CommuteMainPagePath { get; } = "../HamburgerMenuPage/NavigationPage/CommuteMainPage";

        public static string MyAppointmentsListPage { get; } = "MyAppointmentsListPage";

        public static string LockerDashboardPage { get; } = "LockerDashboardPage";

        public static string FindLockersPage { get; } = "FindLockersPage";

        public static string ServicesHomePage { get; } = "ServicesHomePage";

        public static string ServicesHomePagePath { get; } = "../HamburgerMenuPage/NavigationPage/ServicesHomePage";

        /// <summary>
        /// This variant is absolute and opens MyLoggedIssuesTabbedPage on top of the home stack,
        /// while MyLoggedIssuesTabbedPagePath below uses the relative ../ form.
        /// </summary>
        public static string MyLoggedIssuesTabbedPagePathUWP { get; } = "jalvoVan:///HamburgerMenuPage/NavigationPage/HomePage/MyLoggedIssuesTabbedPage";

        public static string MyLoggedIssuesTabbedPagePath { get; } = "../HamburgerMenuPage/NavigationPage/MyLoggedIssuesTabbedPage";

        public static string CarPoolMainTabbedPagePath { get; } = "../HamburgerMenuPage/NavigationPage/CarPoolMainTabbedPage";
        
        public static string MapsAndFacilityHomePage { get; } = "MapsAndFacilityHomePage";
        
        public static string BulletinCreatePostPage { get; } = "BulletinCreatePostPage";

        /// <summary>
        /// The selectedTab query parameter names the child tab to show when HomeLayoutPage is
        /// created. CarPoolAcceptedPagePath uses the same parameter on CarPoolMainTabbedPage.
        /// </summary>
        public static string WidgetListPagePath { get; } = "HomeLayoutPage?selectedTab=WidgetListPage";

        public static string WebDataPage { get; } = "WebDataPage";

        public static string CarPoolAcceptedPagePath { get; } = "jalvoVan:///HamburgerMenuPage/NavigationPage/CarPoolMainTabbedPage?selectedTab=CarPoolAcceptedPage";
       
        /// <summary>
        /// Unlike the rest, these two values are full https web addresses rather than page names or
        /// paths.
        /// </summary>
        public static string Google { get; } = "https://www.google.com/";

        public static string GoogleImages { get; } = "https://www.google.com/imghp";
    }
}
