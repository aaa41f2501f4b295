/*
 * Picks a text color for a one-way binding. The parameter names which NearBy case is checked, and
 * the bound string gives White when it equals that case's resource text and #BBBBBB otherwise. Any
 * other case, a null value or an error leaves White.
 */
using System;
using System.Globalization;
using jalvoVan.Core.Constants;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Resources;
using Xamarin.Forms;
namespace jalvoVan.Bulletin.Converters
{
    public class StringToTextColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Color selectedColor = Color.White;
            try
            {
                if (value != null)
                {
                    string selectedItem = value as string;
                    // The parameter must be a boxed int; anything else throws
                    // InvalidCastException, which the catch reports to analytics before White is
                    // returned.
                    int iValue = (int)parameter;
                    // For example, with parameter DeskControlFloor and a value equal to
                    // AppResources.DeskControlFloor the result is White; a non-string value
                    // becomes null through "as" and gets #BBBBBB.
                    if (iValue == (int)EnumExtension.NearBy.DeskControlFloor)
                    {
                        if (selectedItem == AppResources.DeskControlFloor)
                        {
                            selectedColor = Color.White;
                        }
                        else
                        {
                            selectedColor = Color.FromHex("#BBBBBB");
                        }
                    }
                    else if (iValue == (int)EnumExtension.NearBy.DeskControlZone)
                    {
                        if (selectedItem == AppResources.ZoneLabel)
                        {
                            selectedColor = Color.White;
                        }
                        else
                        {
                            selectedColor = Color.FromHex("#BBBBBB");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            return selectedColor;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
