/*
 * Builds the header view for one tab as a two-row grid: a centered label bound to the item's
 * category text and tab color above a thin indicator bar whose color and visibility follow the
 * item's selection state.
 */
using jalvoVan.FoodAndEntertainment.ViewModels;

using Xamarin.Forms;

namespace jalvoVan.FoodAndEntertainment.Views
{
    public partial class FoodAndEntertainmentHomePage : ContentPage
    {
        #region Tab Customization View
        /// <summary>
        /// Returns a new grid on each call, so each header gets its own label and bar.
        /// </summary>
        object LoadDataTemplate()
        {
            // The font comes from the application resource dictionary, whose indexer throws if
            // "IntelRegularFont" is not defined.
            var titleLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 14,
                FontFamily = (string)Application.Current.Resources["IntelRegularFont"],
                Padding = new Thickness (15,0),
                HeightRequest =50,
                StyleId = "TitleLabel"
            };
            titleLabel.SetBinding(Label.TextProperty, "FoodDinSerCategory");
            titleLabel.SetBinding(Label.TextColorProperty, "SelectedTabColor");
            Grid.SetRow(titleLabel, 0);

            var activeIndicator = new BoxView
            {
                StyleId = "ActiveIndicator"
            };
            // Binding paths are matched by name against each item's binding context, so they must
            // equal the view model's property names exactly.
            activeIndicator.SetBinding(VisualElement.BackgroundColorProperty, "SelectedColorr");
            // TwoWay also writes the bar's visibility back to IsSelected.
            activeIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsSelected", BindingMode.TwoWay);
            Grid.SetRow(activeIndicator, 1);

            // With row spacing 0, a label given its requested 50 units plus the fixed 3-unit bar
            // row makes a header about 53 units tall.
            return new Grid
            {
                RowSpacing = 0,
                BackgroundColor = Color.FromHex("#042352"),
                Children = {
                    titleLabel,
                    activeIndicator
                },
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = new GridLength (1, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength (3, GridUnitType.Absolute) },
                },
            };
        }
        #endregion
    }
}
