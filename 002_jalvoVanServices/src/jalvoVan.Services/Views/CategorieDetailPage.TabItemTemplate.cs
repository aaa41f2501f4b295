/*
 * Loads the page's layout from XAML at runtime, keeps two of its named elements in fields, and
 * builds a tab-item template in code. Each templated item is a two-row grid: a centred title label
 * bound to the item's sub-category name and text colour, and a thin bar below whose colour and
 * visibility bind to the item. The label's font name comes from FindResource, which looks in the
 * page's resources first and then in the application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Services.Views
{
    public partial class CategorieDetailPage : ContentPage
    {
        void __InitComponentRuntime()
        {
            // LoadFromXaml must run before the FindByName lookups; until it does, the named
            // elements don't exist and both fields end up null.
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(CategorieDetailPage));
            specialOfferDetailPage = this.FindByName<ContentPage>("specialOfferDetailPage");
            CustomTabsView = this.FindByName<CollectionView>("CustomTabsView");
        }

        DataTemplate CreateTabItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    RowSpacing = 0,
                    BackgroundColor = Color.FromRgb(4, 35, 82)
                };
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                // The first row takes all remaining height, and the second is a fixed 3-unit strip
                // that holds the indicator bar.
                grid.RowDefinitions.Add(new RowDefinition { Height = 3 });

                var titleLabel = new Label
                {
                    StyleId = "TitleLabel",
                    Padding = new Thickness(15, 0),
                    HeightRequest = 50,
                    FontSize = 14,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontFamily = FindResource("IntelRegularFont") as string
                };
                Grid.SetRow(titleLabel, 0);
                titleLabel.SetBinding(Label.TextProperty, new Binding("ServiceSubCategoryName"));
                titleLabel.SetBinding(Label.TextColorProperty, new Binding("SelectedTabColor"));
                grid.Children.Add(titleLabel);

                var activeIndicator = new BoxView
                {
                    StyleId = "ActiveIndicator"
                };
                Grid.SetRow(activeIndicator, 1);
                activeIndicator.SetBinding(VisualElement.BackgroundColorProperty, new Binding("SelectedColorr"));
                // Because this binding is TwoWay, a change to the bar's visibility is written back
                // to the item's IsSelected.
                activeIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSelected", BindingMode.TwoWay));
                grid.Children.Add(activeIndicator);

                // Each generated item gets its own scope, so every item can register the same two
                // names without clashing.
                var nameScope = new NameScope();
                NameScope.SetNameScope(grid, nameScope);
                ((INameScope)nameScope).RegisterName("TitleLabel", titleLabel);
                ((INameScope)nameScope).RegisterName("ActiveIndicator", activeIndicator);

                return grid;
            });
        }

        object FindResource(string key)
        {
            // A key in the page's resources takes precedence over the same key in the
            // application's; null comes back when neither has it or there is no current
            // application.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
