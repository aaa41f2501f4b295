/*
 * Builds, in code, the list cell for one event: a framed card with an image that can be hidden, a
 * title row, and location, session-time and date rows, each bound by property name to the cell's
 * binding context. LoadDataTemplate creates each child and adds it to its stack, then adds the
 * stacks to their parents and wraps the frame in an ExtendedViewCellCore. While the bound
 * ShowShimmer value is true, the skeleton properties draw placeholder blocks over the labels and
 * hide the icons. Label styles are looked up by key through FindStyle, which checks parentValues
 * before the application's resources.
 */
using jalvoVan.Core.CustomRenderers;
using jalvoVan.Core.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Skeleton;
using Xamarin.Forms.Skeleton.Animations;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Services.Views
{
    public partial class EventsServicePage : ContentPage
    {
        private sealed partial class EventCellTemplate
        {
            /// <summary>
            /// Placeholder fill for skeleton labels while loading: fully opaque (alpha 1.0), with
            /// equal red, green and blue components.
            /// </summary>
            static readonly Color SkeletonColor = new Color(0.7333333492279053, 0.7333333492279053, 0.7333333492279053, 1.0);

            /// <summary>
            /// A new view tree is created on every call, so no control is shared between cells; the
            /// result is returned as object.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var cell = new ExtendedViewCellCore();

                var frame = new ExtendedFrame
                {
                    CornerRadius = 5,
                    Margin = new Thickness(16, 8, 16, 8),
                    Padding = new Thickness(0, 0, 0, 0),
                    HasShadow = false,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // The frame is the skeleton parent (IsParent true) with a white background, so the
                // card is treated as one loading group while its children draw their own
                // placeholders inside it.
                frame.SetBinding(Skeleton.IsBusyProperty, "ShowShimmer");
                frame.SetValue(Skeleton.AnimationProperty, CreateAnimation());
                frame.SetValue(Skeleton.BackgroundColorProperty, Color.White);
                frame.SetValue(Skeleton.IsParentProperty, true);

                var mainStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                var eventImage = new Image
                {
                    HeightRequest = 150,
                    Aspect = Aspect.AspectFill,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // When IsEventImage is false the image is hidden and takes no space in the stack,
                // even if EventImage supplies a source.
                eventImage.SetBinding(VisualElement.IsVisibleProperty, "IsEventImage");
                eventImage.SetBinding(Image.SourceProperty, "EventImage");
                mainStack.Children.Add(eventImage);

                var titleStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Fill,
                    Margin = new Thickness(10, 10, 10, 5)
                };

                var lblTitle = new Label
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center
                };
                lblTitle.SetBinding(Label.TextProperty, "ServiceName");
                ApplySkeleton(lblTitle);
                // If the key is found nowhere, FindStyle returns null and the label is left with
                // no style instead of failing.
                lblTitle.Style = FindStyle("Font16_DarkBlue_Reglr");
                titleStack.Children.Add(lblTitle);

                // Fixed text from resources rather than a binding, so every cell shows the same
                // words; it still gets a skeleton placeholder while loading.
                var lblOpenEvent = new Label
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    Text = AppResources.OpenEventText,
                    VerticalTextAlignment = TextAlignment.Center
                };
                ApplySkeleton(lblOpenEvent);
                lblOpenEvent.Style = FindStyle("Font12_DarkBlack_Italic");
                titleStack.Children.Add(lblOpenEvent);
                mainStack.Children.Add(titleStack);

                var bottomStack = new StackLayout
                {
                    VerticalOptions = LayoutOptions.End,
                    Margin = new Thickness(10, 5, 10, 10)
                };

                var locationStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Start,
                    Margin = new Thickness(0)
                };

                var locationImage = new Image
                {
                    Source = "to_location_b.png",
                    Aspect = Aspect.AspectFill,
                    HeightRequest = 25,
                    WidthRequest = 25,
                    VerticalOptions = LayoutOptions.Center
                };
                // Icons use Hide instead of a colored block: while ShowShimmer is true the icon is
                // hidden, and only the label's placeholder shows in the row.
                locationImage.SetBinding(Skeleton.IsBusyProperty, "ShowShimmer");
                locationImage.SetValue(Skeleton.HideProperty, true);
                locationStack.Children.Add(locationImage);

                var lblLocation = new Label
                {
                    HorizontalOptions = LayoutOptions.End,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center
                };
                lblLocation.SetBinding(Label.TextProperty, "EventLocation");
                ApplySkeleton(lblLocation);
                lblLocation.Style = FindStyle("Font16_label_DarkBlack_regulr");
                locationStack.Children.Add(lblLocation);
                bottomStack.Children.Add(locationStack);

                var timeStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Start,
                    Margin = new Thickness(0)
                };
                // A false IsClockVisible hides the whole session row, including the SessionInfo
                // text.
                timeStack.SetBinding(VisualElement.IsVisibleProperty, "IsClockVisible");

                var clockImage = new Image
                {
                    Source = "clock_circular_icon.png",
                    VerticalOptions = LayoutOptions.Center
                };
                clockImage.SetBinding(VisualElement.IsVisibleProperty, "IsClockVisible");
                clockImage.SetBinding(Skeleton.IsBusyProperty, "ShowShimmer");
                clockImage.SetValue(Skeleton.HideProperty, true);
                timeStack.Children.Add(clockImage);

                var lblSessionTime = new Label
                {
                    HorizontalOptions = LayoutOptions.End,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalTextAlignment = TextAlignment.Center
                };
                lblSessionTime.SetBinding(Label.TextProperty, "SessionInfo");
                ApplySkeleton(lblSessionTime);
                lblSessionTime.Style = FindStyle("Font16_label_DarkBlack_regulr");
                timeStack.Children.Add(lblSessionTime);
                bottomStack.Children.Add(timeStack);

                var dateStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Start,
                    Margin = new Thickness(0)
                };

                var calendarImage = new Image
                {
                    Source = "Calendar_Blue.png",
                    Aspect = Aspect.AspectFill,
                    HeightRequest = 25,
                    WidthRequest = 25,
                    VerticalOptions = LayoutOptions.Center
                };
                calendarImage.SetBinding(Skeleton.IsBusyProperty, "ShowShimmer");
                calendarImage.SetValue(Skeleton.HideProperty, true);
                dateStack.Children.Add(calendarImage);

                var lblDate = new Label
                {
                    HorizontalOptions = LayoutOptions.End,
                    HorizontalTextAlignment = TextAlignment.Start
                };
                lblDate.SetBinding(Label.TextProperty, "Date");
                ApplySkeleton(lblDate);
                lblDate.VerticalTextAlignment = TextAlignment.Center;
                lblDate.Style = FindStyle("Font16_label_DarkBlack_regulr");
                dateStack.Children.Add(lblDate);
                bottomStack.Children.Add(dateStack);

                mainStack.Children.Add(bottomStack);

                frame.Content = mainStack;
                cell.View = frame;
                return cell;
            }

            /// <summary>
            /// Produces the fade animation by calling the same markup extension that XAML would
            /// use, with a null service provider; it is called again for the frame and for each
            /// label.
            /// </summary>
            static BaseAnimation CreateAnimation()
            {
                var extension = new DefaultAnimationExtension { Source = AnimationTypes.Fade };
                return ((IMarkupExtension<BaseAnimation>)extension).ProvideValue(null);
            }

            /// <summary>
            /// Skeleton setup shared by the labels: they show a SkeletonColor block with a fade
            /// while ShowShimmer is true. It sets neither IsParent, as the frame does, nor Hide, as
            /// the icons do.
            /// </summary>
            static void ApplySkeleton(View view)
            {
                view.SetBinding(Skeleton.IsBusyProperty, "ShowShimmer");
                view.SetValue(Skeleton.AnimationProperty, CreateAnimation());
                view.SetValue(Skeleton.BackgroundColorProperty, SkeletonColor);
            }

            /// <summary>
            /// Resolves a Style by resource key. The first VisualElement in parentValues whose
            /// Resources contain the key ends the search, so earlier entries win over later ones
            /// and over Application.Current.Resources.
            /// </summary>
            Style FindStyle(string key)
            {
                if (parentValues != null)
                {
                    foreach (var value in parentValues)
                    {
                        if (value is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var resource))
                            return resource as Style;
                    }
                }

                // The null-conditional handles a missing Application.Current and falls through to
                // returning null.
                var appResources = Application.Current?.Resources;
                if (appResources != null && appResources.TryGetValue(key, out var appResource))
                    return appResource as Style;

                // For example, a key that no resource dictionary holds ends here, and the caller
                // then assigns null to Style.
                return null;
            }
        }
    }
}
