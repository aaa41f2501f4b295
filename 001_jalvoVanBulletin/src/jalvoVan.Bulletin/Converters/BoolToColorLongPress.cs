/*
 * Maps a bound boolean to a background color: true yields hex #E9F6FB and false or null yields
 * white, with no conversion back.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Xamarin.Forms;

namespace jalvoVan.Bulletin.Converters
{
    [ExcludeFromCodeCoverage]
    public class BoolToColorLongPress : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The null check keeps an unset binding on white, but a non-bool value throws at the
            // cast.
            if (value != null && (bool)value)
            {
                return Color.FromHex("#E9F6FB");
            }
            else
            {
                return Color.White;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
