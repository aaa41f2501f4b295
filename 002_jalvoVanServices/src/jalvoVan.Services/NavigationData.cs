namespace jalvoVan.Services
{
    public static class NavigationData
    {
        /// <summary>
        /// Properties
        /// </summary>
        /// 
        public static string UpcomingAppointmentsPath { get; } = "jalvoVan:///HamburgerMenuPage/NavigationPage/MyAppointmentsListPage?selectedTab=UpcomingAppointments";
        public static string DateAndTimeSlotPage { get; } = "DateAndTimeSlotPage";
        public static string PostFeedbackPage { get; } = "PostFeedbackPage";
        public static string SpecialOfferDetailPage { get; } = "SpecialOfferDetailPage";
        public static string BookAppointmentPage { get; } = "BookAppointmentPage";
        public static string DetailCategoriesTab { get; } = "DetailCategoriesTab";
        public static string ReportIssuesRegisterPage { get; } = "ReportIssuesRegisterPage";
        /// <summary>
        /// Selects the open-issues tab through the query and then pushes ReportIssuesRegisterPage
        /// on top of it.
        /// </summary>
        public static string ReportIssuesRegisterPagePath { get; } = "jalvoVan:///HamburgerMenuPage/NavigationPage/MyLoggedIssuesTabbedPage?selectedTab=MyLoggedIssuesOpenPage/ReportIssuesRegisterPage";
        public static string HomePagePath { get; } = "jalvoVan:///HamburgerMenuPage/NavigationPage/HomePage";
        public static string MyLoggedIssuesOpenPagePath { get; } = "jalvoVan:///HamburgerMenuPage/NavigationPage/MyLoggedIssuesTabbedPage?selectedTab=MyLoggedIssuesOpenPage";
        /// <summary>
        /// Reaches the same register page without a selectedTab query, so the tabbed page opens on
        /// its default tab.
        /// </summary>
        public static string ReportIssuesRegisterPagePath1 { get; } = "jalvoVan:///HamburgerMenuPage/NavigationPage/MyLoggedIssuesTabbedPage/ReportIssuesRegisterPage";
        public static string SpecialOfferViewAllPage { get; } = "SpecialOfferViewAllPage";
        public static string CategorieDetailPage { get; } = "CategorieDetailPage";
        public static string FeedBackPage { get; } = "FeedBackPage";
        public static string AboutUsPage { get; } = "AboutUsPage";
        public static string EventsServicePage { get; } = "EventsServicePage";
        /// <summary>
        /// The value differs from the property name; it matches the DailyBookingPage view
        /// registered in ServicesModule.
        /// </summary>
        public static string DailyScheduleBookingPage { get; } = "DailyBookingPage";

    }
}
