/*
 * Shared .NET date and time format strings. Lowercase hh is the 12-hour clock and HH the 24-hour
 * one, and tt adds AM or PM. So HhMmString gives 12-hour time without AM/PM, while hhmmssString
 * gives 24-hour time.
 */
namespace jalvoVan.Core.DateConstants
{
    public static class DateFormats
    {
        public const string FullDateString = "yyyy-MM-dd HH:mm:ss";
        public const string ddmmyyyyString = "dd/MM/yyyy";
        public const string yyyymmddString = "yyyy-MM-dd";
        public const string TimeStringFormatWithSeconds = "hh:mm:ss tt";
        public const string hhmmssString = "HH:mm:ss";
        public const string HhMmString = "hh:mm";
        public const string HhMmTt = "hh:mm tt";
        public const string dd_MM_yyyy_hh_mm_aa = "dd-MM-yyyy hh:mm tt";
    }
}
