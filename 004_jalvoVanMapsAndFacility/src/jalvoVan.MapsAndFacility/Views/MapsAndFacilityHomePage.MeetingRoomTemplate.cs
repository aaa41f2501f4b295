/*
 * Builds the per-item cell template for a list of meeting rooms on the maps and facility page, as
 * a code version of a XAML item template. Each cell is a frame around a vertical stack with three
 * rows: the room name, a row of two fixed captions from AppResources, and a row with the booked
 * person's name and the status time. Every visible element binds to properties of the item's
 * BindingContext: RoomName, RoomPersonName, StatusStartEndTime, SelectedColor, SelectedOneTabColor
 * and ShowShimmer. Each element also joins the Xamarin.Forms.Skeleton loading effect through the
 * shared ShowShimmer binding.
 */
using jalvoVan.Core.CustomRenderers;
using jalvoVan.Core.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Skeleton;
using Xamarin.Forms.Skeleton.Animations;

namespace jalvoVan.MapsAndFacility.Views
{
    public partial class MapsAndFacilityHomePage : ContentPage
    {
        /// <summary>
        /// Each call returns a new DataTemplate. The template itself builds no views until the list
        /// asks it for a cell.
        /// </summary>
        public DataTemplate LoadDataTemplate()
        {
            // The factory lambda runs once for each cell the list creates, so every cell gets its
            // own view tree and its own bindings. The style lookups below use the
            // Application.Current.Resources indexer, so the style keys "Font20_DarkBlack_Reglr",
            // "Font14_label_Grey" and "Font14_label_DarkBlack_regulr" must exist in the app
            // resources before the first cell is built.
            return new DataTemplate(() =>
            {
                var extenderFrame = new ExtendedFrame
                {
                    Margin = new Thickness(16, 8),
                    Padding = new Thickness(8, 16),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HasShadow = false,
                    CornerRadius = 4
                };


                // While the item's ShowShimmer is true, the skeleton placeholder with a fade
                // animation is shown in place of the real content. Each label below repeats this
                // same binding so that they all switch together.
                extenderFrame.SetBinding(Skeleton.IsBusyProperty, new Binding("ShowShimmer"));
                extenderFrame.SetValue(Skeleton.AnimationProperty, new DefaultAnimation(AnimationTypes.Fade));
                extenderFrame.SetValue(Skeleton.BackgroundColorProperty, Color.White);
                // Marks the frame as the skeleton parent that contains the labels below, which
                // carry their own skeleton settings.
                extenderFrame.SetValue(Skeleton.IsParentProperty, true);

                //Main Stack
                var StackV = new StackLayout { };
                StackV.HorizontalOptions = LayoutOptions.FillAndExpand;
                StackV.Orientation = StackOrientation.Vertical;
                StackV.VerticalOptions = LayoutOptions.FillAndExpand;
                StackV.SetBinding(StackLayout.BackgroundColorProperty, "SelectedOneTabColor");

                var RoomNameStack = new StackLayout();
                RoomNameStack.Orientation= StackOrientation.Horizontal;
                RoomNameStack.HorizontalOptions= LayoutOptions.FillAndExpand;
                RoomNameStack.Margin = new Thickness(0);
                RoomNameStack.VerticalOptions = LayoutOptions.FillAndExpand; 

                //RoomName Label
                var RoomNameLabel = new Label();
                RoomNameLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
                RoomNameLabel.SetBinding(Label.TextProperty, new Binding ("RoomName",BindingMode.TwoWay));
                RoomNameLabel.SetBinding(Label.TextColorProperty, new Binding("SelectedColor"));
                RoomNameLabel.Style = (Style)Application.Current.Resources["Font20_DarkBlack_Reglr"];
                RoomNameLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                // The converter turns the string "Center" into TextAlignment.Center, the same
                // conversion XAML applies to an attribute value.
                RoomNameLabel.VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center");
                RoomNameLabel.SetBinding(VisualElement.BackgroundColorProperty, new Binding("RoomName"));
                RoomNameLabel.SetBinding(Skeleton.IsBusyProperty, new Binding("ShowShimmer"));
                RoomNameLabel.SetValue(Skeleton.AnimationProperty, new DefaultAnimation(AnimationTypes.Fade));
                // All four labels use this identical placeholder colour while shimmering, unlike
                // the frame, which uses white.
                RoomNameLabel.SetValue(Skeleton.BackgroundColorProperty, new Color(0.7333333492279053, 0.7333333492279053, 0.7333333492279053, 1.0));
                RoomNameStack.Children.Add(RoomNameLabel);
                StackV.Children.Add(RoomNameStack);



                var BookedByStack = new StackLayout();
                BookedByStack.Orientation= StackOrientation.Horizontal;
                BookedByStack.VerticalOptions= LayoutOptions.FillAndExpand;
                BookedByStack.HorizontalOptions = LayoutOptions.FillAndExpand;
                BookedByStack.Margin = new Thickness(0);

                //BookedBy Label
                var BookedByLabel = new Label();
                // Fixed caption read from the localized resources. It is not bound, so it stays
                // the same for every item.
                BookedByLabel.Text= AppResources.BookedBy;
                BookedByLabel.HorizontalOptions= LayoutOptions.Start;
                BookedByLabel.VerticalOptions= LayoutOptions.Start;
                BookedByLabel.HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Start");
                BookedByLabel.Style = (Style)Application.Current.Resources["Font14_label_Grey"];
                BookedByLabel.SetBinding(Skeleton.IsBusyProperty, new Binding("ShowShimmer"));
                BookedByLabel.SetValue(Skeleton.AnimationProperty, new DefaultAnimation(AnimationTypes.Fade));
                BookedByLabel.SetValue(Skeleton.BackgroundColorProperty, new Color(0.7333333492279053, 0.7333333492279053, 0.7333333492279053, 1.0));
                // Assigned after Style, so this local value takes precedence over any font size
                // the style sets: 16 on UWP and 14 on other platforms.
                BookedByLabel.FontSize = Device.RuntimePlatform == Device.UWP ? 16 : 14;
                BookedByStack.Children.Add(BookedByLabel);

                //BookedTime label

                var BookedDateLable = new Label();
                BookedDateLable.Text= AppResources.BookedTime;
                // In the horizontal stack, EndAndExpand takes the leftover width and pushes this
                // caption to the right edge. The "booked by" caption stays at the left.
                BookedDateLable.HorizontalOptions= LayoutOptions.EndAndExpand;
                BookedDateLable.VerticalOptions= LayoutOptions.Start;
                BookedDateLable.HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("End");
                BookedDateLable.Style = (Style)Application.Current.Resources["Font14_label_Grey"];
                BookedDateLable.SetBinding(Skeleton.IsBusyProperty, new Binding("ShowShimmer"));
                BookedDateLable.SetValue(Skeleton.AnimationProperty, new DefaultAnimation(AnimationTypes.Fade));
                BookedDateLable.SetValue(Skeleton.BackgroundColorProperty, new Color(0.7333333492279053, 0.7333333492279053, 0.7333333492279053, 1.0));
                BookedDateLable.FontSize = Device.RuntimePlatform == Device.UWP ? 16 : 14;
                BookedByStack.Children.Add(BookedDateLable);

                
                StackV.Children.Add(BookedByStack);

                // Third row of the stack. Its two labels line up under the two captions of the row
                // above.
                var BookedByContentStack = new StackLayout();
                BookedByContentStack.Orientation= StackOrientation.Horizontal;
                BookedByContentStack.HorizontalOptions = LayoutOptions.FillAndExpand;


                //Booked By label
                var PersonNameLabel = new Label();
                PersonNameLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
                PersonNameLabel.SetBinding(Label.TextProperty, new Binding("RoomPersonName",BindingMode.TwoWay));
                PersonNameLabel.SetBinding(Label.TextColorProperty, new Binding("SelectedColor"));
                PersonNameLabel.Style = (Style)Application.Current.Resources["Font14_label_DarkBlack_regulr"];
                PersonNameLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                PersonNameLabel.VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center");
                PersonNameLabel.SetBinding(Skeleton.IsBusyProperty, new Binding("ShowShimmer"));
                PersonNameLabel.SetValue(Skeleton.AnimationProperty, new DefaultAnimation(AnimationTypes.Fade));
                PersonNameLabel.SetValue(Skeleton.BackgroundColorProperty, new Color(0.7333333492279053, 0.7333333492279053, 0.7333333492279053, 1.0));
                BookedByContentStack.Children.Add(PersonNameLabel);

                var TimeStatusLabel = new Label();
                TimeStatusLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
                // Shows the item's StatusStartEndTime, right-aligned under the time caption. It
                // uses the same SelectedColor text binding as the other content labels.
                TimeStatusLabel.SetBinding(Label.TextProperty, new Binding("StatusStartEndTime",BindingMode.TwoWay));
                TimeStatusLabel.HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("End");
                TimeStatusLabel.SetBinding(Label.TextColorProperty, new Binding("SelectedColor"));
                TimeStatusLabel.Style = (Style)Application.Current.Resources["Font14_label_DarkBlack_regulr"];
                TimeStatusLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                TimeStatusLabel.VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center");
                TimeStatusLabel.SetBinding(Skeleton.IsBusyProperty, new Binding("ShowShimmer"));
                TimeStatusLabel.SetValue(Skeleton.AnimationProperty, new DefaultAnimation(AnimationTypes.Fade));
                TimeStatusLabel.SetValue(Skeleton.BackgroundColorProperty, new Color(0.7333333492279053, 0.7333333492279053, 0.7333333492279053, 1.0));
                BookedByContentStack.Children.Add(TimeStatusLabel);

                StackV.Children.Add(BookedByContentStack);

                // The stack becomes the only content of the frame. The frame is the single root
                // view of the cell.
                extenderFrame.Content = StackV;

                // Wraps the frame in the custom cell type that the list displays.
                var viewCell = new ExtendedViewCellCore
                {
                    View = extenderFrame
                };
                viewCell.SetBinding(ExtendedViewCellCore.SelectedBackgroundColorProperty, new Binding("SelectedOneTabColor"));
                // The lambda returns the finished cell, and the DataTemplate hands it to the list.
                return viewCell;
            });
        }
    }
}
