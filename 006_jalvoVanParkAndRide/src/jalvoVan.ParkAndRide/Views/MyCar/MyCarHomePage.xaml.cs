/*
 * Builds the car page in code as an empty-state card and a car list, each shown by its own
 * view-model flag, with a floating car button on top. List rows come from CreateCarCell.
 */
using jalvoVan.Core.Resources;
using jalvoVan.ParkAndRide.Converters;
using jalvoVan.ParkAndRide.ViewModels.MyCar;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Skeleton;
using Xamarin.Forms.Skeleton.Animations;
using Xamarin.Forms.Xaml;

namespace jalvoVan.ParkAndRide.Views.MyCar
{
    public partial class MyCarHomePage : ContentPage
    {
        MyCarHomePageViewModel _viewModel;

        MyCarHomePage MyCarPage;
        Frame CarMainView;
        Label registerCarLbl;
        StackLayout stackLayoutForToast;
        ListView list;

        public MyCarHomePage()
        {
            InitializeComponent();
            _viewModel = (MyCarHomePageViewModel)BindingContext;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        /// <summary>
        /// The page is registered as "MyCarPage" and the converters are added before the list
        /// template is set, because each cell looks up both.
        /// </summary>
        private void InitializeComponent()
        {
            bool isUwp = Device.RuntimePlatform == Device.UWP;

            MyCarPage = this;
            NameScope.SetNameScope(this, new NameScope());
            NameScope.GetNameScope(this).RegisterName("MyCarPage", this);

            var resources = new ResourceDictionary();
            resources.Add("floorToColor", new FloorToColorConverter());
            resources.Add("floorToBool", new FloorToBoolConverter());
            resources.Add("stringToBool", new StringToBoolConverter());
            Resources = resources;

            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, false);
            Title = "My car";

            var rootLayout = new AbsoluteLayout();

            var mainGrid = new Grid();
            AbsoluteLayout.SetLayoutBounds(mainGrid, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(mainGrid, AbsoluteLayoutFlags.All);
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            CarMainView = new Frame
            {
                BackgroundColor = Color.White,
                CornerRadius = 4,
                HasShadow = false,
                Margin = new Thickness(16)
            };
            CarMainView.SetBinding(IsVisibleProperty, "MyCarMainView");

            var cardGrid = new Grid();
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(3.5, GridUnitType.Star) });
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(3, GridUnitType.Star) });
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(3.5, GridUnitType.Star) });

            var imageLayout = new StackLayout
            {
                Padding = new Thickness(20),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetRow(imageLayout, 0);
            imageLayout.Children.Add(new Image
            {
                Source = "car_reg_blank.png",
                Aspect = Aspect.AspectFill,
                HorizontalOptions = LayoutOptions.Center
            });
            cardGrid.Children.Add(imageLayout);

            var greetingLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(greetingLayout, 1);

            var userNameLabel = new Label
            {
                FontFamily = (string)Application.Current.Resources["IntelRegularFont"],
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = (Color)Application.Current.Resources["FloatingButtonPurpleBG"],
                FontSize = isUwp ? 26 : 24
            };
            userNameLabel.SetBinding(Label.TextProperty, "LoggedInUserName");
            greetingLayout.Children.Add(userNameLabel);

            greetingLayout.Children.Add(new Label
            {
                Margin = new Thickness(50, 0, 50, 0),
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Text = AppResources.NoCarText,
                FontFamily = (string)Application.Current.Resources["IntelLightFont"],
                TextColor = (Color)Application.Current.Resources["DarkGreyColor"],
                FontSize = isUwp ? 16 : 14
            });
            cardGrid.Children.Add(greetingLayout);

            var registerLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Margin = new Thickness(0, 0, 0, 40)
            };
            Grid.SetRow(registerLayout, 2);

            registerCarLbl = new Label
            {
                Margin = new Thickness(20, 0, 20, 0),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontFamily = (string)Application.Current.Resources["IntelRegularFont"],
                TextColor = (Color)Application.Current.Resources["DarkGreyColor"],
                FontSize = isUwp ? 18 : 16
            };
            registerLayout.Children.Add(registerCarLbl);
            cardGrid.Children.Add(registerLayout);

            CarMainView.Content = cardGrid;
            mainGrid.Children.Add(CarMainView);

            var carListGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(carListGrid, 0);
            carListGrid.SetBinding(IsVisibleProperty, "MyCarList");

            stackLayoutForToast = new StackLayout();

            list = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                HasUnevenRows = true,
                SelectionMode = ListViewSelectionMode.None,
                SeparatorVisibility = SeparatorVisibility.None,
                BackgroundColor = Color.Transparent
            };
            list.SetBinding(ListView.ItemsSourceProperty, "CarList");
            list.SetValue(Skeleton.IsParentProperty, true);
            list.SetBinding(Skeleton.IsBusyProperty, "ShowShimmer");
            var animation = ((IMarkupExtension<BaseAnimation>)new DefaultAnimationExtension { Source = AnimationTypes.Fade }).ProvideValue(null);
            list.SetValue(Skeleton.AnimationProperty, animation);

            list.ItemTemplate = new DataTemplate(CreateCarCell);

            list.Footer = new StackLayout
            {
                HeightRequest = (double)Application.Current.Resources["ListViewFooterHeight"]
            };

            stackLayoutForToast.Children.Add(list);
            carListGrid.Children.Add(stackLayoutForToast);
            mainGrid.Children.Add(carListGrid);
            rootLayout.Children.Add(mainGrid);

            var buttonLayout = new StackLayout
            {
                Margin = isUwp ? new Thickness(0, 0, 20, 55) : new Thickness(0, 0, 20, 90),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            AbsoluteLayout.SetLayoutBounds(buttonLayout, new Rectangle(1, 1, 1, 1));
            AbsoluteLayout.SetLayoutFlags(buttonLayout, AbsoluteLayoutFlags.All);

            var myCarButton = new Button
            {
                BackgroundColor = (Color)Application.Current.Resources["FloatingButtonPurpleBG"],
                CornerRadius = 30,
                HeightRequest = 60,
                Image = (FileImageSource)"car_commute.png",
                WidthRequest = 60
            };
            myCarButton.SetBinding(Button.CommandProperty, "TapOnMyCarCommand");
            buttonLayout.Children.Add(myCarButton);
            rootLayout.Children.Add(buttonLayout);

            Content = rootLayout;
        }
    }
}
