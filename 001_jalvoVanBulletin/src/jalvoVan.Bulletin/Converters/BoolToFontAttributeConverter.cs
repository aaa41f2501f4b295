/*
 * Picks a platform-specific font family string from a boolean: true selects the regular face and
 * false or null the bold one. Android gets a file#family reference, iOS a font name, and every
 * other platform an /Assets path. Any exception is passed to AnalyticsSingleton, and the binding
 * then receives null.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using jalvoVan.Core.CustomException;
using Xamarin.Forms;

namespace jalvoVan.Bulletin.Converters
{
    [ExcludeFromCodeCoverage]
    public class BoolToFontAttributeConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value != null && (bool)value)
                {
                    if (Device.RuntimePlatform == "Android")
                        return "IntelClear_Rg.ttf#IntelClear";
                    return Device.RuntimePlatform == "iOS" ? "IntelClear-Regular" : "/Assets/IntelClear_Rg.ttf#Intel Clear";
                }
                // Null reaches this point as well as false, so an unset value shows the bold face.
                if (Device.RuntimePlatform == "Android")
                    return "IntelClear_Bd.ttf#IntelClear";
                return Device.RuntimePlatform == "iOS" ? "IntelClear-Bold" : "/Assets/IntelClear_Bd.ttf#Intel Clear";
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
