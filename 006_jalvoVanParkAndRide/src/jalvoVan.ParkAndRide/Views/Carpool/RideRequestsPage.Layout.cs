/*
 * Builds the page in code as overlapping full-size layers: a background image, a bound no-data
 * message, a bound ride list with skeleton loading, and a floating create button, with sizes
 * picked per platform by PlatformValue.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Skeleton;
using Xamarin.Forms.Skeleton.Animations;
using jalvoVan.Core.Resources;
using jalvoVan.ParkAndRide.Converters;

namespace jalvoVan.ParkAndRide.Views.Carpool
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RideRequestsPage : ContentPage
    {
        private void InitializeComponent()
        {
            NameScope.SetNameScope(this, new NameScope());
            Resources = new ResourceDictionary
            {
                { "stringToImageConverter", new StringToImageConverter() },
                { "stringToBoolConverter", new StringToBoolConverter() },
                { "homeAndOfficeAlignmentConverter", new HomeAndOfficeAlignmentConverter() }
            };
            Title = "Requested by me";
            BackgroundImage = PlatformValue("BackgroundGloss.png", "BackgroundGloss.png", "");

            var root = new AbsoluteLayout
            {
                Margin = PlatformValue(new Thickness(0, 44, 0, -50), new Thickness(0, 4, 0, 4), new Thickness(0, 4, 20, 50))
            };

            var backgroundImage = new Image
            {
                Source = "BackgroundGloss.png",
                Aspect = Aspect.AspectFill,
                IsVisible = PlatformValue(true, false, false)
            };
            AbsoluteLayout.SetLayoutBounds(backgroundImage, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(backgroundImage, AbsoluteLayoutFlags.All);
            root.Children.Add(backgroundImage);

            var noDataFrame = new Frame
            {
                Padding = new Thickness(0),
                HasShadow = false,
                CornerRadius = 4f,
                BackgroundColor = (Color)Application.Current.Resources["WhiteColor"],
                Margin = PlatformValue(new Thickness(16, 12, 16, 8), new Thickness(16, 12, 16, 8), new Thickness(16, 12, 26, 40))
            };
            AbsoluteLayout.SetLayoutBounds(noDataFrame, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(noDataFrame, AbsoluteLayoutFlags.All);
            noDataFrame.SetBinding(VisualElement.IsVisibleProperty, "NoDataTextVisibility");

            var noDataStack = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };

            noDataStack.Children.Add(new Label
            {
                FontFamily = (string)Application.Current.Resources["IntelRegularFont"],
                Text = AppResources.NoRidesYet,
                TextColor = (Color)Application.Current.Resources["FloatingButtonPurpleBG"],
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 150, 0, 0),
                FontSize = PlatformValue(16d, 16d, 18d)
            });

            noDataStack.Children.Add(new Label
            {
                FontFamily = (string)Application.Current.Resources["IntelRegularFont"],
                Text = "Any ride requests made by you will appear here, where you'll be able to edit or delete them.",
                TextColor = (Color)Application.Current.Resources["DarkGreyColor"],
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(16, 10, 16, 0),
                FontSize = PlatformValue(16d, 16d, 18d)
            });

            noDataStack.Children.Add(new Label
            {
                FontFamily = (string)Application.Current.Resources["IntelRegularFont"],
                Text = AppResources.CarpoolTapToActionLabel,
                TextColor = (Color)Application.Current.Resources["DarkGreyColor"],
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(50, 0, 60, 120),
                FontSize = PlatformValue(16d, 16d, 18d)
            });

            noDataFrame.Content = noDataStack;
            root.Children.Add(noDataFrame);

            var listStack = new StackLayout
            {
                Padding = new Thickness(0),
                Spacing = 0,
                Orientation = StackOrientation.Vertical,
                Margin = PlatformValue(default(Thickness), default(Thickness), new Thickness(5, 0, 5, 0))
            };
            AbsoluteLayout.SetLayoutBounds(listStack, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(listStack, AbsoluteLayoutFlags.All);

            RideListView = new ListView
            {
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                BackgroundColor = Color.Transparent,
                ItemTemplate = new DataTemplate(new RideItemTemplate { parentValues = new object[] { this } }.LoadDataTemplate),
                FooterTemplate = CreateListViewFooterTemplate()
            };
            RideListView.SetBinding(ListView.ItemsSourceProperty, new Binding("RideOffers", BindingMode.TwoWay));
            RideListView.SetBinding(ListView.FooterProperty, new Binding("."));
            AbsoluteLayout.SetLayoutBounds(RideListView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(RideListView, AbsoluteLayoutFlags.All);
            RideListView.SetValue(Skeleton.IsParentProperty, true);
            RideListView.SetBinding(Skeleton.IsBusyProperty, "ShowShimmer");
            RideListView.SetValue(Skeleton.AnimationProperty,
                ((IMarkupExtension<BaseAnimation>)new DefaultAnimationExtension { Source = AnimationTypes.Fade }).ProvideValue(null));
            RideListView.SetValue(Skeleton.BackgroundColorProperty, Color.White);
            NameScope.GetNameScope(this).RegisterName("RideListView", RideListView);

            listStack.Children.Add(RideListView);
            root.Children.Add(listStack);

            var fabStack = new StackLayout
            {
                Style = (Style)Application.Current.Resources["FabStacklayoutStyle"],
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            AbsoluteLayout.SetLayoutBounds(fabStack, new Rectangle(1, 1, 1, 1));
            AbsoluteLayout.SetLayoutFlags(fabStack, AbsoluteLayoutFlags.All);

            var createButton = new Button
            {
                BackgroundColor = (Color)Application.Current.Resources["FloatingButtonPurpleBG"],
                CornerRadius = 30,
                HeightRequest = 60,
                Image = "nd_carpool_w.png",
                WidthRequest = 60
            };
            createButton.SetBinding(Button.CommandProperty, "CustomCreateCommuteCommand");
            createButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("MainView", BindingMode.TwoWay));

            fabStack.Children.Add(createButton);
            root.Children.Add(fabStack);

            Content = root;
        }

        private static T PlatformValue<T>(T iOS, T android, T uwp)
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
                    // On any other platform the default value is returned, such as a zero
                    // Thickness or false.
                    return default(T);
            }
        }
    }
}
