/*
 * Builds the row template for a list of people: a selectable cell holding a horizontal row with a
 * small round picture and a name. Every value is bound by property name against each row's item,
 * so items need SelectedOneTabColor, PersonImage, SelectedColor and PersonName; a missing property
 * leaves that view at its default.
 */
using ImageCircle.Forms.Plugin.Abstractions;
using jalvoVan.Core.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.MapsAndFacility.Views
{
    public partial class MapsAndFacilityHomePage : ContentPage
    {
        private DataTemplate CreatePersonCellTemplate()
        {
            // The factory runs for each cell the list creates, so every row gets its own views.
            return new DataTemplate(() =>
            {
                var cell = new ExtendedViewCellCore();
                cell.SetValue(ExtendedViewCellCore.SelectedBackgroundColorProperty, Color.White);

                var container = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Vertical
                };
                // Bound to the same item property as the picture's background below, so the
                // picture's backdrop matches the row.
                container.SetBinding(VisualElement.BackgroundColorProperty, "SelectedOneTabColor");

                var row = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(16, 4, 16, 4)
                };

                // Fixed 30 by 30 with Aspect.Fill, so the picture is stretched to that square
                // whatever its own proportions.
                var personImage = new CircleImage
                {
                    Aspect = Aspect.Fill,
                    HeightRequest = 30,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    WidthRequest = 30
                };
                personImage.SetBinding(Image.SourceProperty, "PersonImage");
                personImage.SetBinding(VisualElement.BackgroundColorProperty, "SelectedOneTabColor");
                row.Children.Add(personImage);

                var personName = new Label
                {
                    Margin = new Thickness(16, 0),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                personName.SetBinding(Label.TextColorProperty, "SelectedColor");
                personName.SetBinding(Label.TextProperty, "PersonName", BindingMode.TwoWay);
                // Looked up by key at runtime and reapplied if the resource changes; an absent key
                // leaves the label unstyled.
                personName.SetDynamicResource(VisualElement.StyleProperty, "Font16_label_DarkBlack_regulr");
                row.Children.Add(personName);

                container.Children.Add(row);
                cell.View = container;
                return cell;
            });
        }
    }
}
