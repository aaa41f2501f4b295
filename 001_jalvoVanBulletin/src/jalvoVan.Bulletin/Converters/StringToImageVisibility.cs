/*
 * Turns a string into a visibility flag: true for any non-empty string, false for null or the
 * empty string.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Xamarin.Forms;

namespace jalvoVan.Bulletin.Converters
{
    [ExcludeFromCodeCoverage]
    public class StringToImageVisibility : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                // Only the exact empty string counts as empty, so whitespace such as " " still
                // shows the image; a non-string value throws at the cast.
                if (((string)value) == string.Empty)
                    return false;
                else
                    return true;
            }
            else return false;

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
