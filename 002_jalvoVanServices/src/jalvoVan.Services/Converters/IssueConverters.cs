/*
 * Value converters for issue screens. Two turn text into visibility flags, one picks a status icon
 * from an issue's status text, and one maps a flag to checkbox images and back. Only
 * BoolToImagePathConverter implements ConvertBack; the others throw NotSupportedException, so they
 * work only in one-way bindings.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace jalvoVan.Services.Converters
{
    /// <summary>
    /// True when an image path is set.
    /// </summary>
    public class ImageToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any non-string value gives false, because the as-cast yields null.
            return !string.IsNullOrEmpty(value as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// True when a text is set (not blank).
    /// </summary>
    public class StringToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unlike ImageToBoolConverter, text made only of whitespace, such as "  ", counts as
            // empty.
            return !string.IsNullOrWhiteSpace(value as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Status icon of a logged issue, by its status (Open, In Progress, Closed, ...).
    /// </summary>
    public class StatusToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null becomes empty, and trimming plus lower-casing lets " Closed " match "closed".
            // An empty or unknown status falls through to the open icon.
            switch ((value as string ?? string.Empty).Trim().ToLowerInvariant())
            {
                case "closed":
                case "resolved":
                    return "status_closed.png";
                case "in progress":
                case "actioned":
                    return "status_inprogress.png";
                default:
                    return "status_open.png";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Selected or unselected image for a flag.
    /// </summary>
    public class BoolToImagePathConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-bool value shows the unchecked image.
            return value is bool selected && selected ? "Checkbox_check.png" : "Check.png";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only the exact checked image name converts back to true; any other string, or null,
            // gives false.
            return value as string == "Checkbox_check.png";
        }
    }
}
