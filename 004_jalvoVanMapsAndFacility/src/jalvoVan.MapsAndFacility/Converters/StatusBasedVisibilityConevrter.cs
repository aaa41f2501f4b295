/*
 * Turns an integer status into a bool for visibility bindings, and the string parameter picks the
 * rule: "Availability" gives false only for status 2, while "BookedDetails" gives true only for
 * status 2, so the two views alternate. A null value, any other parameter or a failed cast yields
 * true.
 */
using System;
using System.Globalization;
using jalvoVan.Core.CustomException;
using Xamarin.Forms;

namespace jalvoVan.MapsAndFacility.Converters
{
    public class StatusBasedVisibilityConevrter: IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value != null)
                {
                   // This is an unboxing cast, so a value that isn't a boxed int throws here and
                   // is logged below.
                   var index = (int)value;
                    var param = parameter as string;
                    if (param == "Availability")
                    {
                        if(index == 2)
                            return false;
                        else
                            return true;
                    }
                    if (param == "BookedDetails")
                    {
                        if (index == 2)
                            return true;
                        else
                            return false;
                    }
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            return true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
