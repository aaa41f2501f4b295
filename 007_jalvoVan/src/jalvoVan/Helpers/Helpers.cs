/*
 * A string constant whose value is exactly its own name.
 */
namespace jalvoVan.Helpers
{
    public static class Helpers
    {
        public const string TitleViewBookmarks = "TitleViewBookmarks";
    }
}
