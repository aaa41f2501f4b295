/*
 * Builds the list templates for the carpool location list in code: a blank footer whose height
 * comes from a resource, and a cell that binds each item's LocationName into a styled label on a
 * white background. Every resource is looked up through FindResource.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.ParkAndRide.Views.Carpool
{
    public partial class LookForCarpool : ContentPage
    {
        /// <summary>
        /// An expression-bodied property, so each read creates a new DataTemplate instead of
        /// reusing one.
        /// </summary>
        private DataTemplate ListFooterTemplate => new DataTemplate(() => new StackLayout
        {
            HeightRequest = (double)FindResource("ListViewFooterHeight")
        });

        private DataTemplate LocationItemTemplate => new DataTemplate(() =>
        {
            var stack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = (Color)FindResource("WhiteColor")
            };

            var label = new Label();
            label.SetBinding(Label.TextProperty, "LocationName");
            label.Margin = new Thickness(16, 8, 16, 8);
            label.Style = (Style)FindResource("Font14_label_Grey");
            label.TextColor = (Color)FindResource("DarkBlackColor");
            label.HorizontalOptions = LayoutOptions.StartAndExpand;
            label.VerticalOptions = LayoutOptions.CenterAndExpand;

            stack.Children.Add(label);
            return new ViewCell { View = stack };
        });

        /// <summary>
        /// Looks in the page's own Resources first so page-level values take precedence, then falls
        /// back to the application dictionary, whose indexer throws if the key is absent.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
