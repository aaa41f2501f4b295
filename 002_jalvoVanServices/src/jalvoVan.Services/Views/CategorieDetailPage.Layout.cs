/*
 * Builds the page in code. A horizontal tab strip and a carousel that cannot be swiped share one
 * item list and are two-way bound to the same current item, so picking a tab moves the carousel.
 * The category, offers and empty-state panels are stacked full-size, and view-model flags choose
 * which are visible.
 */
using System;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using jalvoVan.Services.Models;
using jalvoVan.Services.Services;

using jalvoVan.Core.Models;
using jalvoVan.Services.ViewModels;
using Prism.Ioc;
using Prism.Common;
using Prism.Navigation;
using Xamarin.Forms.Skeleton;
using Xamarin.Forms.Skeleton.Animations;
using jalvoVan.Core.Converters;
using jalvoVan.Core.CustomRenderers;
using jalvoVan.Core.Resources;
using jalvoVan.Services.Converters;

namespace jalvoVan.Services.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CategorieDetailPage : ContentPage
    {
        #region Private Fields
        private CollectionView CustomTabsView;
        #endregion

        #region Layout
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary
            {
                { "dateConverter", new DateConverter() },
                { "boolToImagePathConverter", new BoolToImagePathConverter() },
                { "booleanInverseConverter", new BooleanInverseConverter() },
                { "imageToBoolConverter", new ImageToBoolConverter() }
            };

            var moreItem = new CustomToolBarItem { IconImageSource = "more_icon.png" };
            moreItem.SetBinding(MenuItem.CommandProperty, "MoreOptionsCommand");
            moreItem.SetBinding(CustomToolBarItem.IsVisibleProperty, "IsMoreVisible");
            ToolbarItems.Add(moreItem);

            var backgroundImage = new Image
            {
                Source = "BackgroundGloss.png",
                Aspect = Aspect.AspectFill,
                IsVisible = Device.RuntimePlatform == Device.iOS
            };
            FillAbsoluteLayout(backgroundImage);

            CustomTabsView = new CollectionView
            {
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemSizingStrategy = ItemSizingStrategy.MeasureAllItems,
                ItemsUpdatingScrollMode = ItemsUpdatingScrollMode.KeepItemsInView,
                SelectionMode = SelectionMode.Single,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal),
                ItemTemplate = CreateTabItemTemplate()
            };
            CustomTabsView.SetBinding(ItemsView.ItemsSourceProperty, "CategoriesPageList");
            CustomTabsView.SetBinding(SelectableItemsView.SelectedItemProperty, "CurrentTabVm", BindingMode.TwoWay);

            var tabsFrame = new Frame
            {
                Padding = 0,
                BackgroundColor = Color.FromRgb(4, 35, 82),
                HasShadow = false,
                Content = CustomTabsView
            };
            Grid.SetRow(tabsFrame, 0);

            var categoriesCarousel = new Xamarin.Forms.CarouselView
            {
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                IsScrollAnimated = true,
                IsSwipeEnabled = false,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                Margin = new Thickness(0, 10, 0, 0),
                ItemTemplate = new DataTemplate(LoadCategorieItem)
            };
            Grid.SetRow(categoriesCarousel, 1);
            categoriesCarousel.SetBinding(Xamarin.Forms.CarouselView.CurrentItemProperty, "CurrentTabVm", BindingMode.TwoWay);
            categoriesCarousel.CurrentItemChanged += CarouselView_CurrentItemChanged;
            categoriesCarousel.SetBinding(ItemsView.ItemsSourceProperty, "CategoriesPageList");
            categoriesCarousel.SetBinding(Skeleton.IsBusyProperty, "ShowShimmer");
            categoriesCarousel.SetValue(Skeleton.AnimationProperty,
                ((IMarkupExtension<BaseAnimation>)new DefaultAnimationExtension { Source = AnimationTypes.Fade }).ProvideValue(null));
            categoriesCarousel.SetValue(Skeleton.BackgroundColorProperty, Color.White);
            categoriesCarousel.SetValue(Skeleton.IsParentProperty, true);

            var categoriesGrid = new Grid
            {
                RowSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions =
                {
                    new RowDefinition { Height = 45 },
                    new RowDefinition { Height = GridLength.Star }
                },
                Children = { tabsFrame, categoriesCarousel }
            };

            var categoriesStack = new StackLayout
            {
                BackgroundColor = Color.Transparent,
                Children = { categoriesGrid }
            };
            FillAbsoluteLayout(categoriesStack);
            categoriesStack.SetBinding(IsVisibleProperty, "IsViewAllStkVisible");

            var offerTagImage = new Image
            {
                WidthRequest = 21,
                HeightRequest = 33,
                Source = "special_offertag_icon.png",
                Margin = new Thickness(10, 0, 0, 0)
            };

            var offersLabel = new Label
            {
                Text = AppResources.SpecialOffersLabel,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            offersLabel.SetDynamicResource(StyleProperty, "Font20_label_White");

            var offersButton = new Button
            {
                Margin = new Thickness(0, 0, 8, 0),
                WidthRequest = 55,
                MinimumWidthRequest = 55,
                Padding = 0,
                BackgroundColor = Color.Transparent,
                HeightRequest = 36,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Text = AppResources.OffersText,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            offersButton.SetBinding(IsVisibleProperty, "OffersButtonVisible");
            offersButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.OffersCommand", source: this));
            offersButton.SetDynamicResource(StyleProperty, "Btn14_Transparent_White");
            offersButton.SetDynamicResource(Button.TextColorProperty, "WhiteColor");

            var offersHeader = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 45,
                Spacing = 5,
                Children = { offerTagImage, offersLabel, offersButton }
            };

            var offeringsList = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                BackgroundColor = Color.Transparent,
                SeparatorVisibility = SeparatorVisibility.None,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HasUnevenRows = true,
                ItemTemplate = new DataTemplate(CreateOfferCell)
            };
            offeringsList.SetBinding(ListView.ItemsSourceProperty, "SpecialOfferss");
            var offeringTapped = new Prism.Behaviors.EventToCommandBehavior
            {
                EventArgsParameterPath = "Item",
                EventName = "ItemTapped"
            };
            offeringTapped.SetBinding(Prism.Behaviors.EventToCommandBehavior.CommandProperty,
                new Binding("BindingContext.OfferingSelectedCommand", source: this));
            offeringsList.Behaviors.Add(offeringTapped);

            var offersStack = new StackLayout
            {
                Spacing = 10,
                BackgroundColor = Color.Transparent,
                Children = { offersHeader, offeringsList }
            };
            FillAbsoluteLayout(offersStack);

            var offersView = new ContentView
            {
                Padding = 0,
                BackgroundColor = Color.Transparent,
                Margin = 0,
                Content = offersStack
            };
            FillAbsoluteLayout(offersView);
            offersView.SetBinding(IsVisibleProperty, "IsViewAllVisible", BindingMode.TwoWay);

            var noOfferingsLabel = new Label
            {
                Text = "No offerings available.",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = Device.RuntimePlatform == Device.UWP ? 16 : 14
            };
            noOfferingsLabel.SetDynamicResource(Label.FontFamilyProperty, "IntelRegularFont");
            noOfferingsLabel.SetDynamicResource(Label.TextColorProperty, "TooDarkBlueColor");

            var noOfferingsFrame = new Frame
            {
                Padding = 0,
                Margin = new Thickness(16, 12, 16, 16),
                VerticalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = 4,
                BackgroundColor = Color.White,
                HasShadow = false,
                Content = noOfferingsLabel
            };

            var noCategoriesStack = new StackLayout
            {
                BackgroundColor = Color.Transparent,
                Children = { noOfferingsFrame }
            };
            FillAbsoluteLayout(noCategoriesStack);
            noCategoriesStack.SetBinding(IsVisibleProperty, "NoCategoriesList");

            Content = new AbsoluteLayout
            {
                Children = { backgroundImage, categoriesStack, offersView, noCategoriesStack }
            };
        }

        private static void FillAbsoluteLayout(BindableObject view)
        {
            // With every flag proportional, the bounds (0,0,1,1) stretch the view across the whole
            // parent.
            AbsoluteLayout.SetLayoutBounds(view, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(view, AbsoluteLayoutFlags.All);
        }
        #endregion
    }
}
