/*
 * Holds shared key and color strings as settable static properties, so any code can replace a
 * value and every later reader sees the new one.
 */
using System.Diagnostics.CodeAnalysis;

namespace jalvoVan.Bulletin.Constants
{
    [ExcludeFromCodeCoverage]
    public static class StringConstants
    {
        public static string AddPost { get; set; } = "AddPost";
        public static string EditPost { get; set; } = "EditPost";
        public static string WhiteClolor { get; set; } = "White";
        public static string TransparentColor { get; set; } = "Transparent";
        public static string CategoriesSelectedTabColor { get; set; } = "#80FFFFFF";
    }
}
