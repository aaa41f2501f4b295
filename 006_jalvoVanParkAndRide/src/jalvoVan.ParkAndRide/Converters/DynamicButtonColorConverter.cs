/*
 * Colours a choice button's background, border or text, as picked by the converter parameter,
 * according to whether the bound value marks the button as selected.
 */
using System;
using System.Globalization;
using jalvoVan.Core;
using Xamarin.Forms;

namespace jalvoVan.ParkAndRide.Converters
{
    /// <summary>
    /// IsSelected of a choice button to its colour; the parameter picks the part: 0 background, 1 border, 2 text.
    /// </summary>
    public class DynamicButtonColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed true counts as selected, so an int 1 or the string "True" both read as
            // unselected.
            var selected = value is bool flag && flag;
            // A null parameter, or any number other than 1 and 2, falls to the background case.
            // For example, selected with parameter 2 gives white text.
            switch (parameter == null ? 0 : System.Convert.ToInt32(parameter, CultureInfo.InvariantCulture))
            {
                case 1:
                    return selected ? ColorCode.Instance.DarkBlueColor : ColorCode.Instance.GrayColor;
                case 2:
                    return selected ? ColorCode.Instance.WhiteColor : ColorCode.Instance.BlackColor;
                default:
                    return selected ? ColorCode.Instance.DarkBlueColor : ColorCode.Instance.WhiteColor;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
