/*
 * Binding converter that maps true to TrueObject and any other value to FalseObject; both are
 * settable and default to the booleans themselves.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace jalvoVan.Core.Converters
{
    public class BooleanConverter : IValueConverter
    {
        public object TrueObject { get; set; } = true;

        public object FalseObject { get; set; } = false;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool boolValue && boolValue ? TrueObject : FalseObject;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Uses object.Equals, so a boxed true matches the default TrueObject, and any other
            // value gives false.
            return Equals(value, TrueObject);
        }
    }
}
