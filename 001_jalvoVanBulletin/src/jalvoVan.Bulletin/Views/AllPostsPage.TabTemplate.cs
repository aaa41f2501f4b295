/*
 * Builds in code the template for the posts page's tab headers: a two-row grid with a centered
 * title label above a thin indicator bar, both set by bindings to each tab item. A tap handler
 * pops the page off the navigation stack. Font lookup checks the page's resources before the
 * application's.
 */
using Prism.Navigation;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Bulletin.Views
{
    public partial class AllPostsPage : ContentPage
    {
        /// <summary>
        /// Tapping returns to the previous page by popping this one from the navigation stack.
        /// </summary>
        async void DataTemplate_Tapped(System.Object sender, System.EventArgs e)
        {
            await Navigation.PopAsync();
        }

        DataTemplate CreateTabTemplate()
        {
            // The factory runs once per tab item, so each tab gets its own grid, and its bindings
            // resolve against that item's BindingContext.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    RowSpacing = 0,
                    BackgroundColor = Color.FromHex("#042352")
                };
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                // Row 0 takes all remaining height for the title, and row 1 is a fixed 3-unit
                // strip for the indicator.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(3) });

                var titleLabel = new Label
                {
                    StyleId = "TitleLabel",
                    Padding = new Thickness(15, 0),
                    HeightRequest = 50,
                    FontSize = 14,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontFamily = FindFontResource("IntelRegularFont")
                };
                Grid.SetRow(titleLabel, 0);
                titleLabel.SetBinding(Label.TextProperty, "Name");
                titleLabel.SetBinding(Label.TextColorProperty, "SelectedTabColor");
                grid.Children.Add(titleLabel);

                var activeIndicator = new BoxView
                {
                    StyleId = "ActiveIndicator"
                };
                Grid.SetRow(activeIndicator, 1);
                activeIndicator.SetBinding(VisualElement.BackgroundColorProperty, "SelectedColorr");
                // Two-way, so a change in the bar's visibility is written back to the item's
                // IsSelected.
                activeIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsSelected", BindingMode.TwoWay);
                grid.Children.Add(activeIndicator);

                return grid;
            });
        }

        string FindFontResource(string key)
        {
            // Page-level resources take precedence, and the application's dictionary is read only
            // when the key is absent here. Either value is cast to string.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (string)value;
            return (string)Application.Current.Resources[key];
        }
    }
}
