using System;
using System.Globalization;
using Xamarin.Forms;

namespace jalvoVan.ParkAndRide.Converters
{
    /// <summary>
    /// IsUserBlocked to the block button's text; the parameter is a label holding the user's RideAsDriver, so the other user is the passenger when it is 1.
    /// </summary>
    public class BlockUserTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var blocked = value != null && System.Convert.ToInt32(value, CultureInfo.InvariantCulture) != 0;
            var other = (parameter as Label)?.Text == "1" ? "passenger" : "driver";
            return (blocked ? "Unblock " : "Block ") + other;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
