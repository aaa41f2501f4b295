/*
 * Builds a horizontal row of step icon, vehicle number and a ">" marker, bound to the StepMode and
 * VehicleNo of whatever binding context it receives. Converters and styles come from page
 * resources first, then application resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.ParkAndRide.Views.Commute
{
    public partial class CommuteMainPage : ContentPage
    {
        View LoadStepTemplate()
        {
            var stepImage = new Image
            {
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // StepMode passes through the "stringToImageConverter" resource to become the image
            // source; if neither dictionary has that key, the null cast gives no converter.
            stepImage.SetBinding(Image.SourceProperty, new Binding("StepMode", converter: (IValueConverter)FindResource("stringToImageConverter")));

            var vehicleLabel = new Label
            {
                Margin = new Thickness(0, 8, 0, 0),
                Style = (Style)FindResource("Font14_label_Grey")
            };
            vehicleLabel.SetBinding(Label.TextProperty, "VehicleNo");

            var arrowLabel = new Label
            {
                Text = ">",
                Margin = new Thickness(0, 8, 0, 0),
                Style = (Style)FindResource("Font14_label_Grey")
            };

            var stepLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // Column 0 only matters once the returned row is placed inside a Grid.
            Grid.SetColumn(stepLayout, 0);
            stepLayout.Children.Add(stepImage);
            stepLayout.Children.Add(vehicleLabel);
            stepLayout.Children.Add(arrowLabel);
            return stepLayout;
        }

        /// <summary>
        /// A page resource hides an application resource with the same key; null when neither has
        /// it.
        /// </summary>
        object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
