/*
 * Holds Prism navigation names and URIs as fixed strings. The short names match pages registered
 * in the core module. The Path values describe full stacks from the hamburger menu.
 */
namespace jalvoVan.Core
{
    public static class NavigationData
    {
        public static string AddMembersPage { get; } = "AddMembersPage";
        public static string CreateGroupPagePath { get; } = "jalvoVan:///HamburgerMenuPage/NavigationPage/GroupHomePage?selectedTab=DashboardPage/CreateGroupPage";
        public static string CreateGroupPage { get; } = "CreateGroupPage"; 
        public static string EditGroupPagePath { get; } = "jalvoVan:///HamburgerMenuPage/NavigationPage/GroupHomePage?selectedTab=DashboardPage/EditGroupPage";
        public static string EditGroupPage { get; } = "EditGroupPage";
        public static string GroupChatPage { get; } = "GroupChatPage";
        public static string HomePagePath { get; } = "jalvoVan:///HamburgerMenuPage/NavigationPage/HomePage";

    }
}
