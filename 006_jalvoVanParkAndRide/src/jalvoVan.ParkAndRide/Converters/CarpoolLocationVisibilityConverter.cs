using System;
using System.Globalization;
using jalvoVan.Core.Resources;
using Xamarin.Forms;

namespace jalvoVan.ParkAndRide.Converters
{
    /// <summary>
    /// CommuteFromLabel to the visibility of a stop: parameter 0 the pickup (rides from home), 1 the drop (rides from the office).
    /// </summary>
    public class CarpoolLocationVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var fromHome = value as string == AppResources.HomeTitle;
            var drop = parameter != null && System.Convert.ToInt32(parameter, CultureInfo.InvariantCulture) == 1;
            return drop ? !fromHome : fromHome;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
