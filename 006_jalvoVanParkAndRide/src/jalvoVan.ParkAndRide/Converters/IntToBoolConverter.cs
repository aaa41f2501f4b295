using System;
using System.Globalization;
using Xamarin.Forms;

namespace jalvoVan.ParkAndRide.Converters
{
    /// <summary>
    /// RideAsDriver to whether a completed ride shows its own details and its like, comment and block row: only on a ride taken as passenger (0);
    /// a driver's ride lists its passengers instead.
    /// </summary>
    public class IntToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null && System.Convert.ToInt32(value, CultureInfo.InvariantCulture) == 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool flag && flag ? 0 : 1;
        }
    }
}
