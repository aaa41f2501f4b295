/*
 * Collects navigation targets as read-only strings. Paths that start with the app scheme are
 * absolute and reset the navigation stack from HamburgerMenuPage/NavigationPage, while bare page
 * keys navigate relative to the current page.
 */
namespace jalvoVan.FoodAndEntertainment
{
	public static class NavigationData
	{
		/// <summary>
		/// The selectedTab value has to match a registered tab page name, here MyTodayVouchersPage.
		/// </summary>
		public static string MyTodayVouchersPagePath
		{
			get;
		} = "jalvoVan:///HamburgerMenuPage/NavigationPage/GuestMealVouchers?selectedTab=MyTodayVouchersPage";

		public static string MyUcomingVouchersPagePath
		{
            get;
		} = "jalvoVan:///HamburgerMenuPage/NavigationPage/GuestMealVouchers?selectedTab=MyUpcomingVouchersPage";

        public static string FoodPreferencesPage
        {
            get;
        } = "FoodPreferencesPage";

        public static string GuestVoucherForm
        {
            get;
        } = "GuestVoucherForm";

		public static string FoodAndDiningFeedbackPage
		{
			get;
		} = "FoodAndDiningFeedbackPage";

		/// <summary>
		/// The key differs from the property name, so navigation goes to "ImagePopup".
		/// </summary>
		public static string ImagePopupPage
		{
			get;
		} = "ImagePopup";

		public static string FoodAndDiningDetailPage
		{
			get;
		} = "FoodAndDiningDetailPage";

        public static string WebDataPage
        {
            get;
        } = "WebDataPage";

		public static string GroupChatPage
		{
			get;
		} = "GroupChatPage";

		/// <summary>
		/// A relative path that opens GroupHomePage with DashboardPage as its selected tab.
		/// </summary>
		public static string DashboardPagePath
		{
			get;
		} = "GroupHomePage?selectedTab=DashboardPage";

        public static string FoodAndEntertainmentHomePagePath
		{
			get;
		} = "jalvoVan:///HamburgerMenuPage/NavigationPage/FoodAndEntertainmentHomePage";

        public static string HomePagePath
		{
			get;
		} = "jalvoVan:///HamburgerMenuPage/NavigationPage/HomePage";

		public static string PostFeedbackFoodAndDiningPage
		{
			get;
		} = "PostFeedbackFoodAndDiningPage";
    }
}
