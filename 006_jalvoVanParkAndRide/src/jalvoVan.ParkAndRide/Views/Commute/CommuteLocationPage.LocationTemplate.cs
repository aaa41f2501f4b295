/*
 * Builds the row template for the location list, where each row is a white stack holding one label
 * bound to the item's Address. The label's style and color come from FindResource, which checks
 * the page's resources before the application's.
 */
using Xamarin.Forms;

namespace jalvoVan.ParkAndRide.Views.Commute
{
    public partial class CommuteLocationPage : ContentPage
    {
        private DataTemplate CreateLocationItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var stack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.White
                };

                var label = new Label();
                label.SetBinding(Label.TextProperty, "Address");
                label.Margin = new Thickness(16d, 8d, 16d, 8d);
                label.Style = (Style)FindResource("Font14_label_Grey");
                // This explicit TextColor takes precedence over any text color the style sets.
                label.TextColor = (Color)FindResource("DarkBlackColor");
                label.HorizontalOptions = LayoutOptions.StartAndExpand;
                label.VerticalOptions = LayoutOptions.CenterAndExpand;

                stack.Children.Add(label);

                return new ViewCell { View = stack };
            });
        }

        private object FindResource(string key)
        {
            // A key found on the page wins over the same key in application resources, and the
            // null check covers a page with no resources of its own.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            return Application.Current.Resources[key];
        }
    }
}
