/*
 * Loads the role icon for a ride from RideAsDriver. A value of 1 loads driver_icon.png, and null
 * or any other number loads passanger_icon.png; only one-way binding is supported.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace jalvoVan.ParkAndRide.Converters
{
    /// <summary>
    /// RideAsDriver (1 driver, 0 passenger) to the role's icon.
    /// </summary>
    public class CarpoolImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var asDriver = value != null && System.Convert.ToInt32(value, CultureInfo.InvariantCulture) == 1;
            return ImageSource.FromFile(asDriver ? "driver_icon.png" : "passanger_icon.png");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
