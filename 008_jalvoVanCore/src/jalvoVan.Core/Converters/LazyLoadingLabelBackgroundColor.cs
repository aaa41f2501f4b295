/*
 * Binding converter that gives ColorCode.Instance.GrayColor as a background while the bound string
 * is null or empty, and Color.Transparent once it has text. Converting back throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace jalvoVan.Core.Converters
{
    public class LazyLoadingLabelBackgroundColor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.IsNullOrEmpty(value as string) ? ColorCode.Instance.GrayColor : Color.Transparent;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
