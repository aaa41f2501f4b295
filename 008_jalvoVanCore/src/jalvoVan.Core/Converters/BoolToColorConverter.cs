/*
 * Binding converter that maps true to the hex color 29B0ED and anything else, including null or a
 * non-bool, to Color.Default. ConvertBack gives true only for that exact color.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace jalvoVan.Core.Converters
{
    public class BoolToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool boolValue && boolValue ? Color.FromHex("29B0ED") : Color.Default;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is Color color && color == Color.FromHex("29B0ED");
        }
    }
}
