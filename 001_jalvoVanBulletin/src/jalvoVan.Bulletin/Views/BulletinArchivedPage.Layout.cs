/*
 * Builds the archived-posts page in code by layering a background, an empty-state card, a
 * paginated bound list, a post-limit popup and a create button in one absolute layout, then
 * registering the named elements.
 */
using jalvoVan.Core.Base;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using jalvoVan.Bulletin.Models;
using jalvoVan.Bulletin.Converters;
using jalvoVan.Bulletin.Helper;
using jalvoVan.Core.Behaviours;
using jalvoVan.Core.Resources;

namespace jalvoVan.Bulletin.Views
{
    public partial class BulletinArchivedPage : ContentPage
    {
        private BulletinArchivedPage ArchivePage;
        private ListView ActiveList;
        private ContentView PopupView;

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

            var withImagesTemplate = new DataTemplate(LoadWithImagesTemplate);
            var withOutImagesTemplate = new DataTemplate(LoadWithOutImagesTemplate);
            var eventWithImagesTemplate = new DataTemplate(LoadEventWithImagesTemplate);
            var eventWithOutImagesTemplate = new DataTemplate(LoadEventWithOutImagesTemplate);

            var templates = new ResourceDictionary
            {
                { "InActivePosts_WithImages_Template", withImagesTemplate },
                { "InActivePosts_WithOutImages_Template", withOutImagesTemplate },
                { "InActivePosts_Event_WithImages_Template", eventWithImagesTemplate },
                { "InActivePosts_Event_WithOutImages_Template", eventWithOutImagesTemplate }
            };

            var templateSelector = new InActivePostsDataTemplateSelector
            {
                InActivePostsWithImagesTemplate = withImagesTemplate,
                InActivePostsWithOutImagesTemplate = withOutImagesTemplate,
                InActivePostsEventWithImagesTemplate = eventWithImagesTemplate,
                InActivePostsEventWithOutImagesTemplate = eventWithOutImagesTemplate
            };
            templates.Add("InActivePosts_DataTemplateSelector", templateSelector);

            Title = "Archive";
            if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
            {
                BackgroundImage = "BackgroundGloss.png";
            }
            else if (Device.RuntimePlatform == Device.UWP)
            {
                BackgroundImage = "";
            }
            Resources.Add(converters);
            Resources.Add(templates);

            var rootLayout = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            if (Device.RuntimePlatform == Device.iOS)
            {
                rootLayout.Margin = new Thickness(0, 44, 0, -50);
            }
            else if (Device.RuntimePlatform == Device.UWP)
            {
                rootLayout.Margin = new Thickness(-10, 0, 5, 50);
            }
            else
            {
                rootLayout.Margin = new Thickness(0);
            }

            var backgroundImage = new Image
            {
                Source = "BackgroundGloss.png",
                Aspect = Aspect.AspectFill,
                IsVisible = Device.RuntimePlatform == Device.iOS
            };
            AbsoluteLayout.SetLayoutBounds(backgroundImage, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(backgroundImage, AbsoluteLayoutFlags.All);
            rootLayout.Children.Add(backgroundImage);

            var noPostsFrame = new Frame
            {
                Padding = new Thickness(0),
                Margin = new Thickness(16),
                HasShadow = false,
                BackgroundColor = Color.White,
                CornerRadius = 5
            };
            AbsoluteLayout.SetLayoutBounds(noPostsFrame, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(noPostsFrame, AbsoluteLayoutFlags.All);
            noPostsFrame.SetBinding(IsVisibleProperty, "IsNoPostsVisible");

            var noPostsLayout = new StackLayout
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0)
            };
            noPostsLayout.Children.Add(new Image
            {
                Source = "postLimit_reached.png",
                WidthRequest = 100,
                HeightRequest = 100,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 80, 0, 10)
            });
            var noPostsLabel = new Label
            {
                FontFamily = (string)GetStaticResource("IntelRegularFont"),
                Text = AppResources.NoInactivePostsLabel,
                TextColor = Color.FromRgb(85, 85, 85),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(50, 0, 50, 0)
            };
            if (Device.RuntimePlatform == Device.UWP)
            {
                noPostsLabel.FontSize = 16;
            }
            else if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
            {
                noPostsLabel.FontSize = 14;
            }
            noPostsLayout.Children.Add(noPostsLabel);
            noPostsFrame.Content = noPostsLayout;
            rootLayout.Children.Add(noPostsFrame);

