/*
 * Returns the radio-button image file name for a bound boolean: true gives the selected image and
 * false the unselected one.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Xamarin.Forms;

namespace jalvoVan.Bulletin.Converters
{
    [ExcludeFromCodeCoverage]
    public class BoolToImagePathConverter : IValueConverter
    {
        private readonly string SelectedImage = "Radio_button_selected.png";
        private readonly string UnselectedImage = "Radio_button_not_selected.png";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The cast is unguarded, so null or a non-bool value throws. ConvertBack always
            // returns false, whatever it receives.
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
