/*
 * Builds in code the visual tree of one list cell for a rejected appointment. A frame holds a
 * two-column grid. The left column is a status panel whose background comes from the item's status
 * colour; it shows the status text, time, date and icon. The right column shows category, offer,
 * duration and remarks. Every binding is a property path resolved against the cell's
 * BindingContext, and most labels carry a skeleton shimmer driven by ShowShimmer. Styles, colours
 * and converters come from FindResource, which searches parentValues first, then the application
 * resources, and falls back to default(T).
 */
using jalvoVan.Core.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Skeleton;
using Xamarin.Forms.Skeleton.Animations;
using Xamarin.Forms.Xaml;
using SkeletonView = Xamarin.Forms.Skeleton.Skeleton;

namespace jalvoVan.Services.Views.AppointmentTabs
{
    public partial class RejectedAppointments : ContentPage
    {
        private sealed partial class AppointmentCellTemplate
        {
            /// <summary>
            /// Each call returns a brand-new cell with its own controls and name scope. The tree is
            /// built from the leaves outward and only attached to the cell in the final steps.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var cell = new ExtendedViewCellCore();
                // The name scope is set on the cell so that the "status" name registered below
                // resolves within this cell instance only.
                var nameScope = new NameScope();
                NameScope.SetNameScope(cell, nameScope);
                // If "WhiteColor" is not found, FindResource returns default(Color) rather than
                // throwing.
                cell.SelectedBackgroundColor = FindResource<Color>("WhiteColor");

                var frame = new Frame
                {
                    Margin = new Thickness(16, 8, 16, 8),
                    Padding = new Thickness(0),
                    CornerRadius = 4f,
                    HasShadow = false,
                    BackgroundColor = FindResource<Color>("WhiteColor"),
                    IsClippedToBounds = true
                };

                var container = new StackLayout
                {
                    Padding = new Thickness(0, 8, 0, 0),
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                var grid = new Grid { Margin = new Thickness(0, 0, 0, 0) };
                // A 0.5-star column beside a 1-star column splits the width left after spacing in
                // a 1:2 ratio. For example, 300 units become 100 for the status panel and 200 for
                // the details.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var statusPanel = new StackLayout
                {
                    Padding = new Thickness(8, 16, 8, 16),
                    Margin = new Thickness(0, -8, 0, -2),
                    Spacing = 0
                };
                Grid.SetColumn(statusPanel, 0);
                // The panel's background colour is bound to StatusTextColor, not to a
                // background-named property.
                statusPanel.SetBinding(VisualElement.BackgroundColorProperty, "StatusTextColor");
                ApplyShimmer(statusPanel);

                var statusLabel = new Label
                {
                    Style = FindResource<Style>("Font14_label_DarkBlack_regulr"),
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };
                ((INameScope)nameScope).RegisterName("status", statusLabel);
                // StyleId is filled with the registered name only when nothing has already set it.
                if (statusLabel.StyleId == null)
                {
                    statusLabel.StyleId = "status";
                }
                statusLabel.SetBinding(Label.TextProperty, "AppointmentStatus");
                ApplyShimmer(statusLabel);
                statusPanel.Children.Add(statusLabel);

                var timeLabel = new Label
                {
                    Style = FindResource<Style>("Font20_DarkBlack_Reglr"),
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Start,
                    Margin = new Thickness(0, 8)
                };
                // Time and date both read AppointmentDate through the same converter and differ
                // only in the converter parameter: "Time" here, "DMY" for the date label.
                timeLabel.SetBinding(Label.TextProperty, new Binding("AppointmentDate", converter: FindResource<IValueConverter>("dateConverter"), converterParameter: "Time"));
                // The time label is hidden when IsDailySchedule is true, because its visibility
                // goes through the inverseBool converter. The date label has no such binding and
                // stays visible.
                timeLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDailySchedule", converter: FindResource<IValueConverter>("inverseBool")));
                ApplyShimmer(timeLabel);
                statusPanel.Children.Add(timeLabel);

                var dateLabel = new Label
                {
                    Style = FindResource<Style>("Font14_label_DarkBlack_regulr"),
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Start,
                    Margin = new Thickness(0, -8)
                };
                dateLabel.SetBinding(Label.TextProperty, new Binding("AppointmentDate", converter: FindResource<IValueConverter>("dateConverter"), converterParameter: "DMY"));
                ApplyShimmer(dateLabel);
                statusPanel.Children.Add(dateLabel);

                var statusIcon = new Image
                {
                    WidthRequest = 64,
                    HeightRequest = 64,
                    VerticalOptions = LayoutOptions.EndAndExpand,
                    HorizontalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, 8, 0, 0)
                };
                // The icon has no shimmer, so it keeps rendering its bound source while the other
                // controls show placeholders.
                statusIcon.SetBinding(Image.SourceProperty, "StatusIcon");
                statusPanel.Children.Add(statusIcon);

                grid.Children.Add(statusPanel);

