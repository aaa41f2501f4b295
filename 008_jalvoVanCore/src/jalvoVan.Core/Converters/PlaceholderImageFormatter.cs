/*
 * Binding converter that turns an image file name into a file ImageSource. When the bound string
 * is null, empty or whitespace, it falls back to the file named by the converter parameter.
 * Converting back throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace jalvoVan.Core.Converters
{
    public class PlaceholderImageFormatter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string image = value as string;
            return ImageSource.FromFile(string.IsNullOrWhiteSpace(image) ? parameter as string : image);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
