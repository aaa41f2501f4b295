/*
 * Binding converter that negates a bool in both directions. Null or a non-bool counts as false, so
 * it becomes true.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace jalvoVan.Core.Converters
{
    public class BooleanInverseConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool boolValue && boolValue);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool boolValue && boolValue);
        }
    }
}
