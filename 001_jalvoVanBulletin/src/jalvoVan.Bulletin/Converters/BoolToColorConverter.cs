/*
 * Maps a bound boolean to a color for Xamarin.Forms bindings: true yields hex 29B0ED, while false
 * or null yields Color.Default.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Xamarin.Forms;

namespace jalvoVan.Bulletin.Converters
{
    [ExcludeFromCodeCoverage]
    public class BoolToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null is checked before the unboxing cast, but a non-bool value still throws here.
            // ConvertBack throws, so only one-way bindings work.
            if (value != null && (bool)value)
            {
                return Color.FromHex("29B0ED");
            }
            else
            {
                return Color.Default;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
