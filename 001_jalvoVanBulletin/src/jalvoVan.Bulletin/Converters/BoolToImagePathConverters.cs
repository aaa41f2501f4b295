/*
 * Returns a checkbox image file name for a bound boolean: true gives Checkbox_check.png and false
 * gives Check.png.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Xamarin.Forms;

namespace jalvoVan.Bulletin.Converters
{
    [ExcludeFromCodeCoverage]
    public class BoolToImagePathConverters : IValueConverter
    {
        private readonly string SelectedImage = "Checkbox_check.png";
        private readonly string UnselectedImage = "Check.png";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or a non-bool value throws at this cast. ConvertBack ignores its input and
            // always reports false.
            if (!((bool)value))
                return this.UnselectedImage;
            else
                return this.SelectedImage;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return false;
        }
    }
}
