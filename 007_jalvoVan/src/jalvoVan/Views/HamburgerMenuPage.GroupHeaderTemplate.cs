/*
 * Builds the data template for the group header rows of the hamburger menu's grouped list. Each
 * row is a custom view cell holding a light-blue stack layout with one label bound to the group's
 * GroupName. Its colors and font come from resource keys, looked up first on the page and then on
 * the application.
 */
using jalvoVan.FoodAndEntertainment.Views;
using jalvoVan.Views;
using jalvoVan.Services;
using Prism.Navigation;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Services;
using jalvoVan.Core.Services;
using jalvoVan.Core.Models;
using jalvoVan.Core.CustomRenderers;

namespace jalvoVan.Views
{
    public partial class HamburgerMenuPage : MasterDetailPage
    {
        private DataTemplate CreateGroupHeaderTemplate()
        {
            // The lambda runs once for each header row the list creates, so every row gets its own
            // cell, layout and label rather than sharing views.
            return new DataTemplate(() =>
            {
                var cell = new ExtendedViewCellCore
                {
                    SelectedBackgroundColor = (Color)FindStaticResource("WhiteColor")
                };

                var layout = new StackLayout
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    Padding = new Thickness(0, 0, 0, 0),
                    BackgroundColor = (Color)FindStaticResource("LightBlueColor"),
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HeightRequest = 50,
                    MinimumHeightRequest = 50
                };

                var groupLabel = new Label
                {
                    Margin = new Thickness(16, 13, 0, 10),
                    FontFamily = (string)FindStaticResource("IntelRegularFont"),
                    TextColor = (Color)FindStaticResource("DarkBlackColor"),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    FontSize = Device.RuntimePlatform == Device.UWP ? 16d : 14d
                };
                // Resolved against each group object used as the row's binding context.
                groupLabel.SetBinding(Label.TextProperty, "GroupName");

                layout.Children.Add(groupLabel);
                cell.View = layout;
                return cell;
            });
        }

        private object FindStaticResource(string key)
        {
            // Page-level entries win over application entries with the same key, so the page can
            // override a color or font locally.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
