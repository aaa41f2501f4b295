/*
 * Binding converter that turns a DateTime or a date string into display text, always formatted
 * with the invariant culture. The converter parameter picks the pattern. Strings are parsed first
 * as exactly yyyy-MM-dd HH:mm:ss and then by the general parser.
 */
using System;
using System.Globalization;
using jalvoVan.Core.DateConstants;
using Xamarin.Forms;

namespace jalvoVan.Core.Converters
{
    public class DateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime date;
            if (value is DateTime dateValue)
            {
                date = dateValue;
            }
            else if (!DateTime.TryParseExact(value as string, DateFormats.FullDateString, CultureInfo.InvariantCulture, DateTimeStyles.None, out date)
                && !DateTime.TryParse(value as string, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                // Null, a non-string or text that neither parser accepts is returned unchanged, so
                // "soon" still shows as "soon".
                return value;
            }

            switch (parameter as string)
            {
                case "Time":
                    // TrimStart drops only the hour's leading zero: 09:05 gives "9:05 AM", while
                    // 10:30 stays "10:30 AM".
                    return date.ToString(DateFormats.HhMmTt, CultureInfo.InvariantCulture).TrimStart('0');
                case "DMY":
                    return date.ToString("dd MMM yyyy", CultureInfo.InvariantCulture);
                case "DMYTime":
                    // Unlike Time and DateDayTime, the hour keeps its leading zero here, for
                    // example "09:05 AM" after the date.
                    return date.ToString(DateFormats.ddmmyyyyString + " " + DateFormats.HhMmTt, CultureInfo.InvariantCulture);
                case "DateDayTime":
                    return date.ToString("ddd, dd MMM yyyy", CultureInfo.InvariantCulture) + ", " + date.ToString(DateFormats.HhMmTt, CultureInfo.InvariantCulture).TrimStart('0');
                default:
                    // A missing parameter or any unlisted one gives dd/MM/yyyy.
                    return date.ToString(DateFormats.ddmmyyyyString, CultureInfo.InvariantCulture);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The converter is one-way only.
            throw new NotSupportedException();
        }
    }
}
