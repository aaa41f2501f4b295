/*
 * Holds the key under which the filter page is registered for navigation.
 */
namespace jalvoVan.MapsAndFacility
{
    public static class NavigationData
    {
        public static string FilterPopupPage { get; } = "FilterPopupPage";
    }
}
