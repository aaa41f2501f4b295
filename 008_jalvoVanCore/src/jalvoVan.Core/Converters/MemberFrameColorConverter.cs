/*
 * Binding converter that picks ColorCode.Instance colors from a selected flag. With the parameter
 * "LabelData" it gives WhiteColor when true and BlackColor otherwise; with any other parameter it
 * gives DarkBlueColor when true and WhiteColor otherwise. A non-bool counts as false, and
 * converting back throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace jalvoVan.Core.Converters
{
    public class MemberFrameColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool isSelected = value is bool boolValue && boolValue;
            if ((parameter as string) == "LabelData")
            {
                return isSelected ? ColorCode.Instance.WhiteColor : ColorCode.Instance.BlackColor;
            }
            return isSelected ? ColorCode.Instance.DarkBlueColor : ColorCode.Instance.WhiteColor;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
