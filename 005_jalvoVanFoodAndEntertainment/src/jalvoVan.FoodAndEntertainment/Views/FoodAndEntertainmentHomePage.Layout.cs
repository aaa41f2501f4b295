/*
 * Builds the page in code: a tab strip over a carousel, both bound to CategoriesPageList, plus
 * three floating buttons passing a food type to FoodOrderPageCommand.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Skeleton;
using Xamarin.Forms.Skeleton.Animations;
using Xamarin.Forms.Xaml;

namespace jalvoVan.FoodAndEntertainment.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FoodAndEntertainmentHomePage : ContentPage
    {
        private FoodAndEntertainmentHomePage foodHomePage;
        private CollectionView CustomTabsView;
        private Xamarin.Forms.CarouselView Carousal;
        private StackLayout floatingStackLayout;

        public FoodAndEntertainmentHomePage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Carousel swiping is off, so the carousel follows tab taps through their shared two-way
        /// CurrentTabVm binding.
        /// </summary>
        private void InitializeComponent()
        {
            foodHomePage = this;

            var floatingButtonStyle = new Style(typeof(Button));
            floatingButtonStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center });
            floatingButtonStyle.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 40d });
            floatingButtonStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 40d });
            floatingButtonStyle.Setters.Add(new Setter { Property = VisualElement.MinimumWidthRequestProperty, Value = 40d });
            floatingButtonStyle.Setters.Add(new Setter { Property = VisualElement.MinimumWidthRequestProperty, Value = 40d });
            floatingButtonStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#00AEEF") });
            floatingButtonStyle.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 20 });

            Resources = new ResourceDictionary
            {
                { "FloatingButtonStyle", floatingButtonStyle }
            };
            Title = "Menus & groups";

            CustomTabsView = new CollectionView
            {
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemSizingStrategy = ItemSizingStrategy.MeasureAllItems,
                ItemsUpdatingScrollMode = ItemsUpdatingScrollMode.KeepItemsInView,
                SelectionMode = SelectionMode.Single,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal),
                ItemTemplate = new DataTemplate(new TabItemTemplate { root = this }.LoadDataTemplate)
            };
            CustomTabsView.SetBinding(ItemsView.ItemsSourceProperty, "CategoriesPageList");
            CustomTabsView.SetBinding(SelectableItemsView.SelectedItemProperty, "CurrentTabVm", BindingMode.TwoWay);

            var tabsFrame = new Frame
            {
                Padding = new Thickness(0),
                BackgroundColor = Color.FromHex("#042352"),
                HasShadow = false,
                Content = CustomTabsView
            };
            Grid.SetRow(tabsFrame, 0);

            Carousal = new Xamarin.Forms.CarouselView
            {
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                IsScrollAnimated = true,
                IsSwipeEnabled = false,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                Margin = new Thickness(0, 10, 0, 0),
                ItemTemplate = new DataTemplate(new CategoryPageTemplate { root = this }.LoadDataTemplate)
            };
            Grid.SetRow(Carousal, 1);
            Carousal.SetBinding(Xamarin.Forms.CarouselView.CurrentItemProperty, "CurrentTabVm", BindingMode.TwoWay);
            Carousal.CurrentItemChanged += CarouselView_CurrentItemChanged;
            Carousal.SetBinding(ItemsView.ItemsSourceProperty, "CategoriesPageList");
            Carousal.SetValue(Xamarin.Forms.Skeleton.Skeleton.IsParentProperty, true);
            Carousal.SetBinding(Xamarin.Forms.Skeleton.Skeleton.IsBusyProperty, "ShowShimmer");
            IMarkupExtension<BaseAnimation> shimmerAnimation = new DefaultAnimationExtension { Source = AnimationTypes.Fade };
            Carousal.SetValue(Xamarin.Forms.Skeleton.Skeleton.AnimationProperty, shimmerAnimation.ProvideValue(null));

            var contentGrid = new Grid
            {
                RowSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            contentGrid.Children.Add(tabsFrame);
            contentGrid.Children.Add(Carousal);

            var dairyButton = new Button
            {
                Style = floatingButtonStyle,
                Image = "dairy_restaurant_icon.png",
                CommandParameter = "Dairy"
            };
            Grid.SetRow(dairyButton, 0);
            dairyButton.SetBinding(Button.CommandProperty, "FoodOrderPageCommand");

            var meatButton = new Button
            {
                Style = floatingButtonStyle,
                Image = "meat_restaurant_icon.png",
                CommandParameter = "Meat"
            };
            Grid.SetRow(meatButton, 1);
            meatButton.SetBinding(Button.CommandProperty, "FoodOrderPageCommand");

            var conceptButton = new Button
            {
                Style = floatingButtonStyle,
                Image = "concept_resturant_icon.png",
                CommandParameter = "Concept"
            };
            Grid.SetRow(conceptButton, 2);
            conceptButton.SetBinding(Button.CommandProperty, "FoodOrderPageCommand");

            floatingStackLayout = new StackLayout
            {
                ClassId = "1",
                Spacing = 20,
                IsVisible = true
            };
            AbsoluteLayout.SetLayoutBounds(floatingStackLayout, new Rectangle(0.95, 1.67, 60, 0.38));
            AbsoluteLayout.SetLayoutFlags(floatingStackLayout, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.HeightProportional);
            floatingStackLayout.Children.Add(dairyButton);
            floatingStackLayout.Children.Add(meatButton);
            floatingStackLayout.Children.Add(conceptButton);

            var pageLayout = new AbsoluteLayout
            {
                Margin = new Thickness(0, 0, 0, 0),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            pageLayout.Children.Add(contentGrid);
            pageLayout.Children.Add(floatingStackLayout);

            var rootLayout = new StackLayout();
            rootLayout.Children.Add(pageLayout);

            Content = rootLayout;
        }
    }
}
