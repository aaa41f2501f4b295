/*
 * Builds, in code, the list cell shown for each room on the maps and facility page. The cell is a
 * card with a header holding a status icon and the room name, caption and value rows for
 * building/floor and capacity, and two lower sections for availability and booking details. Each
 * shown value comes from a binding to a property name on the cell's binding context, so the
 * template holds no room data itself. Most elements also get a skeleton fade bound to ShowShimmer,
 * so one flag per item switches its placeholder look. Styles and the visibility converter are
 * looked up in the owning page's resources first and then in the application's.
 */
using jalvoVan.Core.CustomRenderers;
using jalvoVan.Core.Resources;
using jalvoVan.MapsAndFacility.ViewModels;
using ImageCircle.Forms.Plugin.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Skeleton;
using Xamarin.Forms.Skeleton.Animations;
using Xamarin.Forms.Xaml;

namespace jalvoVan.MapsAndFacility.Views
{
    public partial class MapsAndFacilityHomePage : ContentPage
    {
        /// <summary>
        /// Keeps the owning page only so that resource lookups can see the page's own dictionary
        /// before the application's.
        /// </summary>
        private sealed class RoomCellTemplate
        {
            /// <summary>
            /// Grey placeholder shade for the image and labels inside the card; the frame itself
            /// gets white instead.
            /// </summary>
            private static readonly Color ShimmerColor = Color.FromHex("#BBBBBB");

            /// <summary>
            /// May be null; FindResource then goes straight to the application resources.
            /// </summary>
            private readonly MapsAndFacilityHomePage page;

            internal RoomCellTemplate(MapsAndFacilityHomePage page)
            {
                this.page = page;
            }

            /// <summary>
            /// Returns a new cell tree on every call, and its shape matches the Func&lt;object&gt;
            /// factory that a DataTemplate takes. All bindings are by path, so one template serves
            /// any item that exposes these property names.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var cell = new ExtendedViewCellCore();
                // The highlight shown while the cell is selected comes from the item's
                // SelectedOneTabColor rather than a fixed colour.
                cell.SetBinding(ExtendedViewCellCore.SelectedBackgroundColorProperty, "SelectedOneTabColor");

                var frame = new ExtendedFrame
                {
                    Margin = new Thickness(16, 8, 16, 8),
                    Padding = new Thickness(8, 16, 8, 16),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HasShadow = false,
                    CornerRadius = 4f
                };
                // A white shimmer keeps the card its normal colour while busy, so the grey blocks
                // inside it stand out as placeholders.
                ApplyShimmer(frame, Color.White);
                frame.SetValue(Skeleton.IsParentProperty, true);

                // The negative vertical margin cancels part of the frame's padding: 16 top and
                // bottom minus 8 leaves 8, against the frame's 8 on the sides.
                var content = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, -8)
                };

