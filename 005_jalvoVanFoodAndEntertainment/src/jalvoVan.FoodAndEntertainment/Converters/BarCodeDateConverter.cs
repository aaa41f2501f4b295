/*
 * Formats a date string for display in a binding. The part before the first '.' is parsed exactly
 * against DateConstants.DateFormats.FullDateString in the invariant culture, then rewritten with
 * ddmmyyyyString, turning dashes into slashes. ConvertBack throws, so it works one way only.
 */
using jalvoVan.Core.CustomException;
using jalvoVan.Core;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Xamarin.Forms;

namespace jalvoVan.FoodAndEntertainment.Converters
{
    public class BarCodeDateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var returnRes = string.Empty;

            try
            {
                DateTime bookedDate;
                // A null value or a failed parse leaves the empty string. A non-string value
                // throws on the cast, is caught below and also yields the empty string.
                if (value != null && DateTime.TryParseExact(((string)value).Split('.')[0], DateConstants.DateFormats.FullDateString, CultureInfo.InvariantCulture,
                    DateTimeStyles.None, out bookedDate))
                {
                    returnRes = bookedDate.ToString(DateConstants.DateFormats.ddmmyyyyString).Replace("-", "/");
                }

            }
            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
            return returnRes;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
