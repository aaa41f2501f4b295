/*
 * Maps a commute mode name to its icon by looking for keywords in the lower-cased text, and falls
 * back to the car icon.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace jalvoVan.ParkAndRide.Converters
{
    /// <summary>
    /// Commute mode name (car, bus, train, bike) to the mode's icon.
    /// </summary>
    public class StringToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null becomes empty and so ends at the car icon; matching ignores case.
            var mode = (value as string ?? string.Empty).ToLowerInvariant();
            // The checks run in order, so a name containing both "bus" and "rail" gets the bus
            // icon; "bicycle" matches "cycl".
            if (mode.Contains("bus"))
            {
                return ImageSource.FromFile("bus_commute.png");
            }
            if (mode.Contains("train") || mode.Contains("rail"))
            {
                return ImageSource.FromFile("train_commute.png");
            }
            if (mode.Contains("bike") || mode.Contains("cycl"))
            {
                return ImageSource.FromFile("bike_commute.png");
            }
            return ImageSource.FromFile("car_commute.png");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