                // Room header: status icon and room name
                var headerRow = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0),
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                // The 40 by 40 size is also set as the minimum, so a long room name cannot squeeze
                // the icon.
                var statusImage = new CircleImage
                {
                    WidthRequest = 40,
                    HeightRequest = 40,
                    MinimumHeightRequest = 40,
                    MinimumWidthRequest = 40,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                statusImage.SetBinding(Image.SourceProperty, new Binding("StatusIcon", BindingMode.TwoWay));
                ApplyShimmer(statusImage, ShimmerColor);
                headerRow.Children.Add(statusImage);

                var roomNameLabel = new Label { HorizontalOptions = LayoutOptions.StartAndExpand };
                roomNameLabel.SetBinding(Label.TextProperty, new Binding("RoomName", BindingMode.TwoWay));
                // The name colour follows the item's SelectedColor, as the availability time,
                // person and booked-time labels also do.
                roomNameLabel.SetBinding(Label.TextColorProperty, "SelectedColor");
                // The cast expects a Style under this key. If neither the page nor the application
                // defines it, the application dictionary's indexer throws and no cell is built.
                roomNameLabel.Style = (Style)FindResource("Font16_label_DarkBlack_regulr");
                roomNameLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                roomNameLabel.VerticalTextAlignment = TextAlignment.Center;
                roomNameLabel.SetBinding(VisualElement.BackgroundColorProperty, "RoomName");
                ApplyShimmer(roomNameLabel, ShimmerColor);
                headerRow.Children.Add(roomNameLabel);
                content.Children.Add(headerRow);

                // Captions for building/floor and capacity
                var captionRow = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                var buildingCaption = new Label
                {
                    Text = AppResources.BuildingAndFloor,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start
                };
                buildingCaption.Style = (Style)FindResource("Font14_label_Grey");
                ApplyShimmer(buildingCaption, ShimmerColor);
                // An explicitly set FontSize takes precedence over the size in the style, so
                // captions show at 16 on UWP and at 14 elsewhere.
                buildingCaption.FontSize = PlatformFontSize();
                captionRow.Children.Add(buildingCaption);

                // EndAndExpand plus end text alignment pins the capacity caption to the right
                // edge, opposite the building caption. The value row below repeats the same
                // layout.
                var capacityCaption = new Label
                {
                    Text = AppResources.Capacity,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.End
                };
                capacityCaption.Style = (Style)FindResource("Font14_label_Grey");
                ApplyShimmer(capacityCaption, ShimmerColor);
                capacityCaption.FontSize = PlatformFontSize();
                captionRow.Children.Add(capacityCaption);
                content.Children.Add(captionRow);

                // Values for building/floor and capacity
                var valueRow = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                var buildingLabel = new Label { HorizontalOptions = LayoutOptions.StartAndExpand };
                buildingLabel.SetBinding(Label.TextProperty, new Binding("BuildingAndFloorName", BindingMode.TwoWay));
                buildingLabel.Style = (Style)FindResource("Font14_label_DarkBlack_regulr");
                buildingLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                buildingLabel.VerticalTextAlignment = TextAlignment.Center;
                buildingLabel.SetBinding(VisualElement.BackgroundColorProperty, "BuildingAndFloorName");
                ApplyShimmer(buildingLabel, ShimmerColor);
                valueRow.Children.Add(buildingLabel);

                var capacityLabel = new Label { HorizontalOptions = LayoutOptions.EndAndExpand };
                // The capacity is bound as the ready-made CapacityString, so any formatting of the
                // number happens on the item.
                capacityLabel.SetBinding(Label.TextProperty, new Binding("CapacityString", BindingMode.TwoWay));
                capacityLabel.HorizontalTextAlignment = TextAlignment.End;
                capacityLabel.Style = (Style)FindResource("Font14_label_DarkBlack_regulr");
                capacityLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                capacityLabel.VerticalTextAlignment = TextAlignment.Center;
                ApplyShimmer(capacityLabel, ShimmerColor);
                valueRow.Children.Add(capacityLabel);
                content.Children.Add(valueRow);

                // Availability section
                var availabilityContainer = new StackLayout { Margin = new Thickness(0) };
                // Outer gate for the availability block. The inner section has its own visibility
                // binding, so the block shows only when IsAvailability and the converter result
                // both allow it.
                availabilityContainer.SetBinding(VisualElement.IsVisibleProperty, "IsAvailability");

                var availabilitySection = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // Both lower sections bind to RoomAvailabilityStatusIcon through the same
                // converter. Only the parameter differs ("Availability" here, "BookedDetails"
                // below), and the converter alone decides which of them shows.
                availabilitySection.SetBinding(VisualElement.IsVisibleProperty, new Binding(
                    "RoomAvailabilityStatusIcon",
                    converter: (IValueConverter)FindResource("visibilityConverter"),
                    converterParameter: "Availability"));
                availabilitySection.HorizontalOptions = LayoutOptions.FillAndExpand;
                availabilitySection.Spacing = 0;
                availabilitySection.Margin = new Thickness(0, 8, 0, 0);

                // Neither the availability caption and time nor the booking labels below get a
                // shimmer, unlike the rows above.
                var availabilityCaption = new Label
                {
                    Text = AppResources.AvailabilityText,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start
                };
                availabilityCaption.Style = (Style)FindResource("Font14_label_Grey");
                availabilityCaption.FontSize = PlatformFontSize();
                availabilitySection.Children.Add(availabilityCaption);

                var availabilityTimeLabel = new Label();
                availabilityTimeLabel.SetBinding(Label.TextProperty, new Binding("RoomAvailabilityTime", BindingMode.TwoWay));
                availabilityTimeLabel.SetBinding(Label.TextColorProperty, "SelectedColor");
                availabilityTimeLabel.Style = (Style)FindResource("Font14_label_DarkBlack_regulr");
                availabilityTimeLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                availabilityTimeLabel.VerticalTextAlignment = TextAlignment.Center;
                availabilityTimeLabel.HorizontalTextAlignment = TextAlignment.Start;
                availabilityTimeLabel.HorizontalOptions = LayoutOptions.Start;
                availabilityTimeLabel.SetBinding(VisualElement.BackgroundColorProperty, "RoomAvailabilityTime");
                availabilitySection.Children.Add(availabilityTimeLabel);

                availabilityContainer.Children.Add(availabilitySection);
                content.Children.Add(availabilityContainer);

                // Booking details section
                var bookedSection = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // The booking section is added straight to the content, not inside the
                // IsAvailability container. IsAvailability therefore has no effect on it.
                bookedSection.SetBinding(VisualElement.IsVisibleProperty, new Binding(
                    "RoomAvailabilityStatusIcon",
                    converter: (IValueConverter)FindResource("visibilityConverter"),
                    converterParameter: "BookedDetails"));
                bookedSection.HorizontalOptions = LayoutOptions.FillAndExpand;
                bookedSection.Spacing = 0;
                bookedSection.Margin = new Thickness(0, 8, 0, 0);

                // This row gets its own 8-unit top margin on top of the section's, so booking
                // captions sit 16 below the rows above.
                var bookedCaptionRow = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 8, 0, 0)
                };

                var bookedByCaption = new Label
                {
                    Text = AppResources.BookedBy,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start
                };
                bookedByCaption.Style = (Style)FindResource("Font14_label_Grey");
                bookedByCaption.FontSize = PlatformFontSize();
                bookedCaptionRow.Children.Add(bookedByCaption);

                var bookedTimeCaption = new Label
                {
                    Text = AppResources.BookedTime,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.End
                };
                bookedTimeCaption.Style = (Style)FindResource("Font14_label_Grey");
                bookedTimeCaption.FontSize = PlatformFontSize();
                bookedCaptionRow.Children.Add(bookedTimeCaption);
                bookedSection.Children.Add(bookedCaptionRow);

                var bookedValueRow = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                var personLabel = new Label { HorizontalOptions = LayoutOptions.StartAndExpand };
                personLabel.SetBinding(Label.TextProperty, new Binding("RoomPersonName", BindingMode.TwoWay));
                personLabel.SetBinding(Label.TextColorProperty, "SelectedColor");
                personLabel.Style = (Style)FindResource("Font14_label_DarkBlack_regulr");
                personLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                personLabel.VerticalTextAlignment = TextAlignment.Center;
                bookedValueRow.Children.Add(personLabel);

                var bookedTimeLabel = new Label { HorizontalOptions = LayoutOptions.EndAndExpand };
                // The start and end time arrive as one preformatted string, StatusStartEndTime,
                // shown right-aligned opposite the person's name.
                bookedTimeLabel.SetBinding(Label.TextProperty, new Binding("StatusStartEndTime", BindingMode.TwoWay));
                bookedTimeLabel.HorizontalTextAlignment = TextAlignment.End;
                bookedTimeLabel.SetBinding(Label.TextColorProperty, "SelectedColor");
                bookedTimeLabel.Style = (Style)FindResource("Font14_label_DarkBlack_regulr");
                bookedTimeLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                bookedTimeLabel.VerticalTextAlignment = TextAlignment.Center;
                bookedValueRow.Children.Add(bookedTimeLabel);
                bookedSection.Children.Add(bookedValueRow);

                content.Children.Add(bookedSection);

                // The frame only becomes the cell's view once its whole content tree has been
                // built.
                frame.Content = content;
                cell.View = frame;
                return cell;
            }

            /// <summary>
            /// Returns the page's entry when there is one, so the page can override an
            /// application-wide style or converter under the same key.
            /// </summary>
            private object FindResource(string key)
            {
                if (page != null && page.Resources.TryGetValue(key, out var value))
                {
                    return value;
                }
                // Reached when the page is null or lacks the key. A key missing here too makes the
                // indexer throw.
                return Application.Current.Resources[key];
            }

            private static double PlatformFontSize()
            {
                // Returns 16 when Device.RuntimePlatform is UWP and 14 for every other platform,
                // such as Android or iOS.
                return Device.RuntimePlatform == Device.UWP ? 16d : 14d;
            }

            /// <summary>
            /// Gets the fade animation the same way XAML markup would, by calling the extension's
            /// ProvideValue with no service provider.
            /// </summary>
            private static BaseAnimation FadeAnimation()
            {
                var extension = new DefaultAnimationExtension { Source = AnimationTypes.Fade };
                // Called once for each view that gets a shimmer, through ApplyShimmer.
                return ((IMarkupExtension<BaseAnimation>)extension).ProvideValue(null);
            }

            /// <summary>
            /// Bundles the three skeleton settings shared by every shimmering element: the busy
            /// flag, the fade animation and the placeholder colour.
            /// </summary>
            private static void ApplyShimmer(BindableObject view, Color backgroundColor)
            {
                // Bound by path, so each element's busy state follows the ShowShimmer value of
                // that cell's own item.
                view.SetBinding(Skeleton.IsBusyProperty, "ShowShimmer");
                view.SetValue(Skeleton.AnimationProperty, FadeAnimation());
                view.SetValue(Skeleton.BackgroundColorProperty, backgroundColor);
            }
        }
    }
}
