/*
 * Builds the closed-issues page in code: a background image shown only on iOS, over a grid where
 * an empty-list message and a skeleton-loading list overlap, each shown by its own view-model
 * flag.
 */
using jalvoVan.Core.Resources;
using jalvoVan.Services.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Skeleton;
using Xamarin.Forms.Skeleton.Animations;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Services.Views {
    public partial class MyLoggedIssuesClosedPage : global::Xamarin.Forms.ContentPage {

        private void InitializeComponent() {
            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("ClosedTABpage", this);
            if (StyleId == null) {
                StyleId = "ClosedTABpage";
            }
            ClosedTABpage = this;

            Resources = new ResourceDictionary {
                { "stringToboolConverter", new StringToBoolConverter() },
                { "statusToImageConverter", new StatusToImageConverter() },
                { "imageToBoolConverter", new ImageToBoolConverter() }
            };
            Title = "Closed";
            BackgroundImage = OnPlatform("BackgroundGloss.png", "BackgroundGloss.png", "");

            var rootLayout = new AbsoluteLayout {
                Margin = OnPlatform(new Thickness(0, 44, 0, -50), new Thickness(0, 4, 0, 4), new Thickness(-10, 4, 10, 50))
            };

            var backgroundImage = new Image {
                Source = ImageSource.FromFile("BackgroundGloss.png"),
                Aspect = Aspect.AspectFill,
                IsVisible = OnPlatform(true, false, false)
            };
            AbsoluteLayout.SetLayoutBounds(backgroundImage, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(backgroundImage, AbsoluteLayoutFlags.All);
            rootLayout.Children.Add(backgroundImage);

            var contentGrid = new Grid {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            AbsoluteLayout.SetLayoutBounds(contentGrid, new Rectangle(1, 1, 1, 1));
            AbsoluteLayout.SetLayoutFlags(contentGrid, AbsoluteLayoutFlags.All);

            var emptyFrame = new Frame {
                Margin = new Thickness(16),
                BackgroundColor = StaticResource<Color>("WhiteColor"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = 4f,
                HasShadow = false
            };
            emptyFrame.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleClosedEmptyList");
            AbsoluteLayout.SetLayoutBounds(emptyFrame, new Rectangle(1, 1, 1, 1));
            AbsoluteLayout.SetLayoutFlags(emptyFrame, AbsoluteLayoutFlags.All);

            var emptyLabel = new Label {
                Text = AppResources.NoClosedIssuesText,
                TextColor = StaticResource<Color>("DarkGreyColor"),
                FontFamily = StaticResource<string>("IntelRegularFont"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(30, 0, 30, 0),
                FontSize = OnPlatform(14d, 14d, 18d)
            };
            emptyFrame.Content = emptyLabel;
            contentGrid.Children.Add(emptyFrame);

            var listLayout = new StackLayout {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = OnPlatform(new Thickness(0), new Thickness(0), new Thickness(5, 0, 5, 0))
            };
            listLayout.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleClosedIssuesList");
            AbsoluteLayout.SetLayoutBounds(listLayout, new Rectangle(1, 1, 1, 1));
            AbsoluteLayout.SetLayoutFlags(listLayout, AbsoluteLayoutFlags.All);

            var listView = new ListView(ListViewCachingStrategy.RecycleElement) {
                HasUnevenRows = true,
                SelectionMode = ListViewSelectionMode.None,
                SeparatorVisibility = SeparatorVisibility.None,
                BackgroundColor = Color.Transparent
            };
            listView.SetBinding(ListView.ItemsSourceProperty, "ClosedIssuesList", BindingMode.TwoWay);
            listView.SetValue(global::Xamarin.Forms.Skeleton.Skeleton.IsParentProperty, true);
            listView.SetBinding(global::Xamarin.Forms.Skeleton.Skeleton.IsBusyProperty, "ShowShimmer");
            var shimmerAnimation = ((IMarkupExtension<BaseAnimation>)new DefaultAnimationExtension { Source = AnimationTypes.Fade }).ProvideValue(null);
            listView.SetValue(global::Xamarin.Forms.Skeleton.Skeleton.AnimationProperty, shimmerAnimation);

            var itemTemplate = new DataTemplate();
            var templateLoader = new IssueCardTemplate {
                parentValues = new object[] { itemTemplate, listView, listLayout, contentGrid, rootLayout, this },
                root = this
            };
            ((IDataTemplate)itemTemplate).LoadTemplate = templateLoader.LoadDataTemplate;
            listView.ItemTemplate = itemTemplate;

            var footer = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = StaticResource<double>("ListViewFooterHeight80")
            };
            listView.Footer = footer;

            listLayout.Children.Add(listView);
            contentGrid.Children.Add(listLayout);
            rootLayout.Children.Add(contentGrid);
            Content = rootLayout;
        }

        /// <summary>
        /// Other platforms get default(T), such as false, 0 or null.
        /// </summary>
        private static T OnPlatform<T>(T iOS, T android, T uwp) {
            switch (Device.RuntimePlatform) {
                case Device.iOS:
                    return iOS;
                case Device.Android:
                    return android;
                case Device.UWP:
                    return uwp;
                default:
                    return default(T);
            }
        }

        /// <summary>
        /// The cast throws if the app resource under the key is not a T.
        /// </summary>
        private static T StaticResource<T>(string key) {
            return (T)Application.Current.Resources[key];
        }
    }
}
