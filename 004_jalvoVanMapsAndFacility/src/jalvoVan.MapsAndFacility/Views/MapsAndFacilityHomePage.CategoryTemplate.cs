/*
 * Builds the cell template for a category list on this partial page. Each cell stacks a category
 * button above a 2-unit underline bar. Both controls take their text and colours from the bound
 * item, while the button's command comes from the page's view model. The button font is looked up
 * by key, first in page resources and then in application resources.
 */
using jalvoVan.MapsAndFacility.Services;
using jalvoVan.MapsAndFacility.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.MapsAndFacility.Views
{
    public partial class MapsAndFacilityHomePage : ContentPage
    {
        private DataTemplate CreateCategoryTemplate()
        {
            // The factory runs once per cell, so every cell gets its own layout, button and
            // underline.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = Device.RuntimePlatform == Device.UWP
                        ? LayoutOptions.Start
                        : LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0),
                    Spacing = 0
                };

                var dayButton = new Button
                {
                    StyleId = "dayButton",
                    CornerRadius = 0,
                    HeightRequest = 46,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    MinimumHeightRequest = 46,
                    BackgroundColor = Color.Transparent,
                    VerticalOptions = LayoutOptions.Start,
                    FontFamily = (string)FindStaticResource("IntelRegularFont"),
                    Padding = new Thickness(12, 0, 12, 0),
                    FontSize = Device.RuntimePlatform == Device.UWP ? 18 : 16
                };
                dayButton.SetBinding(Button.TextProperty, "CategoryName");
                dayButton.SetBinding(Button.TextColorProperty, "SelectedTabColor");
                // Inside the cell the binding context is the item, so the command is read from
                // mapsPage's BindingContext instead.
                dayButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.CategorySelected", source: mapsPage));
                // "." passes the whole bound category item to CategorySelected.
                dayButton.SetBinding(Button.CommandParameterProperty, ".");
                layout.Children.Add(dayButton);

                var underline = new BoxView
                {
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HeightRequest = 2,
                    MinimumHeightRequest = 2,
                    Margin = new Thickness(0, 0)
                };
                // The underline colour comes from the item's SelectedColorr, separate from the
                // button's SelectedTabColor.
                underline.SetBinding(VisualElement.BackgroundColorProperty, "SelectedColorr");
                layout.Children.Add(underline);

                return new ViewCell { View = layout };
            });
        }

        private object FindStaticResource(string key)
        {
            // Page-level resources win over application resources for the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
