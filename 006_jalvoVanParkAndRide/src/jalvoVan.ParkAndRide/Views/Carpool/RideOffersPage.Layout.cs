/*
 * Builds the ride offers page in code. An absolute layout stacks a background image, an
 * empty-state frame, a list of offers with skeleton loading, and a floating create button, all
 * driven by bindings.
 */
using jalvoVan.Core.Resources;
using jalvoVan.ParkAndRide.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Skeleton;
using Xamarin.Forms.Skeleton.Animations;
using Xamarin.Forms.Xaml;
namespace jalvoVan.ParkAndRide.Views.Carpool
{
    public partial class RideOffersPage : ContentPage
    {
        public RideOffersPage()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            Resources = new ResourceDictionary
            {
                { "stringToImageConverter", new StringToImageConverter() },
                { "stringToBoolConverter", new StringToBoolConverter() },
                { "homeAndOfficeAlignmentConverter", new HomeAndOfficeAlignmentConverter() }
            };
            Title = "Offered by me";
            BackgroundImage = OnPlatform("BackgroundGloss.png", "BackgroundGloss.png", "");

            var rootLayout = new AbsoluteLayout
            {
                Margin = OnPlatform(new Thickness(0, 44, 0, -50), new Thickness(0, 4, 0, 4), new Thickness(0, 4, 20, 50))
            };

            var backgroundImage = new Image
            {
                Source = "BackgroundGloss.png",
                Aspect = Aspect.AspectFill,
                IsVisible = OnPlatform(true, false, false)
            };
            AbsoluteLayout.SetLayoutBounds(backgroundImage, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(backgroundImage, AbsoluteLayoutFlags.All);
            rootLayout.Children.Add(backgroundImage);

            var noDataFrame = new Frame
            {
                Padding = new Thickness(0),
                HasShadow = false,
                CornerRadius = 4f,
                BackgroundColor = GetStaticResource<Color>("WhiteColor"),
                Margin = OnPlatform(new Thickness(16, 12, 16, 8), new Thickness(16, 12, 16, 8), new Thickness(16, 12, 26, 40))
            };
            AbsoluteLayout.SetLayoutBounds(noDataFrame, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(noDataFrame, AbsoluteLayoutFlags.All);
            noDataFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("NoDataTextVisibility"));

            var noDataLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };

            var noRidesLabel = new Label
            {
                FontFamily = GetStaticResource<string>("IntelRegularFont"),
                Text = AppResources.NoRidesYet,
                TextColor = GetStaticResource<Color>("FloatingButtonPurpleBG"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 150, 0, 0),
                FontSize = OnPlatform(16d, 16d, 18d)
            };
            noDataLayout.Children.Add(noRidesLabel);

            var hintLabel = new Label
            {
                FontFamily = GetStaticResource<string>("IntelRegularFont"),
                Text = "Any ride offers made by you will appear here, where you'll be able to edit or delete them.",
                TextColor = GetStaticResource<Color>("DarkGreyColor"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(16, 10, 16, 0),
                FontSize = OnPlatform(16d, 16d, 18d)
            };
            noDataLayout.Children.Add(hintLabel);

            var tapToActionLabel = new Label
            {
                FontFamily = GetStaticResource<string>("IntelRegularFont"),
                Text = AppResources.CarpoolTapToActionLabel,
                TextColor = GetStaticResource<Color>("DarkGreyColor"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(50, 0, 60, 120),
                FontSize = OnPlatform(16d, 16d, 18d)
            };
            noDataLayout.Children.Add(tapToActionLabel);

            noDataFrame.Content = noDataLayout;
            rootLayout.Children.Add(noDataFrame);

            var listLayout = new StackLayout
            {
                Padding = new Thickness(0),
                Spacing = 0,
                Orientation = StackOrientation.Vertical,
                Margin = OnPlatform(new Thickness(0), new Thickness(0), new Thickness(5, 0, 5, 0))
            };
            AbsoluteLayout.SetLayoutBounds(listLayout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(listLayout, AbsoluteLayoutFlags.All);

            RideListView = new ListView
            {
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                BackgroundColor = Color.Transparent
            };
            RideListView.SetBinding(ListView.ItemsSourceProperty, new Binding("RideOffers", BindingMode.TwoWay));
            AbsoluteLayout.SetLayoutBounds(RideListView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(RideListView, AbsoluteLayoutFlags.All);
            RideListView.SetBinding(ListView.FooterProperty, new Binding("."));
            RideListView.SetValue(Xamarin.Forms.Skeleton.Skeleton.IsParentProperty, true);
            RideListView.SetBinding(Xamarin.Forms.Skeleton.Skeleton.IsBusyProperty, new Binding("ShowShimmer"));
            var shimmerAnimation = ((IMarkupExtension<BaseAnimation>)new DefaultAnimationExtension { Source = AnimationTypes.Fade }).ProvideValue(null);
            RideListView.SetValue(Xamarin.Forms.Skeleton.Skeleton.AnimationProperty, shimmerAnimation);
            RideListView.SetValue(Xamarin.Forms.Skeleton.Skeleton.BackgroundColorProperty, Color.White);

            var rideTemplate = new DataTemplate();
            var rideTemplateLoader = new RideItemTemplate
            {
                parentValues = new object[] { rideTemplate, RideListView, listLayout, rootLayout, this },
                root = this
            };
            ((IDataTemplate)rideTemplate).LoadTemplate = rideTemplateLoader.LoadDataTemplate;
            RideListView.ItemTemplate = rideTemplate;

            var footerTemplate = new DataTemplate();
            var footerTemplateLoader = new RideFooterTemplate
            {
                parentValues = new object[] { footerTemplate, RideListView, listLayout, rootLayout, this },
                root = this
            };
            ((IDataTemplate)footerTemplate).LoadTemplate = footerTemplateLoader.LoadDataTemplate;
            RideListView.FooterTemplate = footerTemplate;

            listLayout.Children.Add(RideListView);
            rootLayout.Children.Add(listLayout);

            var fabLayout = new StackLayout
            {
                Style = GetStaticResource<Style>("FabStacklayoutStyle"),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            AbsoluteLayout.SetLayoutBounds(fabLayout, new Rectangle(1, 1, 1, 1));
            AbsoluteLayout.SetLayoutFlags(fabLayout, AbsoluteLayoutFlags.All);

            var createCommuteButton = new Button
            {
                BackgroundColor = GetStaticResource<Color>("FloatingButtonPurpleBG"),
                CornerRadius = 30,
                HeightRequest = 60,
                Image = "nd_carpool_w.png",
                WidthRequest = 60
            };
            createCommuteButton.SetBinding(Button.CommandProperty, new Binding("CustomCreateCommuteCommand"));
            createCommuteButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("MainView", BindingMode.TwoWay));
            fabLayout.Children.Add(createCommuteButton);
            rootLayout.Children.Add(fabLayout);

            Content = rootLayout;
        }

        private static T GetStaticResource<T>(string key)
        {
            return (T)Application.Current.Resources[key];
        }

        /// <summary>
        /// Picks the value for the running platform; any other platform gets default(T), such as
        /// null or an empty Thickness.
        /// </summary>
        private static T OnPlatform<T>(T iOS, T android, T uwp)
        {
            switch (Device.RuntimePlatform)
            {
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
    }
}