                var detailsPanel = new StackLayout
                {
                    Margin = new Thickness(0, -8, 0, 0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0,
                    Padding = new Thickness(0, 16, 8, 16)
                };
                // The grid children are added only after each panel is filled; the column index
                // set here decides where the panel lands.
                Grid.SetColumn(detailsPanel, 1);

                var categoryLabel = new Label
                {
                    Style = FindResource<Style>("Font14_label_DarkBlack_regulr")
                };
                categoryLabel.SetBinding(Label.TextProperty, "ServiceCategoryName");
                // Category visibility follows the item's CategoryVisibility value, and this label
                // gets no shimmer.
                categoryLabel.SetBinding(VisualElement.IsVisibleProperty, "CategoryVisibility");
                detailsPanel.Children.Add(categoryLabel);

                var offerLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Start,
                    Style = FindResource<Style>("Font16_label_DarkBlack_regulr"),
                    Margin = new Thickness(0, 8)
                };
                offerLabel.SetBinding(Label.TextProperty, "OfferName");
                ApplyShimmer(offerLabel);
                detailsPanel.Children.Add(offerLabel);

                var durationLabel = new Label
                {
                    Style = FindResource<Style>("Font14_label_DarkBlack_regulr"),
                    HorizontalTextAlignment = TextAlignment.Start,
                    Margin = new Thickness(0, -8)
                };
                durationLabel.SetBinding(Label.TextProperty, "AppointmentDuration");
                detailsPanel.Children.Add(durationLabel);

                // The caption text is fixed and visible, unlike the other labels, so it shows even
                // when CancellationRemark is empty.
                var remarksCaption = new Label
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    TextColor = FindResource<Color>("GreyColor"),
                    VerticalTextAlignment = TextAlignment.End,
                    Margin = new Thickness(0, 16, 0, 0),
                    Text = "Remarks: ",
                    IsVisible = true
                };
                ApplyShimmer(remarksCaption);
                // The font size is set after construction, and only on the platforms handled in
                // SetPlatformFontSize.
                SetPlatformFontSize(remarksCaption);
                detailsPanel.Children.Add(remarksCaption);

                var remarksLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    TextColor = FindResource<Color>("DarkBlackColor"),
                    VerticalTextAlignment = TextAlignment.End,
                    Margin = new Thickness(0, 0)
                };
                remarksLabel.SetBinding(Label.TextProperty, "CancellationRemark");
                remarksLabel.IsVisible = true;
                ApplyShimmer(remarksLabel);
                SetPlatformFontSize(remarksLabel);
                detailsPanel.Children.Add(remarksLabel);

                grid.Children.Add(detailsPanel);
                container.Children.Add(grid);
                frame.Content = container;
                // The frame is wrapped in a ContentView before being assigned, so the cell's root
                // view is the ContentView.
                cell.View = new ContentView { Content = frame };
                return cell;
            }

            /// <summary>
            /// Attaches skeleton properties to a view. Busy state follows the item's ShowShimmer
            /// value, and a fade animation plays while busy over the fixed grey placeholder colour.
            /// </summary>
            private static void ApplyShimmer(View view)
            {
                view.SetBinding(SkeletonView.IsBusyProperty, "ShowShimmer");
                var animation = new DefaultAnimationExtension { Source = AnimationTypes.Fade };
                // The markup extension is evaluated directly with no service provider, to get the
                // animation object a XAML parser would otherwise create.
                view.SetValue(SkeletonView.AnimationProperty, ((IMarkupExtension<BaseAnimation>)animation).ProvideValue(null));
                view.SetValue(SkeletonView.BackgroundColorProperty, Color.FromHex("#BBBBBB"));
            }

            /// <summary>
            /// Android and iOS get size 14 and UWP gets 16. Any other platform keeps whatever size
            /// the label already has.
            /// </summary>
            private static void SetPlatformFontSize(Label label)
            {
                switch (Device.RuntimePlatform)
                {
                    case Device.Android:
                    case Device.iOS:
                        label.FontSize = 14;
                        break;
                    case Device.UWP:
                        label.FontSize = 16;
                        break;
                }
            }

            /// <summary>
            /// The first match wins. Each resource provider in parentValues is checked in order,
            /// then Application.Current.Resources.
            /// </summary>
            private T FindResource<T>(string key)
            {
                if (parentValues != null)
                {
                    foreach (object parent in parentValues)
                    {
                        // Providers whose resource dictionary has not been created are skipped
                        // without reading Resources.
                        if (parent is IResourcesProvider provider && provider.IsResourcesCreated && provider.Resources.TryGetValue(key, out object value))
                        {
                            // The cast is unchecked. A resource stored under the key with a
                            // different type throws InvalidCastException instead of falling
                            // through.
                            return (T)value;
                        }
                    }
                }
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out object appValue))
                {
                    return (T)appValue;
                }
                // When no source has the key, the result is default(T): null for Style and
                // converters, and the default struct for Color.
                return default(T);
            }
        }
    }
}
