/*
 * Turns a parking floor name into one of five fixed colours, chosen by the number inside the name.
 * A null name, or one with no digit, gets gray.
 */
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace jalvoVan.ParkAndRide.Converters
{
    /// <summary>
    /// Parking floor name to the floor's colour code (one colour per floor number).
    /// </summary>
    public class FloorToColorConverter : IValueConverter
    {
        private static readonly Color[] FloorColors =
        {
            Color.FromHex("#2AACE2"), Color.FromHex("#F5A623"), Color.FromHex("#7ED321"), Color.FromHex("#D0021B"), Color.FromHex("#9013FE")
        };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Every digit is kept wherever it sits, so "Floor 12" gives 12 and index 12 % 5 = 2,
            // the third colour.
            var digits = new string((value as string ?? string.Empty).Where(char.IsDigit).ToArray());
            if (digits.Length == 0)
            {
                return Color.Gray;
            }
            // Only the last four digits are parsed, so a long digit run cannot overflow the int.
            // For example, "123456" uses 3456, which gives index 1.
            return FloorColors[int.Parse(digits.Substring(Math.Max(0, digits.Length - 4)), CultureInfo.InvariantCulture) % FloorColors.Length];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
