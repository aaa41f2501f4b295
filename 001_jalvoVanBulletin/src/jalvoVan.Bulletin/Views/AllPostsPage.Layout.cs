/*
 * Builds the message-board page in code by registering converters and card templates in the page
 * resources, then layering a background image, two empty-state frames, a tab strip over a posts
 * carousel, and a floating create button in an AbsoluteLayout. The tab strip and carousel both
 * take CategoriesPageList as items and two-way bind their selection to CurrentTabVm, so picking a
 * tab and moving the carousel stay in step. Fonts, colors and styles come from application-wide
 * resources.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using jalvoVan.Bulletin.Converters;
using jalvoVan.Bulletin.Helper;
using jalvoVan.Core.Models;
using jalvoVan.Core.Resources;
using Prism.Mvvm;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Skeleton;
using Xamarin.Forms.Skeleton.Animations;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Bulletin.Views
{
    [ExcludeFromCodeCoverage]
    public partial class AllPostsPage : ContentPage
    {
        /// <summary>
        /// Assigned once in InitializeComponent and null before that call.
        /// </summary>
        private CollectionView CustomTabsView;

        public AllPostsPage()
        {
            InitializeComponent();
            ConfigureBindingContext();
        }

        private void InitializeComponent()
        {
            var converters = new ResourceDictionary
            {
                { "boolToColorConverter", new BoolToColorConverter() },
                { "boolToFontConverter", new BoolToFontAttributeConverter() },
                { "initialToVisibility", new StringToVisibilityConverter() },
                { "imageToVisibility", new StringToImageVisibility() },
                { "inverseBoolConverter", new BooleanInverseConverter() }
            };

            var eventCardWithImagesTemplate = new DataTemplate(LoadEventCardWithImagesTemplate);
            var eventCardWithOutImagesTemplate = new DataTemplate(LoadEventCardWithOutImagesTemplate);
            var aPostsCardsWithImagesTemplate = new DataTemplate(LoadAPostsCardsWithImagesTemplate);
            var aPostsCardsWithOutImagesTemplate = new DataTemplate(LoadAPostsCardsWithOutImagesTemplate);
            var inPostsCardsWithImagesTemplate = new DataTemplate(LoadInPostsCardsWithImagesTemplate);
            var inPostsCardsWithOutImagesTemplate = new DataTemplate(LoadInPostsCardsWithOutImagesTemplate);

            var templates = new ResourceDictionary
            {
                { "Cards_WithImages_Template", new DataTemplate(LoadCardsWithImagesTemplate) },
                { "Cards_WithOutImages_Template", new DataTemplate(LoadCardsWithOutImagesTemplate) },
                { "EventCard_WithImages_Template", eventCardWithImagesTemplate },
                { "EventCard_WithOutImages_Template", eventCardWithOutImagesTemplate },
                { "APostsCards_WithImages_Template", aPostsCardsWithImagesTemplate },
                { "APostsCards_WithOutImages_Template", aPostsCardsWithOutImagesTemplate },
                { "InPostsCards_WithImages_Template", inPostsCardsWithImagesTemplate },
                { "InPostsCards_WithOutImages_Template", inPostsCardsWithOutImagesTemplate },
                {
                    "cardsDataTemplateSelector", new CardsDataTemplateSelector
                    {
                        EventCardWithOutImagesTemplate = eventCardWithOutImagesTemplate,
                        EventCardWithImagesTemplate = eventCardWithImagesTemplate,
                        APostsCardsWithOutImagesTemplate = aPostsCardsWithOutImagesTemplate,
                        APostsCardsWithImagesTemplate = aPostsCardsWithImagesTemplate,
                        IAPostsCardsWithImagesTemplate = inPostsCardsWithImagesTemplate,
                        IAPostsCardsWithOutImagesTemplate = inPostsCardsWithOutImagesTemplate
                    }
                }
            };

            Title = "Message board";
            ViewModelLocator.SetAutowireViewModel(this, true);
            BackgroundColor = Color.AliceBlue;
            Resources.Add(converters);
            Resources.Add(templates);

            var backgroundImage = new Image
            {
                Source = "BackgroundGloss.png",
                Aspect = Aspect.AspectFill,
                IsVisible = Device.RuntimePlatform == Device.iOS
            };
            AbsoluteLayout.SetLayoutBounds(backgroundImage, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(backgroundImage, AbsoluteLayoutFlags.All);

            var noPostsFrame = CreateNoPostsFrame(new Thickness(16, 70, 16, 16), "IsNoPostsVisible", new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                BackgroundColor = Color.Transparent,
                Children =
                {
                    CreateNoPostsImage(Device.RuntimePlatform == Device.Android
                        ? new Thickness(0, 60, 0, 10)
                        : new Thickness(0, 30, 0, 10)),
                    CreateUserNameLabel(new Thickness(0, 20, 0, 0)),
                    CreateNoPostsMessageLabel(AppResources.ThatsNotImpressiveLabel, LayoutOptions.Start,
                        new Thickness(50, 0, 50, 0), Device.RuntimePlatform == Device.UWP ? 16 : 14),
                    CreateNoPostsMessageLabel(AppResources.NoPostsText, LayoutOptions.Start,
                        new Thickness(50, 0, 50, 0), Device.RuntimePlatform == Device.UWP ? 16 : 14),
                    CreateNoPostsMessageLabel(AppResources.NoPostsActionText, LayoutOptions.EndAndExpand,
                        new Thickness(50, 0, 60, 100), Device.RuntimePlatform == Device.UWP ? 18 : 16)
                }
            });

            var noPostsWithFilterFrame = CreateNoPostsFrame(new Thickness(16, 144, 16, 16), "IsNoPostsVisibleWithFilter", new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Children =
                {
                    CreateNoPostsImage(new Thickness(0, 20, 0, 10)),
                    CreateUserNameLabel(new Thickness(0, 10, 0, 0)),
                    CreateNoPostsMessageLabel(AppResources.ThatsNotImpressiveLabel, LayoutOptions.Start,
                        new Thickness(50, 0, 50, 0), Device.RuntimePlatform == Device.UWP ? 16 : 14),
                    CreateNoPostsMessageLabel(AppResources.NoPostsText, LayoutOptions.Start,
                        new Thickness(50, 0, 50, 0), Device.RuntimePlatform == Device.UWP ? 16 : 14),
                    CreateNoPostsMessageLabel(AppResources.NoPostsActionText, LayoutOptions.EndAndExpand,
                        new Thickness(50, 0, 50, 60), Device.RuntimePlatform == Device.UWP ? 18 : 16)
                }
            });

            CustomTabsView = new CollectionView
            {
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemSizingStrategy = ItemSizingStrategy.MeasureAllItems,
                ItemsUpdatingScrollMode = ItemsUpdatingScrollMode.KeepItemsInView,
                SelectionMode = SelectionMode.Single,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal),
                ItemTemplate = CreateTabTemplate()
            };
            CustomTabsView.SetBinding(ItemsView.ItemsSourceProperty, "CategoriesPageList");
            CustomTabsView.SetBinding(SelectableItemsView.SelectedItemProperty, new Binding("CurrentTabVm", BindingMode.TwoWay));

            var tabsFrame = new Frame
            {
                Padding = new Thickness(0),
                BackgroundColor = Color.FromHex("#042352"),
                HasShadow = false,
                Content = CustomTabsView
            };
            Grid.SetRow(tabsFrame, 0);

            var postsCarousel = new Xamarin.Forms.CarouselView
            {
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                IsScrollAnimated = true,
                IsSwipeEnabled = false,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                Margin = new Thickness(0, 10, 0, 0),
                ItemTemplate = new DataTemplate(CreatePostsTemplate)
            };
            Grid.SetRow(postsCarousel, 1);
            postsCarousel.SetBinding(Xamarin.Forms.CarouselView.CurrentItemProperty, new Binding("CurrentTabVm", BindingMode.TwoWay));
            postsCarousel.CurrentItemChanged += CarouselView_CurrentItemChanged;
            postsCarousel.SetBinding(ItemsView.ItemsSourceProperty, "CategoriesPageList");
            postsCarousel.SetValue(Skeleton.IsParentProperty, true);
            postsCarousel.SetBinding(Skeleton.IsBusyProperty, "ShowShimmer");
            postsCarousel.SetValue(Skeleton.AnimationProperty,
                ((IMarkupExtension<BaseAnimation>)new DefaultAnimationExtension { Source = AnimationTypes.Fade }).ProvideValue(null));

            var contentGrid = new Grid
            {
                RowSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(45) },
                    new RowDefinition { Height = GridLength.Star }
                },
                Children = { tabsFrame, postsCarousel }
            };

            var createPostButton = new Button
            {
                BackgroundColor = StaticResource<Color>("FloatingButtonPurpleBG"),
                CommandParameter = "Create",
                CornerRadius = 30,
                HeightRequest = 60,
                ImageSource = "CreatePost_w.png",
                WidthRequest = 60
            };
            createPostButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.CreatePostCommand", source: this));
            createPostButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsFloatingButtonVisible", BindingMode.TwoWay));

            var floatingButtonLayout = new StackLayout
            {
                Style = StaticResource<Style>("FabStacklayoutStyle"),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Children = { createPostButton }
            };
            AbsoluteLayout.SetLayoutBounds(floatingButtonLayout, new Rectangle(1, 1, 1, 1));
            AbsoluteLayout.SetLayoutFlags(floatingButtonLayout, AbsoluteLayoutFlags.All);

            Content = new AbsoluteLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    backgroundImage,
                    noPostsFrame,
                    noPostsWithFilterFrame,
                    contentGrid,
                    floatingButtonLayout
                }
            };
        }

        private static T StaticResource<T>(string key)
        {
            // Throws if the key is missing from the application resources or its value is not a T,
            // so those entries must exist before this page is built.
            return (T)Application.Current.Resources[key];
        }

        private static Frame CreateNoPostsFrame(Thickness margin, string visibilityPath, StackLayout content)
        {
            var frame = new Frame
            {
                Padding = new Thickness(0),
                HasShadow = false,
                Margin = margin,
                BackgroundColor = StaticResource<Color>("WhiteColor"),
                CornerRadius = 5,
                Content = content
            };
            // Proportional bounds of 0,0,1,1 with all flags stretch the frame over the whole
            // layout, and the margin then insets it, for example by 70 from the top for the
            // unfiltered frame.
            AbsoluteLayout.SetLayoutBounds(frame, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(frame, AbsoluteLayoutFlags.All);
            frame.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
            return frame;
        }

        private static Image CreateNoPostsImage(Thickness margin)
        {
            return new Image
            {
                Source = "postLimit_reached.png",
                WidthRequest = 100,
                HeightRequest = 100,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = margin
            };
        }

        private static Label CreateUserNameLabel(Thickness margin)
        {
            var label = new Label
            {
                FontSize = 24,
                FontFamily = StaticResource<string>("IntelRegularFont"),
                TextColor = StaticResource<Color>("FloatingButtonPurpleBG"),
                Margin = margin,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            label.SetBinding(Label.TextProperty, "UserName");
            return label;
        }

        /// <summary>
        /// The last message passes EndAndExpand so it sits at the bottom while the earlier ones use
        /// Start.
        /// </summary>
        private static Label CreateNoPostsMessageLabel(string text, LayoutOptions verticalOptions, Thickness margin, double fontSize)
        {
            return new Label
            {
                FontFamily = StaticResource<string>("IntelRegularFont"),
                Text = text,
                TextColor = StaticResource<Color>("DarkGreyColor"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = verticalOptions,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = margin,
                FontSize = fontSize
            };
        }
    }
}
