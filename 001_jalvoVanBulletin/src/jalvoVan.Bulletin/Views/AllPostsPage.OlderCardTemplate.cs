/*
 * Builds, in code, the item template for the page's list of posts: each row is a cell holding a
 * rounded card that stacks an image area, a header with the creator's avatar or initial and the
 * title, a "posted by" line, a hashtag category line and an optional description. Every control is
 * bound by property name to the row's item (Image, CreatorInitial, CreatorImage, Title, IsRead,
 * Name, Category, Description, IsDescription), while the image tap is bound through the page to
 * its own binding context. Converters come from the page's Resources and colors, fonts and styles
 * from the application's resources, so both dictionaries must hold every key used here. The
 * template is finally handed to listView.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using ImageCircle.Forms.Plugin.Abstractions;
using jalvoVan.Bulletin.Helper;
using jalvoVan.Core.Models;
using jalvoVan.Core.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Bulletin.Views
{
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AllPostsPage : ContentPage
    {
        #region Method
        /// <summary>
        /// Runs InitializeComponent first and only then builds and assigns the template, because
        /// the template reads the page's Resources and is stored on listView.
        /// </summary>
        public AllPostsPage()
        {
            // Loads the page's XAML. The template below looks up converters in the page's
            // Resources and is assigned to listView, so this call must come before both.
            InitializeComponent();


            //------Support template
            var loadDataTemplate = new DataTemplate(() =>
            {
                var viewCell = new jalvoVan.Core.CustomRenderers.ExtendedViewCellCore();
                // Uses the app's WhiteColor resource as the colour a selected row shows. The cast
                // assumes that resource holds a Color.
                viewCell.SelectedBackgroundColor = (Color)Application.Current.Resources["WhiteColor"];

                // The card's margins are 16 left and right, 12 above and 4 below. Only UWP gets an
                // explicit white background; on Android and iOS no entry matches, so OnPlatform
                // supplies its default value.
                var extendedFrame = new Frame
                {
                    Margin = new Thickness(16, 12, 16, 4),
                    Padding = new Thickness(0, 0),
                    BackgroundColor = new OnPlatform<Color>
                    {
                        Platforms =
                        {
                            new On
                            {
                                Platform = new[] { "UWP" },
                                Value = (Color)Application.Current.Resources["WhiteColor"]
                            }
                        }
                    },
                    HasShadow = false,
                    CornerRadius = 4,
                    VerticalOptions = LayoutOptions.FillAndExpand

                };

                // Blurred copy of the post's image that sits behind the sharp one. postImage keeps
                // Image's default aspect, which fits the whole picture inside the box, so any
                // space it leaves empty shows this blurred fill. DownsampleToViewSize makes the
                // loader decode at the view's size rather than at full resolution.
                var blurImage = new CachedImage
                {
                    Aspect = Aspect.AspectFill,
                    DownsampleToViewSize = true,
                    Transformations =
                    {
                      new BlurredTransformation
                      {
                        // Blur strength. A larger radius gives a softer backdrop.
                        Radius = 20
                      }
                    },
                    VerticalOptions = LayoutOptions.Fill,
                    HorizontalOptions = LayoutOptions.Fill,
                    IsVisible = new OnPlatform<bool>
                    {
                        Platforms =
                        {
                          new On
                          {
                            // The backdrop is made visible on each of the three listed platforms.
                            Platform = new[] { "Android" },
                            Value = true
                          },
                          new On
                          {
                            Platform = new[] { "iOS" },
                            Value = true
                          },
                          new On
                          {
                            Platform = new[] { "UWP" },
                            Value = true
                          }
                        }
                    }
                };
                // Bound to the same Image property as postImage, so both layers always show the
                // same picture.
                blurImage.SetBinding(CachedImage.SourceProperty, "Image");

                // The foreground image is given a height of 150, the same as the grid that holds
                // it.
                var postImage = new Image
                {
                    HeightRequest = 150,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                postImage.SetBinding(Image.SourceProperty, "Image");
                // The image's visibility comes from the page converter keyed imageToVisibility,
                // applied to the item's Image value.
                postImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("Image", converter: (IValueConverter)Resources["imageToVisibility"]));

                // Both children share the grid's single cell, and the child added later is drawn
                // on top. Listing blurImage before postImage keeps the sharp image above the blur.
                // Swapping the two would hide the sharp image behind the blur.
                var imageGrid = new Grid
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    HeightRequest = 150,
                    Children =
                    {
                        blurImage,
                        postImage
                    }
                };
                // Proportional bounds (0, 0, 1, 1) together with the All flag make the grid fill
                // its AbsoluteLayout parent completely.
                AbsoluteLayout.SetLayoutBounds(imageGrid, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(imageGrid, AbsoluteLayoutFlags.All);
                // The grid uses the same converter and property as postImage, so when the
                // converter hides the image the whole 150-high area collapses along with it,
                // blurred backdrop included.
                imageGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("Image", converter: (IValueConverter)Resources["imageToVisibility"]));

                var imageTapGesture = new TapGestureRecognizer
                {
                    NumberOfTapsRequired = 1
                };
                // A cell's binding context is the item, not the page's view model. This binding
                // therefore uses the page itself as its source and reads ImagePopUpCommand through
                // the page's BindingContext. If the page has no BindingContext, or the context has
                // no such command, tapping does nothing.
                imageTapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ImagePopUpCommand", source: this));
                // Unlike the command, the parameter has no source set, so it resolves against the
                // item and passes that item's Image value to the command.
                imageTapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Image");
                // The recognizer is attached to the grid, so a tap anywhere on the image area,
                // blur included, fires the command.
                imageGrid.GestureRecognizers.Add(imageTapGesture);

                // An AbsoluteLayout wraps the image grid. The grid's proportional bounds above are
                // measured against this layout.
                var imageLayout = new AbsoluteLayout
                {
                    Children =
                    {
                        imageGrid
                    }
                };
                // These bounds take effect only if the parent is an AbsoluteLayout. Here the
                // parent is a StackLayout, so they set values that nothing reads.
                AbsoluteLayout.SetLayoutBounds(imageLayout, new Rectangle(0, 0, 1, 1));
                AbsoluteLayout.SetLayoutFlags(imageLayout, AbsoluteLayoutFlags.All);

                // The initial is shown at 16 on Android and iOS and 18 on UWP, centred both ways
                // inside its 40x40 frame.
                var initialLabel = new Label
                {
                    FontSize = new OnPlatform<double>
                    {
                        Platforms =
                        {
                            new On
                            {
                                Platform = new[] { "Android" },
                                Value = 16d
                            },
                            new On
                            {
                                Platform = new[] { "iOS" },
                                Value = 16d
                            },
                            new On
                            {
                                Platform = new[] { "UWP" },
                                Value = 18d
                            }
                        }
                    },
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = (Color)Application.Current.Resources["DarkBlackColor"],
                    FontFamily = (string)Application.Current.Resources["IntelRegularFont"]
                };
                // Shows the item's CreatorInitial text.
                initialLabel.SetBinding(Label.TextProperty, "CreatorInitial");

                // A corner radius of 20 on a 40x40 frame (half its side) makes the frame a circle.
                var initialFrame = new Frame
                {
                    BackgroundColor = (Color)Application.Current.Resources["LightGreyColor"],
                    Padding = new Thickness(0),
                    CornerRadius = 20,
                    HeightRequest = 40,
                    WidthRequest = 40,
                    Content = initialLabel
                };
                // The initial's visibility and creatorImage's visibility both read CreatorImage,
                // through two different converters. Together the two converters decide whether the
                // photo or the initial is shown; this code itself does not guarantee that exactly
                // one of them is visible.
                initialFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("CreatorImage", converter: (IValueConverter)Resources["initialToVisibility"]));

                // Round avatar photo, 40x40 like the initial frame, so switching between them does
                // not move the title.
                var creatorImage = new CircleImage
                {
                    Aspect = Aspect.AspectFill,
                    HeightRequest = 40,
                    WidthRequest = 40,
                    HorizontalOptions = LayoutOptions.Start
                };
                creatorImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("CreatorImage", converter: (IValueConverter)Resources["imageToVisibility"]));
                creatorImage.SetBinding(Image.SourceProperty, "CreatorImage");

                var titleLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    TextColor = (Color)Application.Current.Resources["DarkBlackColor"],
                    FontSize = new OnPlatform<double>
                    {
                        Platforms =
                        {
                            new On
                            {
                                Platform = new[] { "Android" },
                                Value = 16d
                            },
                            new On
                            {
                                Platform = new[] { "iOS" },
                                Value = 16d
                            },
                            new On
                            {
                                Platform = new[] { "UWP" },
                                Value = 18d
                            }
                        }
                    }
                };
                // The title's font family comes from the item's IsRead flag via
                // boolToFontConverter, so read and unread posts can use different faces. No
                // FontFamily is set locally, so nothing overrides this binding.
                titleLabel.SetBinding(Label.FontFamilyProperty, new Binding("IsRead", converter: (IValueConverter)Resources["boolToFontConverter"]));
                titleLabel.SetBinding(Label.TextProperty, "Title", BindingMode.TwoWay);

                // Order of the children sets their left-to-right order: initial or photo first,
                // then the title. The title's StartAndExpand takes the remaining width. The 8-unit
                // side margin is shared by the rows below so they line up.
                var headerLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Margin = new Thickness(8, 0, 8, 0),
                    Children =
                    {
                        initialFrame,
                        creatorImage,
                        titleLabel
                    }
                };

                // The style is applied first, but FontSize and TextColor set here are local
                // values, and local values win over the style's setters.
                var nameLabel = new Label
                {
                    Style = (Style)Application.Current.Resources["Font14_label_DarkBlack_regulr"],
                    FontSize = new OnPlatform<double>
                    {
                        Platforms =
                        {
                            new On
                            {
                                Platform = new[] { "Android" },
                                Value = 14d
                            },
                            new On
                            {
                                Platform = new[] { "iOS" },
                                Value = 14d
                            },
                            new On
                            {
                                Platform = new[] { "UWP" },
                                Value = 16d
                            }
                        }
                    },
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    TextColor = (Color)Application.Current.Resources["DarkBlackColor"]
                };
                nameLabel.SetBinding(Label.TextProperty, "Name");

                // Horizontal row with zero spacing whose single child is a vertical stack. That
                // stack places the localized "posted by" label directly above the creator's name.
                var postedByLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Margin = new Thickness(8, 0, 8, 0),
                    Spacing = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Children =
                    {
                        new StackLayout
                        {
                            Orientation = StackOrientation.Vertical,
                            Margin = new Thickness(0),
                            Padding = new Thickness(0),
                            Spacing = 0,
                            Children =
                            {
                                new Label
                                {
                                    // A 4-unit right margin, and the label's text comes from
                                    // AppResources, so it follows the app's localization.
                                    Margin = new Thickness(0, 0, 4, 0),
                                    Style = (Style)Application.Current.Resources["Font14_label_Grey"],
                                    FontSize = new OnPlatform<double>
                                    {
                                        Platforms =
                                        {
                                            new On
                                            {
                                                Platform = new[] { "Android" },
                                                Value = 14d
                                            },
                                            new On
                                            {
                                                Platform = new[] { "iOS" },
                                                Value = 14d
                                            },
                                            new On
                                            {
                                                Platform = new[] { "UWP" },
                                                Value = 16d
                                            }
                                        }
                                    },
                                    Text = AppResources.PostedByLabel,
                                    HorizontalOptions = LayoutOptions.Start
                                },
                                nameLabel
                            }
                        }
                    }
                };

                // Category text at 14 on Android and iOS and 16 on UWP, matching the other detail
                // lines.
                var categoryLabel = new Label
                {
                    Style = (Style)Application.Current.Resources["Font14_label_DarkBlack_regulr"],
                    FontSize = new OnPlatform<double>
                    {
                        Platforms =
                        {
                            new On
                            {
                                Platform = new[] { "Android" },
                                Value = 14d
                            },
                            new On
                            {
                                Platform = new[] { "iOS" },
                                Value = 14d
                            },
                            new On
                            {
                                Platform = new[] { "UWP" },
                                Value = 16d
                            }
                        }
                    },
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    TextColor = (Color)Application.Current.Resources["DarkBlackColor"]
                };
                categoryLabel.SetBinding(Label.TextProperty, "Category");

                // With spacing and padding set to zero, the literal "#" label sits directly
                // against the category, so a category shows as a hashtag.
                var categoryLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0,
                    Margin = new Thickness(8, 0, 8, 0),
                    Padding = new Thickness(0),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Children =
                    {
                        new Label
                        {
                            // A fixed "#" drawn in the same style, sizes and colour as the
                            // category label, so the two read as one word.
                            Style = (Style)Application.Current.Resources["Font14_label_DarkBlack_regulr"],
                            Text = "#",
                            HorizontalOptions = LayoutOptions.StartAndExpand,
                            FontSize = new OnPlatform<double>
                            {
                                Platforms =
                                {
                                    new On
                                    {
                                        Platform = new[] { "Android" },
                                        Value = 14d
                                    },
                                    new On
                                    {
                                        Platform = new[] { "iOS" },
                                        Value = 14d
                                    },
                                    new On
                                    {
                                        Platform = new[] { "UWP" },
                                        Value = 16d
                                    }
                                }
                            },
                            TextColor = (Color)Application.Current.Resources["DarkBlackColor"]
                        },
                        categoryLabel
                    }
                };

                // WidthRequest 300 together with WordWrap makes long descriptions break across
                // lines.
                var descriptionLabel = new Label
                {
                    Style = (Style)Application.Current.Resources["Font14_label_DarkBlack_regulr"],
                    Margin = new Thickness(8, 0, 8, 0),
                    LineBreakMode = LineBreakMode.WordWrap,
                    WidthRequest = 300,
                    FontSize = new OnPlatform<double>
                    {
                        Platforms =
                        {
                            new On
                            {
                                Platform = new[] { "Android" },
                                Value = 14d
                            },
                            new On
                            {
                                Platform = new[] { "iOS" },
                                Value = 14d
                            },
                            new On
                            {
                                Platform = new[] { "UWP" },
                                Value = 16d
                            }
                        }
                    },
                    TextColor = (Color)Application.Current.Resources["DarkBlackColor"]

                };
                descriptionLabel.SetBinding(Label.TextProperty, "Description", BindingMode.TwoWay);
                // The description is shown or hidden by the item's IsDescription flag, not by
                // whether Description has text.
                descriptionLabel.SetBinding(VisualElement.IsVisibleProperty, "IsDescription", BindingMode.TwoWay);

                // The child order here is the card's top-to-bottom layout: image area, header,
                // posted-by, category, description. The 16-unit vertical margin pads the top and
                // bottom of the card's contents.
                extendedFrame.Content = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Margin = new Thickness(0, 16),
                    Children =
                    {
                        imageLayout,
                        headerLayout,
                        postedByLayout,
                        categoryLayout,
                        descriptionLabel
                    }
                };

                // The card becomes the cell's content, and the finished cell is returned to the
                // ListView, which creates a separate cell this way for each row it shows.
                viewCell.View = extendedFrame;
                return viewCell;
            });

            // Assigning the template makes listView build every row through the factory above.
            // Rows created before this assignment would not use it, so it is the constructor's
            // final step.
            listView.ItemTemplate = loadDataTemplate;
        }
        #endregion
    }
}
