/*
 * Builds the row template for the hamburger menu list: each row is a horizontal layout with a
 * 32-unit image and a one-line label, wrapped in a custom view cell. Item properties drive the
 * row's height, background, visibility, opacity, image, text and text colour through bindings. A
 * single tap on the row runs a command taken from the view model of the element named "groupPage",
 * passing the tapped item.
 */
using jalvoVan.Core.CustomRenderers;
using Xamarin.Forms;

namespace jalvoVan.Views
{
    public partial class HamburgerMenuPage : MasterDetailPage
    {
        DataTemplate LoadDataTemplate()
        {
            // The factory runs once per cell the list creates, so each row gets its own views and
            // gesture recognizer rather than sharing instances.
            return new DataTemplate(() =>
            {
                //INSTANTIATING VIEWCELL
                ExtendedViewCellCore viewCell = new ExtendedViewCellCore();
                // The cast assumes the "WhiteColor" application resource exists and holds a Color
                // when a cell is built.
                viewCell.SelectedBackgroundColor = (Color)Application.Current.Resources["WhiteColor"];

                #region GRID AND GESTURE
                //INSTANTIATING GRID
                StackLayout gridLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                // These four bindings resolve against the row item, which the cell inherits as its
                // BindingContext, using the property names exactly as written.
                gridLayout.SetBinding(StackLayout.HeightRequestProperty, "IsSelectedImageUser");
                gridLayout.SetBinding(StackLayout.BackgroundColorProperty, "BackgroundColour");
                gridLayout.SetBinding(StackLayout.IsVisibleProperty, "IsDataVisible");
                gridLayout.SetBinding(StackLayout.OpacityProperty, "TextColor");

                //INSTANTIATING TAP GESTURE RECOGNIZER
                var tapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                // The command is looked up through the named element's BindingContext, not the row
                // item, so every row invokes the same page-level command.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding
                {
                    Source = FindByName("groupPage"),
                    Path = "BindingContext.GroupUserSelectCommand"
                });
                // Path "." passes the whole row item as the command parameter, so the command can
                // tell which entry was tapped.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding
                {
                    Path = "."
                });
                #endregion

                #region  CELL 
                //INSTANTIATING STACKLAYOUT
                var stackLayout = new StackLayout
                {
                    HeightRequest = 50,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };

                //INSTANTIATING IMAGE
                var image = new FFImageLoading.Forms.CachedImage
                {
                    Aspect = Aspect.AspectFill,
                    BackgroundColor = Color.Transparent,
                    WidthRequest = 32,
                    HeightRequest = 32,
                    MinimumWidthRequest = 32,
                    MinimumHeightRequest = 32,
                    Margin = new Thickness(16, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    DownsampleToViewSize = true
                };
                // The image source comes from the item's ImageName property.
                image.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding("ImageName", BindingMode.TwoWay));


                //INSTANTIATING LABLE
                var label = new Label
                {
                    Margin = new Thickness(8, 0, 8, 0),
                    FontFamily = (string)Application.Current.Resources["IntelRegularFont"],
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    MaxLines = 1,
                    VerticalTextAlignment = TextAlignment.Center

                };

                // The text colour follows the item's SelectedTextColor.
                label.SetBinding(Label.TextColorProperty, new Binding("SelectedTextColor", mode: BindingMode.TwoWay));


                label.SetBinding(Label.TextProperty, new Binding("UserName", BindingMode.TwoWay));


                // UWP gets 18 and every other platform gets 16.
                label.FontSize = Device.RuntimePlatform == Device.UWP ? 18 : 16;

                //ADDING IMAGE TO STACKLAYOUT
                stackLayout.Children.Add(image);

                //ADDING LABEL TO STACKLAYOUT
                stackLayout.Children.Add(label);


                //ADDING TAP GESTURE TO GRID
                gridLayout.GestureRecognizers.Add(tapGesture);

                //ADDING STACKLAYOUT TO GRID
                gridLayout.Children.Add(stackLayout);

                //ADDING GRID TO VIEWCELL
                viewCell.View = gridLayout;
                #endregion

                // The tap recognizer is on the outer layout, so taps anywhere in the row, image or
                // label, reach the command.
                return viewCell;
            });
        }

    }
}
