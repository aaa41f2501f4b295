/*
 * Builds the list rows for the maps-and-facility home page in code rather than XAML. Each row
 * shows a circular status icon, a room name and an availability time side by side. The constructor
 * loads the compiled XAML and then keeps the binding context as the page's view model. Every row
 * element binds to properties of its own item, not of the page. While that item's ShowShimmer is
 * true, each element shows a faded gray skeleton placeholder instead of its content.
 */
using jalvoVan.MapsAndFacility.ViewModels;
using Prism.Ioc;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Skeleton = Xamarin.Forms.Skeleton;

namespace jalvoVan.MapsAndFacility.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MapsAndFacilityHomePage : ContentPage
    {
        public MapsAndFacilityHomePage()
        {
            InitializeComponent();
            // The cast runs right after InitializeComponent, so any context assigned by the XAML
            // is already in place. "as" leaves the view model null instead of throwing when the
            // context is missing or of another type.
            MapsAndFacilityHomePageViewModel = BindingContext as MapsAndFacilityHomePageViewModel;
        }
     

        #region Data Templates
        /// <summary>
        /// The template's factory runs once for each cell the list creates, so every row gets its
        /// own fresh set of views whose bindings resolve against that row's item.
        /// </summary>
        DataTemplate LoadDataTemplate() {
            return new DataTemplate(() =>
            {
                var cell = new Core.CustomRenderers.ExtendedViewCellCore();
                
                // The cell's selected highlight and the outer stack's background both bind to
                // SelectedOneTabColor, so the selection color fills the whole row.
                cell.SetBinding(Core.CustomRenderers.ExtendedViewCellCore.SelectedBackgroundColorProperty, "SelectedOneTabColor");

                StackLayout stackContainer = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Vertical,
                };

                stackContainer.SetBinding(StackLayout.BackgroundColorProperty, @"SelectedOneTabColor");

                // Padding of 16 horizontally and 8 vertically insets the icon and labels, while
                // the outer stack's background still shows around them.
                StackLayout stackContainerWithMargin = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(16, 8, 16, 8)
                };

                // Width, height and both minimums are all 16, so the layout cannot shrink the
                // circular icon below a 16 by 16 dot.
                ImageCircle.Forms.Plugin.Abstractions.CircleImage dotImage = new ImageCircle.Forms.Plugin.Abstractions.CircleImage
                {
                    WidthRequest = 16,
                    HeightRequest = 16,
                    MinimumHeightRequest = 16,
                    MinimumWidthRequest = 16,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                dotImage.SetBinding(Image.SourceProperty, new Binding("StatusIcon", BindingMode.OneWay));
                dotImage.SetBinding(Skeleton.Skeleton.IsBusyProperty, "ShowShimmer");
                // The skeleton settings repeat on each element: IsBusy from ShowShimmer turns the
                // placeholder on, the fade animation pulses it, and RGB 187,187,187 is the gray
                // drawn in place of the content.
                dotImage.SetValue(Skeleton.Skeleton.AnimationProperty, new Skeleton.DefaultAnimationExtension { Source = Skeleton.Animations.AnimationTypes.Fade }.ProvideValue(null));
                dotImage.SetValue(Skeleton.Skeleton.BackgroundColorProperty, Color.FromRgb(187,187,187));
                stackContainerWithMargin.Children.Add(dotImage);

                // StartAndExpand lets the room name take the spare width, which pushes the
                // availability label toward the end of the row.
                Label lblRoomTitle = new Label
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };
                lblRoomTitle.SetBinding(Label.TextProperty, new Binding("RoomName", BindingMode.OneWay));
                lblRoomTitle.SetBinding(Label.TextColorProperty, "SelectedColor");
                lblRoomTitle.Style = (Style)Application.Current.Resources["Font14_label_DarkBlack_regulr"];
                lblRoomTitle.VerticalOptions = LayoutOptions.CenterAndExpand;
                lblRoomTitle.VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center");

                lblRoomTitle.SetBinding(Label.BackgroundColorProperty, "RoomName");
                lblRoomTitle.SetBinding(Skeleton.Skeleton.IsBusyProperty, "ShowShimmer");
                lblRoomTitle.SetValue(Skeleton.Skeleton.AnimationProperty, new Skeleton.DefaultAnimationExtension { Source = Skeleton.Animations.AnimationTypes.Fade }.ProvideValue(null));
                lblRoomTitle.SetValue(Skeleton.Skeleton.BackgroundColorProperty, Color.FromRgb(187, 187, 187));

                stackContainerWithMargin.Children.Add(lblRoomTitle);

                Label lblRoomAvailability = new Label();
                lblRoomAvailability.SetBinding(Label.TextProperty, new Binding("RoomAvailabilityTime", BindingMode.OneWay));
                lblRoomAvailability.SetBinding(Label.TextColorProperty, "SelectedColor");
                lblRoomAvailability.Style = (Style)Application.Current.Resources["Font14_label_DarkBlack_regulr"];
                lblRoomAvailability.VerticalOptions = LayoutOptions.CenterAndExpand;
                lblRoomAvailability.VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center");
                lblRoomAvailability.HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center");
                // With no Expand option, this label takes only the width its text needs and
                // centers its text within that space.
                lblRoomAvailability.HorizontalOptions = LayoutOptions.Center;
                lblRoomAvailability.SetBinding(Label.BackgroundColorProperty, "RoomAvailabilityTime");
                lblRoomAvailability.SetBinding(Skeleton.Skeleton.IsBusyProperty, "ShowShimmer");
                lblRoomAvailability.SetValue(Skeleton.Skeleton.AnimationProperty, new Skeleton.DefaultAnimationExtension { Source = Skeleton.Animations.AnimationTypes.Fade }.ProvideValue(null));
                lblRoomAvailability.SetValue(Skeleton.Skeleton.BackgroundColorProperty, Color.FromRgb(187, 187, 187));
                stackContainerWithMargin.Children.Add(lblRoomAvailability);

                stackContainer.Children.Add(stackContainerWithMargin);
                // The outer stack becomes the cell's view, so the selection background wraps the
                // padded row.
                cell.View = stackContainer;
                return cell;
            });
        }
        #endregion
    }
}
