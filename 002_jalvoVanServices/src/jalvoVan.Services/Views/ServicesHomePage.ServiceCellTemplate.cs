/*
 * Builds in code the list cell for one service: a shadowed frame holding an image that fills its
 * area, with a half-transparent dark strip across the lower part showing the bound Name and
 * LikesCount. Every binding is by path only, so values come from whatever binding context the cell
 * is given. While that context's ShowShimmer is true, the Skeleton attached properties show the
 * frame and image as fading placeholders and hide the caption strip. Colors, fonts and the image
 * converter are looked up by key through FindResource. PlatformValue picks larger sizes on UWP.
 */
using System.Collections.Generic;
using FFImageLoading.Forms;
using jalvoVan.Core.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Skeleton;
using Xamarin.Forms.Skeleton.Animations;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Services.Views
{
    public partial class ServicesHomePage : ContentPage
    {
        private sealed partial class ServiceCellTemplate
        {
            /// <summary>
            /// Builds a new, independent cell on each call. The element tree is frame, then
            /// imageArea, then the image and the overlay, with the caption inside the overlay.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var cell = new ExtendedViewCellCore();
                var container = new StackLayout
                {
                    BackgroundColor = Color.Transparent
                };

                var frame = new ExtendedFrame
                {
                    Margin = new Thickness(16, 8, 16, 8),
                    Padding = new Thickness(0),
                    HasShadow = true,
                    CornerRadius = 0,
                    BackgroundColor = (Color)FindResource("WhiteColor")
                };
                // Marking the frame as a skeleton parent and binding its IsBusy to ShowShimmer
                // makes the whole card switch to its placeholder look while the bound item reports
                // ShowShimmer as true.
                frame.SetValue(Skeleton.IsParentProperty, true);
                frame.SetBinding(Skeleton.IsBusyProperty, new Binding("ShowShimmer"));
                // Each element gets its own animation from a separate CreateSkeletonAnimation call
                // instead of sharing one object.
                frame.SetValue(Skeleton.AnimationProperty, CreateSkeletonAnimation());
                frame.SetValue(Skeleton.BackgroundColorProperty, Color.FromHex("#BBBBBB"));

                // An AbsoluteLayout lets the image and the overlay stack on top of each other.
                // Each child gets bounds (0,0,1,1) with All flags, so it covers the whole area.
                // The area is 200 high, or 250 on UWP.
                var imageArea = new AbsoluteLayout
                {
                    Padding = new Thickness(0),
                    HeightRequest = PlatformValue(200, 250),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                AbsoluteLayout.SetLayoutBounds(imageArea, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(imageArea, AbsoluteLayoutFlags.All);

                var image = new CachedImage
                {
                    Aspect = Aspect.AspectFill,
                    HeightRequest = 200,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    MinimumHeightRequest = 200,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    DownsampleToViewSize = true,
                    LoadingPlaceholder = "image_placeholder.png"
                };
                AbsoluteLayout.SetLayoutBounds(image, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(image, AbsoluteLayoutFlags.All);
                // ImagePath passes through the cnvPlaceholderImageFormatter converter, with the
                // placeholder file name as its parameter. LoadingPlaceholder covers the time while
                // the cached image is still loading.
                image.SetBinding(CachedImage.SourceProperty, new Binding("ImagePath",
                    converter: (IValueConverter)FindResource("cnvPlaceholderImageFormatter"),
                    converterParameter: "image_placeholder.png"));
                image.SetValue(Skeleton.BackgroundColorProperty, Color.FromHex("#BBBBBB"));
                image.SetBinding(Skeleton.IsBusyProperty, new Binding("ShowShimmer"));
                image.SetValue(Skeleton.AnimationProperty, CreateSkeletonAnimation());
                imageArea.Children.Add(image);

                // The overlay covers the image area, but its top margin pushes its 60-high strip
                // toward the bottom. On mobile, 140 + 60 = 200, the full area height. On UWP, 180
                // + 60 = 240, inside the 250 area.
                var overlay = new StackLayout
                {
                    Margin = new Thickness(0, PlatformValue(140, 180), 0, 0),
                    HeightRequest = 60,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                AbsoluteLayout.SetLayoutBounds(overlay, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(overlay, AbsoluteLayoutFlags.All);
                // With Hide set, the caption strip is hidden while ShowShimmer is true instead of
                // being drawn as a shimmering block.
                overlay.SetValue(Skeleton.HideProperty, true);
                overlay.SetBinding(Skeleton.IsBusyProperty, new Binding("ShowShimmer"));
                overlay.SetValue(Skeleton.AnimationProperty, CreateSkeletonAnimation());

                var captionArea = new AbsoluteLayout
                {
                    HeightRequest = 60,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    IsEnabled = false
                };

                // A half-opacity black layer behind the caption. It is added to captionArea before
                // captionRow, so the text draws on top of it.
                var shade = new ContentView
                {
                    Margin = new Thickness(0, 0),
                    BackgroundColor = (Color)FindResource("BlackColor"),
                    HeightRequest = 60,
                    Opacity = 0.5
                };
                AbsoluteLayout.SetLayoutBounds(shade, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(shade, AbsoluteLayoutFlags.All);
                captionArea.Children.Add(shade);

                var captionRow = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                AbsoluteLayout.SetLayoutBounds(captionRow, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(captionRow, AbsoluteLayoutFlags.All);

                var nameLabel = new Label
                {
                    Margin = new Thickness(16, 0, 0, 0),
                    FontFamily = (string)FindResource("IntelRegularFont"),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    TextColor = (Color)FindResource("WhiteColor"),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    FontSize = PlatformValue(16, 18)
                };
                nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
                captionRow.Children.Add(nameLabel);

                // EndAndExpand and a right margin of 16 push the icon and count to the right edge.
                // This mirrors the 16 left margin on nameLabel.
                var likesRow = new StackLayout
                {
                    Margin = new Thickness(0, 0, 16, 0),
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 5,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };

                var likesIcon = new Image
                {
                    HeightRequest = 24,
                    Source = "like_filled.png",
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    WidthRequest = 24
                };
                likesRow.Children.Add(likesIcon);

                var likesLabel = new Label
                {
                    Margin = new Thickness(0, 12, 0, 0),
                    FontFamily = (string)FindResource("IntelRegularFont"),
                    HeightRequest = 30,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    TextColor = (Color)FindResource("WhiteColor"),
                    FontSize = PlatformValue(14, 16)
                };
                likesLabel.SetBinding(Label.TextProperty, new Binding("LikesCount"));
                likesRow.Children.Add(likesLabel);

                // Children are nested from the inside out. The overlay is added to imageArea after
                // the image, so it draws over the picture.
                captionRow.Children.Add(likesRow);
                captionArea.Children.Add(captionRow);
                overlay.Children.Add(captionArea);
                imageArea.Children.Add(overlay);

                frame.Content = imageArea;
                container.Children.Add(frame);
                cell.View = container;
                return cell;
            }

            /// <summary>
            /// Returns the first match from parentValues, taken in order. If none has the key, it
            /// falls back to Application.Current.Resources. A key missing from both throws
            /// KeyNotFoundException naming the key, so building the cell fails. Callers cast the
            /// result directly, so a resource of the wrong type throws InvalidCastException.
            /// </summary>
            private object FindResource(string key)
            {
                foreach (var parent in parentValues)
                {
                    // Providers whose IsResourcesCreated is false are skipped without reading
                    // their Resources.
                    if (parent is IResourcesProvider provider && provider.IsResourcesCreated
                        && provider.Resources.TryGetValue(key, out var value))
                    {
                        return value;
                    }
                }

                if (Application.Current != null && Application.Current.Resources != null
                    && Application.Current.Resources.TryGetValue(key, out var appValue))
                {
                    return appValue;
                }

                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }

            /// <summary>
            /// Produces a fade animation by calling the DefaultAnimation markup extension's
            /// ProvideValue directly, with a null service provider, instead of going through XAML.
            /// </summary>
            private static BaseAnimation CreateSkeletonAnimation()
            {
                var extension = new DefaultAnimationExtension { Source = AnimationTypes.Fade };
                return ((IMarkupExtension<BaseAnimation>)extension).ProvideValue(null);
            }

            /// <summary>
            /// Picks the UWP value only when Device.RuntimePlatform is UWP. For example,
            /// PlatformValue(16, 18) gives 18 on UWP and 16 on Android or iOS.
            /// </summary>
            private static double PlatformValue(double mobile, double uwp)
            {
                return Device.RuntimePlatform == Device.UWP ? uwp : mobile;
            }
        }
    }
}
