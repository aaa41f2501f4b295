/*
 * Builds the template for each floor button on the page. Every item becomes a centered round
 * button showing its floor name, and its style switches between a selected and an unselected look
 * as the item's selection flag changes. Colors, fonts and styles come from FindResource, which
 * prefers the page's own resources over the application's.
 */
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Bulletin.Views
{
    public partial class AllPostsPage : ContentPage
    {
        private DataTemplate CreateFloorButtonTemplate()
        {
            // The factory runs for each templated item, so every item gets its own layout, button
            // and triggers bound to that item's context.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Center
                };

                // A corner radius of 25, half the 50-unit width and height, makes the button a
                // circle.
                var button = new Button
                {
                    CornerRadius = 25,
                    HeightRequest = 50d,
                    TextColor = (Color)FindResource("BlackColor"),
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 50d,
                    FontFamily = (string)FindResource("IntelRegularFont"),
                    FontSize = 14d
                };
                button.SetBinding(Button.TextProperty, new Binding("FloorName"));

                if (Device.RuntimePlatform == Device.UWP)
                {
                    // On UWP the font is 16 instead of 14.
                    button.FontSize = 16d;
                }

                // Both triggers watch the same property and replace the whole style, one for each
                // value.
                var selectedTrigger = new DataTrigger(typeof(Button))
                {
                    Binding = new Binding("IsSelectedImage"),
                    Value = "true"
                };
                selectedTrigger.Setters.Add(new Setter
                {
                    Property = VisualElement.StyleProperty,
                    Value = FindResource("CreatePostFloorSelectedButton")
                });
                button.Triggers.Add(selectedTrigger);

                var notSelectedTrigger = new DataTrigger(typeof(Button))
                {
                    Binding = new Binding("IsSelectedImage"),
                    Value = "false"
                };
                notSelectedTrigger.Setters.Add(new Setter
                {
                    Property = VisualElement.StyleProperty,
                    Value = FindResource("CreatePostFloornotSelectedButton")
                });
                button.Triggers.Add(notSelectedTrigger);

                layout.Children.Add(button);
                return layout;
            });
        }

        private object FindResource(string key)
        {
            // A key found on the page wins; otherwise the application-wide dictionary is used.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            return Application.Current.Resources[key];
        }
    }
}