            var listLayout = new StackLayout();
            AbsoluteLayout.SetLayoutBounds(listLayout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(listLayout, AbsoluteLayoutFlags.All);
            listLayout.Margin = Device.RuntimePlatform == Device.UWP ? new Thickness(5, 0, 5, 0) : new Thickness(0);

            var activeList = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                BackgroundColor = Color.Transparent,
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = templateSelector,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 8, 0, 0)
            };
            activeList.SetBinding(ListView.ItemsSourceProperty, "ArchivePostsList");
            activeList.SetBinding(ListView.SelectedItemProperty, new Binding("BindingContext.SelectedPost", BindingMode.TwoWay, source: this));
            activeList.SetBinding(ListView.FooterProperty, ".");
            var paginationBehavior = new PaginationBehavior();
            paginationBehavior.SetBinding(PaginationBehavior.LoadMoreCommandProperty, "LoadMoreArchiveItems");
            activeList.Behaviors.Add(paginationBehavior);
            activeList.FooterTemplate = new DataTemplate(LoadFooterTemplate);
            listLayout.Children.Add(activeList);
            rootLayout.Children.Add(listLayout);

            var popupView = new ContentView
            {
                Padding = new Thickness(10, 0),
                BackgroundColor = Color.FromRgba(128, 128, 128, 192)
            };
            AbsoluteLayout.SetLayoutBounds(popupView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(popupView, AbsoluteLayoutFlags.All);
            popupView.SetBinding(IsVisibleProperty, new Binding("IsPostLimit", BindingMode.TwoWay));
            var popupTap = new TapGestureRecognizer
            {
                CommandParameter = "PostLimit",
                NumberOfTapsRequired = 1
            };
            popupTap.SetBinding(TapGestureRecognizer.CommandProperty, "PopUpCloseCommand");
            popupView.GestureRecognizers.Add(popupTap);

            var popupCard = new StackLayout
            {
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            var popupContent = new StackLayout
            {
                Margin = new Thickness(12, 12, 12, 10),
                Orientation = StackOrientation.Vertical
            };
            popupContent.Children.Add(new Label
            {
                FontFamily = (string)GetStaticResource("IntelRegularFont"),
                HorizontalOptions = LayoutOptions.Start,
                Style = (Style)GetStaticResource("Font20_label_DarkBlackBold"),
                Text = AppResources.NotPostedYetLabel,
                VerticalOptions = LayoutOptions.Start
            });
            popupContent.Children.Add(new Image
            {
                Margin = new Thickness(0, 12, 0, 12),
                HorizontalOptions = LayoutOptions.Center,
                Source = "Bulletin_Reached_Postlimit.png",
                VerticalOptions = LayoutOptions.StartAndExpand
            });
            var popupMessage = new Label
            {
                FontFamily = (string)GetStaticResource("IntelRegularFont"),
                Style = (Style)GetStaticResource("Font14_DarkGrey_Reglr"),
                VerticalOptions = LayoutOptions.StartAndExpand,
                WidthRequest = 200
            };
            popupMessage.SetBinding(Label.TextProperty, "NoActivePostsLabel");
            popupContent.Children.Add(popupMessage);
            var proceedButton = new Button
            {
                CommandParameter = "PostLimit",
                FontFamily = (string)GetStaticResource("IntelRegularFont"),
                HorizontalOptions = LayoutOptions.End,
                Style = (Style)GetStaticResource("PostLimitPopupButtonButton"),
                Text = AppResources.ProceedText
            };
            proceedButton.SetBinding(Button.CommandProperty, "PopUpCloseCommand");
            popupContent.Children.Add(proceedButton);
            popupCard.Children.Add(popupContent);
            popupView.Content = popupCard;
            rootLayout.Children.Add(popupView);

            var fabLayout = new StackLayout
            {
                Style = (Style)GetStaticResource("FabStacklayoutStyle"),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            AbsoluteLayout.SetLayoutBounds(fabLayout, new Rectangle(1, 1, 1, 1));
            AbsoluteLayout.SetLayoutFlags(fabLayout, AbsoluteLayoutFlags.All);
            var createButton = new Button
            {
                BackgroundColor = (Color)GetStaticResource("FloatingButtonPurpleBG"),
                CommandParameter = "Create",
                CornerRadius = 30,
                HeightRequest = 60,
                WidthRequest = 60
            };
            createButton.SetValue(Button.ImageProperty, (FileImageSource)"CreatePost_w.png");
            createButton.SetBinding(Button.CommandProperty, "PostActionCommand");
            createButton.SetBinding(IsVisibleProperty, new Binding("IsFloatingButtonVisible", BindingMode.TwoWay));
            fabLayout.Children.Add(createButton);
            rootLayout.Children.Add(fabLayout);

            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("ArchivePage", this);
            if (StyleId == null)
            {
                StyleId = "ArchivePage";
            }
            nameScope.RegisterName("ActiveList", activeList);
            if (activeList.StyleId == null)
            {
                activeList.StyleId = "ActiveList";
            }
            nameScope.RegisterName("PopupView", popupView);
            if (popupView.StyleId == null)
            {
                popupView.StyleId = "PopupView";
            }
            ArchivePage = this;
            ActiveList = activeList;
            PopupView = popupView;

            Content = rootLayout;
        }

        private object GetStaticResource(string key)
        {
            object value;
            // The page's own resources are checked before the application's, so a page key hides
            // an app key; a key found in neither returns null.
            if (Resources != null && Resources.TryGetValue(key, out value))
            {
                return value;
            }
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }
    }
}
