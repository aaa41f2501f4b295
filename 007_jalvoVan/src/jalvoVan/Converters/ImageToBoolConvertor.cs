using System;
using System.Globalization;
using jalvoVan.Core.CustomException;
using Xamarin.Forms;

namespace jalvoVan.Converters
{
    /// <summary>
    /// Boolean based image visibility
    /// </summary>
    public class ImageToBoolConverter : IValueConverter
    {
        /// <summary>
        /// Convert the specified value, targetType, parameter and culture.
        /// </summary>
        /// <returns>The convert.</returns>
        /// <param name="value">Value.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Parameter.</param>
        /// <param name="culture">Culture.</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Stays false for null, because casting null to string succeeds and IsNullOrEmpty then
            // returns true.
            var result = false;
            try
            {
                // A value that is not a string makes this cast throw; the error is reported and
                // the result stays false.
                if (!string.IsNullOrEmpty((string)value))
                    result = true;
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            return result;
        }
        /// <summary>
        /// Convert back the specified value, targetType, parameter and culture.
        /// </summary>
        /// <returns>The back.</returns>
        /// <param name="value">Value.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Parameter.</param>
        /// <param name="culture">Culture.</param>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
