/*
 * Builds, in code, the list cell that shows one commute entry on the settings page. The cell is a
 * card with a mode icon and title, a days row, leave-home and leave-office times, and delete and
 * edit buttons. Each part binds to properties of the item in the cell's binding context. Most
 * parts also bind Skeleton.IsBusy to ShowShimmer, so they show a fading placeholder while that
 * flag is true. Styles, converters and colours are found by key through FindResource. The buttons
 * reach the list view through FindReference, so their commands run against the list's binding
 * context with the item as parameter.
 */
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Skeleton;
using Xamarin.Forms.Skeleton.Animations;
using Xamarin.Forms.Xaml;

using jalvoVan.Core.CustomRenderers;
using jalvoVan.Core.Resources;

namespace jalvoVan.ParkAndRide.Views.Commute
{
    public partial class CommuteSettingsPage : ContentPage
    {
        public CommuteSettingsPage()
        {
            InitializeComponent();
        }

        private sealed partial class CommuteItemTemplate
        {
            /// <summary>
            /// Placeholder colour for text labels while shimmering; container layouts shimmer in
            /// white instead.
            /// </summary>
            private static readonly Color ShimmerColor = Color.FromHex("#BBBBBB");
            private static readonly Color ButtonColor = Color.FromHex("#2AACE2");

            /// <summary>
            /// Builds the whole cell tree in one pass and returns it as the template's content.
            /// Every FindResource or FindReference call throws KeyNotFoundException if its key or
            /// name is absent, so a missing style or list view stops the template from loading.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var cell = new ExtendedViewCellCore();
                // A transparent selected background keeps a tapped card from being tinted by
                // selection.
                cell.SetValue(ExtendedViewCellCore.SelectedBackgroundColorProperty, Color.Transparent);

                var item = new Frame
                {
                    StyleId = "Item",
                    Margin = new Thickness(16, 12, 16, 4),
                    Padding = new Thickness(8),
                    CornerRadius = 5,
                    HasShadow = false
                };
                // Marked as a skeleton parent, so the skeleton library treats the card as a
                // container of shimmering children.
                item.SetValue(Skeleton.IsParentProperty, true);
                ApplyShimmer(item, Color.White);
                var whiteColor = FindResource("WhiteColor");
                // Only UWP takes the WhiteColor resource; Android, iOS and others keep the
                // platform default frame colour.
                item.BackgroundColor = Device.RuntimePlatform == Device.UWP ? (Color)whiteColor : Color.Default;

                var cardLayout = new StackLayout { Spacing = 0 };

                var headerLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };

                var imageFrame = new Frame { Style = (Style)FindResource("RoundedImageFrameStyle") };
                var modeImage = new Image();
                // The icon is chosen from CommuteModeName by the stringToImageConverter resource
                // rather than from a stored image path.
                modeImage.SetBinding(Image.SourceProperty, new Binding("CommuteModeName", converter: (IValueConverter)FindResource("stringToImageConverter")));
                modeImage.Style = (Style)FindResource("RoundedImageStyle");
                imageFrame.Content = modeImage;
                headerLayout.Children.Add(imageFrame);

                var titleLabel = new Label();
                titleLabel.SetBinding(Label.TextProperty, "Title");
                titleLabel.Style = (Style)FindResource("Font24_label_DarkBlack");
                titleLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                ApplyShimmer(titleLabel, ShimmerColor);
                headerLayout.Children.Add(titleLabel);

                cardLayout.Children.Add(headerLayout);

