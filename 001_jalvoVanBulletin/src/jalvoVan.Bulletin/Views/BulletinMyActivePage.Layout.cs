/*
 * Builds the active-posts page in code, layering a background, empty-state frame, paginated post
 * list, post-limit popup and create button in one absolute layout bound to view-model properties.
 */
using jalvoVan.Bulletin.Converters;
using jalvoVan.Bulletin.Helper;
using jalvoVan.Core.Behaviours;
using jalvoVan.Core.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Skeleton.Animations;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Bulletin.Views
{
    public partial class BulletinMyActivePage : ContentPage
    {
        private void InitializeComponent()
        {
            var converters = new ResourceDictionary
            {
                { "boolinverter", new BooleanInverseConverter() },
                { "boolColorConverter", new BoolToColorConverter() },
                { "longPressColorConverter", new BoolToColorLongPress() },
                { "boolToFontConverter", new BoolToFontAttributeConverter() },
                { "imageToVisibility", new StringToImageVisibility() },
                { "initialToVisibility", new StringToVisibilityConverter() }
            };

            var withImagesTemplate = new DataTemplate(CreateActivePostsWithImagesCell);
            var withOutImagesTemplate = new DataTemplate(CreateActivePostsWithOutImagesCell);
            var eventWithImagesTemplate = new DataTemplate(CreateActivePostsEventWithImagesCell);
            var eventWithOutImagesTemplate = new DataTemplate(CreateActivePostsEventWithOutImagesCell);
            var templateSelector = new ActivePostsDataTemplateSelector
            {
                ActivePostsWithImagesTemplate = withImagesTemplate,
                ActivePostsWithOutImagesTemplate = withOutImagesTemplate,
                ActivePostsEventWithImagesTemplate = eventWithImagesTemplate,
                ActivePostsEventWithOutImagesTemplate = eventWithOutImagesTemplate
            };
            var templates = new ResourceDictionary
            {
                { "ActivePosts_WithImages_Template", withImagesTemplate },
                { "ActivePosts_WithOutImages_Template", withOutImagesTemplate },
                { "ActivePosts_Event_WithImages_Template", eventWithImagesTemplate },
                { "ActivePosts_Event_WithOutImages_Template", eventWithOutImagesTemplate },
                { "ActivePosts_DataTemplateSelector", templateSelector }
            };

            Title = "Active";
            BackgroundImage = OnPlatform("BackgroundGloss.png", "BackgroundGloss.png", "");
            Resources.Add(converters);
            Resources.Add(templates);

            var rootLayout = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = OnPlatform(new Thickness(0, 0, 0, 0), new Thickness(0, 44, 0, -50), new Thickness(-10, 4, 10, 50))
            };

            var backgroundImage = new Image
            {
                Source = "BackgroundGloss.png",
                Aspect = Aspect.AspectFill,
                IsVisible = OnPlatform(false, true, false)
            };
            AbsoluteLayout.SetLayoutBounds(backgroundImage, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(backgroundImage, AbsoluteLayoutFlags.All);
            rootLayout.Children.Add(backgroundImage);

            var noPostsFrame = new Frame
            {
                Padding = 0,
                Margin = 16,
                HasShadow = false,
                BackgroundColor = Color.White,
                CornerRadius = 5
            };
            AbsoluteLayout.SetLayoutBounds(noPostsFrame, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(noPostsFrame, AbsoluteLayoutFlags.All);
            noPostsFrame.SetBinding(IsVisibleProperty, "IsNoPostsVisible");

            var noPostsLayout = new StackLayout { Padding = 0, Margin = 0 };
            noPostsLayout.Children.Add(new Image
            {
                Source = "postLimit_reached.png",
                WidthRequest = 100,
                HeightRequest = 100,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 80, 0, 10)
            });

            var userNameLabel = new Label
            {
                FontFamily = StaticResource<string>("IntelRegularFont"),
                TextColor = Color.FromHex("#1A3E6F"),
                Margin = new Thickness(0, 20, 0, 0),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = OnPlatform(24d, 24d, 26d)
            };
            userNameLabel.SetBinding(Label.TextProperty, "UserName");
            noPostsLayout.Children.Add(userNameLabel);

            noPostsLayout.Children.Add(new Label
            {
                FontFamily = StaticResource<string>("IntelRegularFont"),
                Text = AppResources.NoActivePostsLabel,
                TextColor = Color.FromHex("#555555"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(50, 0, 50, 0),
                FontSize = OnPlatform(14d, 14d, 16d)
            });

            noPostsLayout.Children.Add(new Label
            {
                FontFamily = StaticResource<string>("IntelRegularFont"),
                Text = AppResources.NoPostsActiveText,
                TextColor = Color.FromHex("#555555"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(50, 0, 50, 100),
                FontSize = OnPlatform(16d, 16d, 18d)
            });

            noPostsFrame.Content = noPostsLayout;
            rootLayout.Children.Add(noPostsFrame);

            var listContainer = new StackLayout();
            AbsoluteLayout.SetLayoutBounds(listContainer, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(listContainer, AbsoluteLayoutFlags.All);

            var listLayout = new StackLayout
            {
                Padding = 0,
                Margin = OnPlatform(new Thickness(0), new Thickness(0), new Thickness(5, 0, 5, 0))
            };

            var postLimitLayout = new StackLayout
            {
                BackgroundColor = StaticResource<Color>("LightGreyColor"),
                HeightRequest = 60,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Start,
                Margin = OnPlatform(new Thickness(0), new Thickness(0), new Thickness(-5, 0, -5, 0))
            };
            postLimitLayout.SetBinding(IsVisibleProperty, "IsPostLimitVisible");

            postLimitLayout.Children.Add(new Label
            {
                Margin = new Thickness(20, 0, 20, 0),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Text = AppResources.PostDailyLimitLabel,
                TextColor = Color.FromHex("#252525"),
                VerticalOptions = LayoutOptions.Center,
                FontFamily = StaticResource<string>("IntelRegularFont"),
                FontSize = OnPlatform(14d, 14d, 16d)
            });

            var activePostCountLabel = new Label
            {
                Margin = new Thickness(20, 0, -25, 0),
                HorizontalOptions = LayoutOptions.End,
                TextColor = Color.FromHex("#252525"),
                VerticalOptions = LayoutOptions.Center,
                FontFamily = StaticResource<string>("IntelRegularFont"),
                FontSize = OnPlatform(14d, 14d, 16d)
            };
            activePostCountLabel.SetBinding(Label.TextProperty, "ActivePostLimitCount");
            postLimitLayout.Children.Add(activePostCountLabel);

            var maxPostCountLabel = new Label
            {
                Margin = new Thickness(20, 0, 25, 0),
                HorizontalOptions = LayoutOptions.End,
                TextColor = Color.FromHex("#252525"),
                VerticalOptions = LayoutOptions.Center,
                FontFamily = StaticResource<string>("IntelRegularFont"),
                FontSize = OnPlatform(14d, 14d, 16d)
            };
            maxPostCountLabel.SetBinding(Label.TextProperty, "MaxPostCount");
            postLimitLayout.Children.Add(maxPostCountLabel);

            listLayout.Children.Add(postLimitLayout);

            var activeList = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                Margin = new Thickness(0, 0, 0, 0),
                BackgroundColor = Color.Transparent,
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                VerticalOptions = LayoutOptions.FillAndExpand,
                ItemTemplate = templateSelector
            };
            activeList.SetBinding(ListView.ItemsSourceProperty, "ActivePostsList");
            activeList.SetBinding(ListView.SelectedItemProperty, new Binding("BindingContext.SelectedPost", BindingMode.TwoWay, source: this));
            activeList.SetValue(Xamarin.Forms.Skeleton.Skeleton.IsParentProperty, true);
            activeList.SetBinding(Xamarin.Forms.Skeleton.Skeleton.IsBusyProperty, "ShowShimmer");
            activeList.SetValue(Xamarin.Forms.Skeleton.Skeleton.AnimationProperty,
                new Xamarin.Forms.Skeleton.DefaultAnimationExtension { Source = AnimationTypes.Fade }.ProvideValue(null));

            var paginationBehavior = new PaginationBehavior();
            paginationBehavior.SetBinding(PaginationBehavior.LoadMoreCommandProperty, "LoadMoreActiveItems");
            activeList.Behaviors.Add(paginationBehavior);

            activeList.Footer = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = StaticResource<double>("ListViewFooterHeight")
            };

            listLayout.Children.Add(activeList);
            listContainer.Children.Add(listLayout);
            rootLayout.Children.Add(listContainer);

            var popupView = new ContentView
            {
                Padding = new Thickness(10, 0),
                BackgroundColor = Color.White
            };
            AbsoluteLayout.SetLayoutBounds(popupView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(popupView, AbsoluteLayoutFlags.All);
            popupView.SetBinding(IsVisibleProperty, new Binding("IsPostLimit", BindingMode.TwoWay));

            var popupLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 5,
                Margin = new Thickness(0, 60)
            };
            AbsoluteLayout.SetLayoutBounds(popupLayout, new Rectangle(1, 1, 1, 1));
            AbsoluteLayout.SetLayoutFlags(popupLayout, AbsoluteLayoutFlags.All);

            popupLayout.Children.Add(new Image
            {
                Source = "no_archieve",
                WidthRequest = 80,
                HeightRequest = 80,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 60, 0, 10)
            });

            popupLayout.Children.Add(new Label
            {
                FontFamily = StaticResource<string>("IntelBoldFont"),
                Text = AppResources.ExceededPostLimitText,
                Margin = new Thickness(0, -50, 0, 0),
                TextColor = Color.FromHex("#555555"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = OnPlatform(16d, 16d, 18d)
            });

            popupView.Content = popupLayout;
            rootLayout.Children.Add(popupView);

            var fabLayout = new StackLayout
            {
                Style = StaticResource<Style>("FabStacklayoutStyle"),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            AbsoluteLayout.SetLayoutBounds(fabLayout, new Rectangle(1, 1, 1, 1));
            AbsoluteLayout.SetLayoutFlags(fabLayout, AbsoluteLayoutFlags.All);

            var createPostButton = new Button
            {
                BackgroundColor = StaticResource<Color>("FloatingButtonPurpleBG"),
                CommandParameter = "Create",
                CornerRadius = 30,
                HeightRequest = 60,
                Image = "CreatePost_w.png",
                WidthRequest = 60
            };
            createPostButton.SetBinding(Button.CommandProperty, "PostActionCommand");
            createPostButton.SetBinding(IsVisibleProperty, new Binding("IsFloatingButtonVisible", BindingMode.TwoWay));
            fabLayout.Children.Add(createPostButton);
            rootLayout.Children.Add(fabLayout);

            Content = rootLayout;

            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("MyActivePage", this);
            nameScope.RegisterName("ActiveList", activeList);
            nameScope.RegisterName("PopupView", popupView);

            MyActivePage = this;
            ActiveList = activeList;
            PopupView = popupView;
        }

        private static T StaticResource<T>(string key)
        {
            // Throws if the key is missing from the application resources or holds another type.
            return (T)Application.Current.Resources[key];
        }

        private static T OnPlatform<T>(T android, T iOS, T uwp)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    return android;
                case Device.iOS:
                    return iOS;
                case Device.UWP:
                    return uwp;
                default:
                    // Other platforms get the type's default, so margins become zero and the
                    // background image is hidden.
                    return default(T);
            }
        }
    }
}
