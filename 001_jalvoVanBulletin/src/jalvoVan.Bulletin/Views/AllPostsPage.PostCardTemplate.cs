/*
 * Builds, entirely in code, the list cell that shows one post as a card, and returns it as an
 * ExtendedViewCellCore whose view is a Frame around a vertical stack. The stack holds the author
 * avatar and title, a "posted by" block, a "#" plus category row and an optional description. Each
 * visual element is bound to properties of the cell's binding context, such as Title, Name,
 * Category, Description and CreatorImage. Colors, styles, fonts and converters come from
 * FindResource, which searches parentValues before the application resources. Font sizes are
 * picked per platform by OnPlatformSize.
 */
using ImageCircle.Forms.Plugin.Abstractions;
using jalvoVan.Core.CustomRenderers;
using jalvoVan.Core.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Skeleton;
using Xamarin.Forms.Skeleton.Animations;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Bulletin.Views {

    public partial class AllPostsPage : ContentPage {

        private sealed partial class PostCardTemplate {

            /// <summary>
            /// Every call creates a new tree of controls, so no two cells share views. The returned
            /// object is the cell itself, which the caller can use as a DataTemplate's content.
            /// </summary>
            internal object LoadDataTemplate() {
                var TemplateView = new ExtendedViewCellCore();
                var CardFrame = new Frame();
                var VerStack = new StackLayout();
                var horImageTitle = new StackLayout();
                var initialImage = new Frame();
                var InitialText = new Label();
                var circleImage = new CircleImage();
                var PostTitle = new Label();
                var StackAuthor = new StackLayout();
                var StackPostedBy = new StackLayout();
                var PostedByLabel = new Label();
                var PostAuthor = new Label();
                var stackPromotion = new StackLayout();
                var RoleCreator = new Label();
                var CategoryLabel = new Label();
                var DescriptionText = new Label();

                // A name scope is attached to the cell so that only initialImage and
                // DescriptionText can be looked up by name inside this cell. StyleId is filled
                // with the same name only when none was set.
                var nameScope = new NameScope();
                NameScope.SetNameScope(TemplateView, nameScope);
                ((INameScope)nameScope).RegisterName("initialImage", initialImage);
                if (initialImage.StyleId == null)
                    initialImage.StyleId = "initialImage";
                ((INameScope)nameScope).RegisterName("DescriptionText", DescriptionText);
                if (DescriptionText.StyleId == null)
                    DescriptionText.StyleId = "DescriptionText";

                // FindResource returns null for an unknown key. Casting null to Color throws,
                // whereas the Style, string and converter casts below accept null.
                TemplateView.SelectedBackgroundColor = (Color)FindResource("WhiteColor");

                // The arguments are left, top, right and bottom, so cards sit 16 in from each side
                // with 12 above and 4 below.
                CardFrame.Margin = new Thickness(16, 12, 16, 4);
                CardFrame.Padding = new Thickness(0, 0);
                CardFrame.HasShadow = false;
                CardFrame.CornerRadius = 4f;
                CardFrame.VerticalOptions = LayoutOptions.FillAndExpand;
                // Only UWP gets an explicit white card background. Other platforms keep the Frame
                // default.
                if (Device.RuntimePlatform == Device.UWP)
                    CardFrame.BackgroundColor = (Color)FindResource("WhiteColor");

                VerStack.Orientation = StackOrientation.Vertical;
                // The two-value Thickness gives 8 on the left and right and 16 on the top and
                // bottom.
                VerStack.Margin = new Thickness(8, 16);

                horImageTitle.Orientation = StackOrientation.Horizontal;

                // A 40 by 40 frame with a corner radius of 20 (half of 40) draws as a circle
                // holding the creator's initial.
                initialImage.Padding = new Thickness(0);
                initialImage.BackgroundColor = (Color)FindResource("LightGreyColor");
                initialImage.CornerRadius = 20f;
                initialImage.HeightRequest = 40;
                // Both initialImage and circleImage are bound to CreatorImage, each through a
                // different converter. The two converters decide from the same value which of the
                // two avatars is visible.
                initialImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("CreatorImage", converter: (IValueConverter)FindResource("initialToVisibility")));
                initialImage.WidthRequest = 40;

                InitialText.HorizontalTextAlignment = TextAlignment.Center;
                InitialText.SetBinding(Label.TextProperty, new Binding("CreatorInitial"));
                InitialText.TextColor = (Color)FindResource("DarkBlackColor");
                InitialText.VerticalTextAlignment = TextAlignment.Center;
                InitialText.FontFamily = (string)FindResource("IntelRegularFont");
                // On Android this gives 16, on iOS 16 and on UWP 18.
                InitialText.FontSize = OnPlatformSize(16, 16, 18);
                initialImage.Content = InitialText;
                horImageTitle.Children.Add(initialImage);

                circleImage.Aspect = Aspect.AspectFill;
                circleImage.HeightRequest = 40;
                circleImage.HorizontalOptions = LayoutOptions.Start;
                circleImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("CreatorImage", converter: (IValueConverter)FindResource("imageToVisibility")));
                // A second binding on the same CreatorImage value supplies the picture, separate
                // from the visibility binding above.
                circleImage.SetBinding(Image.SourceProperty, new Binding("CreatorImage"));
                circleImage.WidthRequest = 40;
                horImageTitle.Children.Add(circleImage);

                // The font family follows the IsRead flag through boolToFontConverter, so the
                // title's typeface can differ by read state.
                PostTitle.SetBinding(Label.FontFamilyProperty, new Binding("IsRead", converter: (IValueConverter)FindResource("boolToFontConverter")));
                PostTitle.HorizontalOptions = LayoutOptions.StartAndExpand;
                PostTitle.LineBreakMode = LineBreakMode.WordWrap;
                PostTitle.SetBinding(Label.TextProperty, new Binding("Title", BindingMode.TwoWay));
                PostTitle.VerticalOptions = LayoutOptions.CenterAndExpand;
                PostTitle.TextColor = (Color)FindResource("DarkBlackColor");
                // While ShowShimmer is true, the skeleton library treats the title as busy. It
                // then shows a placeholder with a fade animation and the grey background set
                // below.
                PostTitle.SetBinding(Xamarin.Forms.Skeleton.Skeleton.IsBusyProperty, new Binding("ShowShimmer"));
                // The markup extension is invoked directly with a null service provider to obtain
                // a fade BaseAnimation instance for this label.
                var animation = ((IMarkupExtension<BaseAnimation>)new DefaultAnimationExtension { Source = AnimationTypes.Fade }).ProvideValue(null);
                PostTitle.SetValue(Xamarin.Forms.Skeleton.Skeleton.AnimationProperty, animation);
                PostTitle.SetValue(Xamarin.Forms.Skeleton.Skeleton.BackgroundColorProperty, Color.FromHex("#BBBBBB"));
                PostTitle.FontSize = OnPlatformSize(16, 16, 18);
                horImageTitle.Children.Add(PostTitle);
                VerStack.Children.Add(horImageTitle);

                StackAuthor.Orientation = StackOrientation.Horizontal;
                StackAuthor.Margin = new Thickness(0);
                StackAuthor.Spacing = 0;
                StackAuthor.HorizontalOptions = LayoutOptions.FillAndExpand;

                StackPostedBy.Orientation = StackOrientation.Vertical;
                StackPostedBy.Margin = new Thickness(0);
                StackPostedBy.Padding = new Thickness(0);
                StackPostedBy.Spacing = 0;

                // The "Posted by" text is a fixed resource string rather than a binding. The right
                // margin of 4 separates it from the author name.
                PostedByLabel.Style = (Style)FindResource("Font14_label_Grey");
                PostedByLabel.Margin = new Thickness(0, 0, 4, 0);
                PostedByLabel.Text = AppResources.PostedByLabel;
                PostedByLabel.HorizontalOptions = LayoutOptions.Start;
                PostedByLabel.FontSize = OnPlatformSize(14, 14, 16);
                StackPostedBy.Children.Add(PostedByLabel);

                PostAuthor.Style = (Style)FindResource("Font14_label_DarkBlack_regulr");
                PostAuthor.SetBinding(Label.TextProperty, new Binding("Name"));
                PostAuthor.HorizontalOptions = LayoutOptions.StartAndExpand;
                PostAuthor.TextColor = (Color)FindResource("DarkBlackColor");
                PostAuthor.FontSize = OnPlatformSize(14, 14, 16);
                StackPostedBy.Children.Add(PostAuthor);
                StackAuthor.Children.Add(StackPostedBy);
                VerStack.Children.Add(StackAuthor);

                stackPromotion.Orientation = StackOrientation.Horizontal;
                stackPromotion.Spacing = 0;
                stackPromotion.Margin = new Thickness(0);
                stackPromotion.Padding = new Thickness(0);
                stackPromotion.HorizontalOptions = LayoutOptions.StartAndExpand;

                RoleCreator.Style = (Style)FindResource("Font14_label_DarkBlack_regulr");
                // A literal "#" is placed before the bound category text, so a category value X is
                // shown as "#" followed by X.
                RoleCreator.Text = "#";
                RoleCreator.HorizontalOptions = LayoutOptions.StartAndExpand;
                RoleCreator.TextColor = (Color)FindResource("DarkBlackColor");
                RoleCreator.FontSize = OnPlatformSize(14, 14, 16);
                stackPromotion.Children.Add(RoleCreator);

                CategoryLabel.Style = (Style)FindResource("Font14_label_DarkBlack_regulr");
                CategoryLabel.SetBinding(Label.TextProperty, new Binding("Category"));
                CategoryLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
                CategoryLabel.TextColor = (Color)FindResource("DarkBlackColor");
                CategoryLabel.FontSize = OnPlatformSize(14, 14, 16);
                stackPromotion.Children.Add(CategoryLabel);
                VerStack.Children.Add(stackPromotion);

                DescriptionText.LineBreakMode = LineBreakMode.WordWrap;
                DescriptionText.Style = (Style)FindResource("Font14_label_DarkBlack_regulr");
                DescriptionText.SetBinding(Label.TextProperty, new Binding("Description", BindingMode.TwoWay));
                // WidthRequest 300 limits the description width so that word wrapping happens
                // within the card.
                DescriptionText.WidthRequest = 300;
                // Visibility follows IsDescription, so a post without a description leaves no
                // empty label in the stack.
                DescriptionText.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDescription", BindingMode.TwoWay));
                DescriptionText.TextColor = (Color)FindResource("DarkBlackColor");
                DescriptionText.FontSize = OnPlatformSize(14, 14, 16);
                VerStack.Children.Add(DescriptionText);

                // The controls are nested only at the end: the stack goes into the frame, and the
                // frame becomes the cell's view.
                CardFrame.Content = VerStack;
                TemplateView.View = CardFrame;
                return TemplateView;
            }

            /// <summary>
            /// Looks up a key in each element of parentValues in order and returns the first match.
            /// Entries that are not VisualElements, or that have no Resources, are skipped. If
            /// nothing matches, it tries Application.Current.Resources, and it returns null when
            /// the key is found nowhere.
            /// </summary>
            private object FindResource(string key) {
                foreach (var parent in parentValues) {
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                        return value;
                }
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                    return appValue;
                return null;
            }

            /// <summary>
            /// Picks a size by Device.RuntimePlatform. UWP gets the third value and iOS the second,
            /// and every other platform, Android included, gets the first. For example,
            /// OnPlatformSize(14, 14, 16) returns 16 only on UWP.
            /// </summary>
            private static double OnPlatformSize(double android, double iOS, double uwp) {
                if (Device.RuntimePlatform == Device.UWP)
                    return uwp;
                if (Device.RuntimePlatform == Device.iOS)
                    return iOS;
                return android;
            }
        }
    }
}