                // Row 0 is sized to the days line and spans both columns; row 1 takes the rest and
                // holds the home and office blocks side by side.
                var detailsGrid = new Grid
                {
                    Margin = new Thickness(0),
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Star }
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Star }
                    }
                };

                var daysLayout = new StackLayout
                {
                    Margin = new Thickness(0, 5, 0, 0),
                    Spacing = 1,
                    Orientation = StackOrientation.Horizontal
                };
                Grid.SetRow(daysLayout, 0);
                Grid.SetColumnSpan(daysLayout, 2);
                Grid.SetColumn(daysLayout, 0);

                var daysCaption = CreateDetailLabel();
                daysCaption.Text = "Days: ";
                daysLayout.Children.Add(daysCaption);

                var daysValue = CreateDetailLabel();
                daysValue.SetBinding(Label.TextProperty, "Days");
                daysLayout.Children.Add(daysValue);

                detailsGrid.Children.Add(daysLayout);

                var homeLayout = new StackLayout { Orientation = StackOrientation.Vertical };
                Grid.SetRow(homeLayout, 1);
                Grid.SetColumn(homeLayout, 0);
                // Visibility follows the raw FromHomeCommuteTime value through
                // stringToBoolConverter, while the text shown comes from the separate
                // FromHomeCommuteTimeUIDisplay property.
                homeLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("FromHomeCommuteTime", converter: (IValueConverter)FindResource("stringToBoolConverter")));
                homeLayout.SetValue(Skeleton.IsParentProperty, true);
                ApplyShimmer(homeLayout, Color.White);

                var homeCaption = CreateDetailLabel();
                homeCaption.Text = AppResources.LeaveHomeby;
                homeLayout.Children.Add(homeCaption);

                var homeValue = CreateDetailLabel();
                homeValue.SetBinding(Label.TextProperty, "FromHomeCommuteTimeUIDisplay");
                homeValue.TextColor = (Color)FindResource("DarkBlackColor");
                homeLayout.Children.Add(homeValue);

                detailsGrid.Children.Add(homeLayout);

                var officeLayout = new StackLayout();
                Grid.SetRow(officeLayout, 1);
                // The column is bound from FromHomeCommuteTime, not FromOfficeCommuteTime. The
                // office block's position therefore depends on the home time, as decided by
                // homeAndOfficeAlignmentConverter.
                officeLayout.SetBinding(Grid.ColumnProperty, new Binding("FromHomeCommuteTime", converter: (IValueConverter)FindResource("homeAndOfficeAlignmentConverter")));
                officeLayout.Orientation = StackOrientation.Vertical;
                officeLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("FromOfficeCommuteTime", converter: (IValueConverter)FindResource("stringToBoolConverter")));
                // The office block is pushed to the end of its cell only on UWP; Android, iOS and
                // other platforms fill it.
                officeLayout.HorizontalOptions = ForPlatform(LayoutOptions.Fill, LayoutOptions.EndAndExpand, LayoutOptions.Fill);
                officeLayout.SetValue(Skeleton.IsParentProperty, true);
                ApplyShimmer(officeLayout, Color.White);

                var officeCaption = CreateDetailLabel();
                officeCaption.Text = AppResources.LeaveOfficeby;
                officeLayout.Children.Add(officeCaption);

                var officeValue = CreateDetailLabel();
                officeValue.SetBinding(Label.TextProperty, "FromOfficeCommuteTimeUIDisplay");
                officeValue.TextColor = (Color)FindResource("DarkBlackColor");
                officeLayout.Children.Add(officeValue);

                detailsGrid.Children.Add(officeLayout);

                cardLayout.Children.Add(detailsGrid);

                var actionLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Start,
                    Margin = new Thickness(0, 16, 5, 16)
                };
                // The action row follows the same ShowShimmer flag but has Hide set, so while busy
                // it is hidden instead of drawn as a placeholder.
                actionLayout.SetBinding(Skeleton.IsBusyProperty, "ShowShimmer");
                actionLayout.SetValue(Skeleton.HideProperty, true);

                // Both buttons are tied to the view named CommuteListView and to this card's
                // frame, so each command receives the card's item.
                actionLayout.Children.Add(CreateCommandButton("delete_group.png", new Thickness(0), "OnCommuteDeleteCommand", FindReference("CommuteListView"), item));
                actionLayout.Children.Add(CreateCommandButton("edit_group.png", new Thickness(8, 0, 0, 0), "OnCommuteEditCommand", FindReference("CommuteListView"), item));

                cardLayout.Children.Add(actionLayout);

                item.Content = cardLayout;
                cell.View = item;
                return cell;
            }

            /// <summary>
            /// Shared factory for the grey caption and value labels, each wired to the grey
            /// shimmer.
            /// </summary>
            private Label CreateDetailLabel()
            {
                var label = new Label
                {
                    Style = (Style)FindResource("Font14_label_Grey"),
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Start
                };
                ApplyShimmer(label, ShimmerColor);
                return label;
            }

            private static Button CreateCommandButton(string image, Thickness margin, string commandPath, object listView, Frame item)
            {
                var button = new Button
                {
                    Image = image,
                    Margin = margin,
                    BackgroundColor = ButtonColor
                };
                // Rebinding the button's context to the list view's context makes the command path
                // resolve on the list's model instead of on the row item.
                button.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: listView));
                button.SetBinding(Button.CommandProperty, commandPath);
                // The parameter comes from the card frame's context, which is the row item, so the
                // command knows which commute to act on.
                button.SetBinding(Button.CommandParameterProperty, new Binding("BindingContext", source: item));
                // Android and iOS get 32 units, UWP 36, and any other platform -1, which lets
                // Xamarin.Forms size the button itself.
                button.WidthRequest = ForPlatform(32d, 36d, -1d);
                button.HeightRequest = ForPlatform(32d, 36d, -1d);
                button.CornerRadius = ForPlatform(2, 4, -1);
                return button;
            }

            /// <summary>
            /// Binds busy state to ShowShimmer and attaches a fade animation and a placeholder
            /// background. The same placeholder state is therefore applied to every view passed in.
            /// </summary>
            private static void ApplyShimmer(View view, Color shimmerBackground)
            {
                view.SetBinding(Skeleton.IsBusyProperty, "ShowShimmer");
                // The fade animation is built by calling the markup extension directly with no
                // service provider.
                var animation = ((IMarkupExtension<BaseAnimation>)new DefaultAnimationExtension { Source = AnimationTypes.Fade }).ProvideValue(null);
                view.SetValue(Skeleton.AnimationProperty, animation);
                view.SetValue(Skeleton.BackgroundColorProperty, shimmerBackground);
            }

            /// <summary>
            /// Chooses a value by runtime platform. For example, on Android ForPlatform(2, 4, -1)
            /// gives 2, on UWP it gives 4, and on any platform outside Android, iOS and UWP it
            /// gives -1.
            /// </summary>
            private static T ForPlatform<T>(T mobile, T uwp, T fallback)
            {
                switch (Device.RuntimePlatform)
                {
                    case Device.Android:
                    case Device.iOS:
                        return mobile;
                    case Device.UWP:
                        return uwp;
                    default:
                        return fallback;
                }
            }

            /// <summary>
            /// Searches parentValues in order and returns the first VisualElement resource
            /// dictionary holding the key. The application resources are only a fallback.
            /// </summary>
            private object FindResource(string key)
            {
                foreach (var parent in parentValues)
                {
                    if (parent is VisualElement element && element.Resources.TryGetValue(key, out var value))
                        return value;
                }

                // The application-level lookup is skipped when no Application is running, so the
                // call then falls through to the exception.
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                    return appValue;

                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }

            /// <summary>
            /// Returns the first non-null match from FindByName across the Element entries of
            /// parentValues. Entries that are not Elements are passed over.
            /// </summary>
            private object FindReference(string name)
            {
                foreach (var parent in parentValues)
                {
                    if (parent is Element element)
                    {
                        var found = element.FindByName<object>(name);
                        if (found != null)
                            return found;
                    }
                }

                throw new KeyNotFoundException($"Can not find the object referenced by {name}");
            }
        }
    }
}
