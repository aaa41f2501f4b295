/*
 * Gathers the page keys and navigation paths used by the bulletin module as read-only static
 * strings. Most values are bare page names. The three Path values start with ../ and go through
 * HamburgerMenuPage and NavigationPage. For ImagePopupPage, the property name and its value
 * differ.
 */
namespace jalvoVan.Bulletin
{
    public static class NavigationData
    {
        public static string AllMembersPage { get; } = "AllMembersPage";
        public static string MyGroupsPage { get; } = "MyGroupsPage";
        public static string FindLockersPage { get; } = "FindLockersPage";
        public static string EditLockerPage { get; } = "EditLockerPage";
        public static string BulletinCreatePostPage { get; } = "BulletinCreatePostPage";
        public static string ImagePopupPage { get; } = "ImagePopup";
        /// <summary>
        /// The leading ../ makes this path relative to the current page rather than a bare page
        /// key.
        /// </summary>
        public static string MyPostsTabbedPagePath { get; } = "../HamburgerMenuPage/NavigationPage/MyPostsTabbedPage";
        public static string AllPostsPagePath { get; } = "../HamburgerMenuPage/NavigationPage/AllPostsPage";
        public static string HomePagePath { get; } = "../HamburgerMenuPage/NavigationPage/HomePage";
        public static string ViewGroupMembersPage { get; } = "ViewGroupMembersPage";
    }
}
