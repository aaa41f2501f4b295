/*
 * Chooses a completed ride's like or comment icon in its filled or empty form. The bound value
 * picks the form and the converter parameter picks which icon.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace jalvoVan.ParkAndRide.Converters
{
    /// <summary>
    /// Like (parameter 0) or IsCommentAvailable (parameter 1) of a completed ride to the filled or empty icon.
    /// </summary>
    public class CarpoolImageSwapConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A bool is used as it is; any other value counts as on when it converts to a non-zero
            // number, and null counts as off.
            var on = value is bool flag ? flag : value != null && System.Convert.ToInt32(value, CultureInfo.InvariantCulture) != 0;
            var comment = parameter != null && System.Convert.ToInt32(parameter, CultureInfo.InvariantCulture) == 1;
            var name = comment ? "comment" : "like";
            // For example, true with parameter 1 gives comment_filled.png, and 0 with no parameter
            // gives like.png.
            return ImageSource.FromFile(on ? name + "_filled.png" : name + ".png");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
