/*
 * Maps a ride's RideAsDriver value to the frame colour of its role icon. A value of 1 gives the
 * dark blue driver colour, and null or any other number gives the light violet passenger colour;
 * converting back is refused.
 */
using System;
using System.Globalization;
using jalvoVan.Core;
using Xamarin.Forms;

namespace jalvoVan.ParkAndRide.Converters
{
    /// <summary>
    /// RideAsDriver (1 driver, 0 passenger) to the colour of the role's icon frame.
    /// </summary>
    public class CarpoolFrameColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-numeric string makes ToInt32 throw a FormatException instead of falling back
            // to the passenger colour.
            var asDriver = value != null && System.Convert.ToInt32(value, CultureInfo.InvariantCulture) == 1;
            return asDriver ? ColorCode.Instance.DarkBlueColor : ColorCode.Instance.LightVioletColor;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
