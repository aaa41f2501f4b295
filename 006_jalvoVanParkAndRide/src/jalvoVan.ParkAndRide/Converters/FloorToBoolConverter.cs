using System;
using System.Globalization;
using Xamarin.Forms;

namespace jalvoVan.ParkAndRide.Converters
{
    /// <summary>
    /// SlotNumber of a car to a visibility: parameter "11" shows while the car is parked (a slot is set), "00" while it is not.
    /// </summary>
    public class FloorToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var parked = value != null && System.Convert.ToInt32(value, CultureInfo.InvariantCulture) > 0;
            return parameter as string == "00" ? !parked : parked;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
