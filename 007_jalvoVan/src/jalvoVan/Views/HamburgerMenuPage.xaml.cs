/*
 * Builds the page's slide-out menu in code: a header with the user's image, name and building, a
 * grouped list, a hidden update banner and a version footer, all bound to the page's binding
 * context. While navigated to, the page closes the menu on two messages.
 */
using System;
using System.Xml.Serialization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using jalvoVan.Core;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;
using jalvoVan.ViewModels;
using jalvoVan.Core.ViewModels;
using jalvoVan.Core.Models;
using jalvoVan.Core.Resources;
using Prism.Navigation;
using ImageCircle.Forms.Plugin.Abstractions;

namespace jalvoVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HamburgerMenuPage : MasterDetailPage, INavigationAware
    {
        HamburgerMenuViewModel profileViewModel;
        public HamburgerMenuPage()
        {
            InitializeComponent();
            // Overrides the SplitOnPortrait value set inside InitializeComponent, so the menu
            // opens as a popover.
            MasterBehavior = MasterBehavior.Popover;
            profileViewModel = BindingContext as HamburgerMenuViewModel;
            NavigationPage.SetHasNavigationBar(this, false);
            // Must run after InitializeComponent, which creates versionLbl.
            versionLbl.Text = "V-" + CoreAppData.BuildVersion;
            IsPresentedChanged += HamburgerMenuPage_IsPresentedChanged;
             
        }

        private void InitializeComponent()
        {
            var resources = new ResourceDictionary();
            resources.MergedDictionaries.Add(new jalvoVan.Styles.Styles());
            resources.MergedDictionaries.Add(new jalvoVan.Styles.Colors());

            groupPage = this;
            NameScope.SetNameScope(this, new NameScope());
            NameScope.GetNameScope(this).RegisterName(nameof(groupPage), groupPage);
            MasterBehavior = MasterBehavior.SplitOnPortrait;
            SetBinding(IsPresentedProperty, new Binding("IsPresented", BindingMode.TwoWay));
            SetBinding(IsGestureEnabledProperty, new Binding("IsHamburgerEnabled"));
            BackgroundColor = (Color)FindResource(null, "WhiteColor");

            double menuFontSize = Device.RuntimePlatform == Device.UWP ? 18 : 16;

            var menuPage = new ContentPage
            {
                Title = "\u2000",
                BackgroundColor = Color.Transparent,
                IconImageSource = "Menu.png",
                Resources = resources
            };

            var menuLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Spacing = 0,
                BackgroundColor = (Color)FindResource(resources, "WhiteColor"),
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // Header with the user's profile and the current building
            var headerLayout = new StackLayout
            {
                Margin = new Thickness(0, 0, 0, 0),
                Padding = new Thickness(16),
                HeightRequest = 130,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = (Color)FindResource(resources, "DarkBlueColor")
            };

            var profileLayout = new StackLayout
            {
                Margin = new Thickness(0, 16, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };

            var userLayout = new StackLayout { Orientation = StackOrientation.Horizontal };

            var userImage = new CircleImage
            {
                HeightRequest = 44,
                WidthRequest = 44,
                MinimumHeightRequest = 44,
                MinimumWidthRequest = 44,
                BackgroundColor = Color.Transparent,
                Aspect = Aspect.AspectFill,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };
            userImage.SetBinding(CircleImage.SourceProperty, new Binding("UserImage", BindingMode.TwoWay));
            var chooseImageTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            chooseImageTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ChooseImageCommand"));
            userImage.GestureRecognizers.Add(chooseImageTap);
            userLayout.Children.Add(userImage);

            var userNameLabel = new Xamarin.Forms.Label
            {
                Margin = new Thickness(12, 0, 0, 0),
                FontFamily = (string)FindResource(resources, "IntelRegularFont"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = (Color)FindResource(resources, "WhiteColor"),
                FontSize = menuFontSize
            };
            userNameLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("UserName", BindingMode.TwoWay));
            userLayout.Children.Add(userNameLabel);
            profileLayout.Children.Add(userLayout);

            var locationOuterLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var locationRowLayout = new StackLayout
            {
                Margin = new Thickness(0, 0, 0, 0),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                BackgroundColor = Color.Transparent
            };

            var buildingLayout = new StackLayout { Margin = new Thickness(0, 8, 0, 0) };
            var changeBuildingTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            changeBuildingTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ChangeBuildingLocation"));
            buildingLayout.GestureRecognizers.Add(changeBuildingTap);

            var currentlyInLabel = new Xamarin.Forms.Label
            {
                Text = AppResources.CurrentlyIn,
                FontFamily = (string)FindResource(resources, "IntelRegularFont"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = (Color)FindResource(resources, "WhiteColor"),
                FontSize = menuFontSize
            };
            buildingLayout.Children.Add(currentlyInLabel);

            var buildingNameLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Spacing = 4,
                Margin = new Thickness(0, -4, 0, 0)
            };

            var buildingNameLabel = new Xamarin.Forms.Label
            {
                FontFamily = (string)FindResource(resources, "IntelRegularFont"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = (Color)FindResource(resources, "WhiteColor"),
                FontSize = menuFontSize
            };
            buildingNameLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("BuildingNameText"));
            buildingNameLayout.Children.Add(buildingNameLabel);

            var locationArrowImage = new Xamarin.Forms.Image
            {
                Source = "LocationSetArrow.png",
                HeightRequest = 12,
                WidthRequest = 12,
                MinimumHeightRequest = 12,
                MinimumWidthRequest = 12,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(24, 0, 0, 0)
            };
            buildingNameLayout.Children.Add(locationArrowImage);
            buildingLayout.Children.Add(buildingNameLayout);
            locationRowLayout.Children.Add(buildingLayout);

            var homeImage = new Xamarin.Forms.Image
            {
                Source = "nd_home_w.png",
                HeightRequest = 32,
                WidthRequest = 32,
                MinimumHeightRequest = 32,
                MinimumWidthRequest = 32,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(0, 8, 0, 0)
            };
            var homeTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            homeTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.HomeCommand", source: groupPage));
            homeTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            homeImage.GestureRecognizers.Add(homeTap);
            locationRowLayout.Children.Add(homeImage);

            locationOuterLayout.Children.Add(locationRowLayout);
            profileLayout.Children.Add(locationOuterLayout);
            headerLayout.Children.Add(profileLayout);
            menuLayout.Children.Add(headerLayout);

            // Grouped menu entries
            var listLayout = new StackLayout
            {
                Padding = new Thickness(0),
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                BackgroundColor = (Color)FindResource(resources, "WhiteColor"),
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var menuListView = new Xamarin.Forms.ListView(ListViewCachingStrategy.RecycleElement)
            {
                BackgroundColor = (Color)FindResource(resources, "WhiteColor"),
                HasUnevenRows = true,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                IsGroupingEnabled = true,
                SeparatorVisibility = SeparatorVisibility.None,
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowHeight = 50,
                SelectionMode = ListViewSelectionMode.None,
                Margin = Device.RuntimePlatform == Device.iOS ? new Thickness(0, -10, 0, 0) : new Thickness(0, 0, 0, 0)
            };
            menuListView.SetBinding(Xamarin.Forms.ListView.ItemsSourceProperty, new Binding("Grouped"));

            var groupHeaderLoader = new GroupHeaderTemplateLoader { root = this };
            var groupHeaderTemplate = new DataTemplate(groupHeaderLoader.LoadDataTemplate);
            groupHeaderLoader.parentValues = new object[] { groupHeaderTemplate, menuListView, listLayout, menuLayout, menuPage, this };
            menuListView.GroupHeaderTemplate = groupHeaderTemplate;

            var menuItemLoader = new MenuItemTemplateLoader { root = this };
            var menuItemTemplate = new DataTemplate(menuItemLoader.LoadDataTemplate);
            menuItemLoader.parentValues = new object[] { menuItemTemplate, menuListView, listLayout, menuLayout, menuPage, this };
            menuListView.ItemTemplate = menuItemTemplate;

            listLayout.Children.Add(menuListView);
            menuLayout.Children.Add(listLayout);

            // Update banner
            var updateFrame = new Frame
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(0),
                HeightRequest = 50,
                BackgroundColor = (Color)FindResource(resources, "WhiteColor"),
                IsVisible = false
            };

            UpdateLbl = new Xamarin.Forms.Label
            {
                StyleId = "UpdateLbl",
                FontFamily = (string)FindResource(resources, "IntelRegularFont"),
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = (Color)FindResource(resources, "DarkBlackColor"),
                FontSize = 12
            };
            var updateTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            updateTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.UpdateCommand", source: groupPage));
            updateTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            UpdateLbl.GestureRecognizers.Add(updateTap);
            updateFrame.Content = UpdateLbl;
            menuLayout.Children.Add(updateFrame);

            // Footer
            var footerFrame = new Frame
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                HeightRequest = 40,
                MinimumHeightRequest = 40,
                CornerRadius = 0,
                HasShadow = true
            };

            var footerLayout = new StackLayout { Orientation = StackOrientation.Horizontal };

            var poweredByLabel = new Xamarin.Forms.Label
            {
                Margin = new Thickness(16, 0, 0, 0),
                FontFamily = (string)FindResource(resources, "IntelRegularFont"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = (Color)FindResource(resources, "GreyColor"),
                Text = "POWERED BY :: i-BEMS",
                FontSize = Device.RuntimePlatform == Device.UWP ? 13 : 14
            };
            footerLayout.Children.Add(poweredByLabel);

            versionLbl = new Xamarin.Forms.Label
            {
                StyleId = "versionLbl",
                Margin = new Thickness(8),
                FontFamily = (string)FindResource(resources, "IntelRegularFont"),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.EndAndExpand,
                TextColor = (Color)FindResource(resources, "GreyColor"),
                FontSize = 12
            };
            footerLayout.Children.Add(versionLbl);

            footerFrame.Content = footerLayout;
            menuLayout.Children.Add(footerFrame);

            menuPage.Content = menuLayout;
            Master = menuPage;
        }

        private static object FindResource(ResourceDictionary resources, string key)
        {
            // The local dictionary is checked first. A null dictionary or a missing key falls back
            // to the application's resources.
            if (resources != null && resources.TryGetValue(key, out object value))
                return value;
            return Xamarin.Forms.Application.Current.Resources[key];
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            MessagingCenter.Unsubscribe<object>(this, "HomeMenuTapped");
            MessagingCenter.Unsubscribe<object, String>(this, "NavigateToDetail");
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
           // These subscriptions are removed again by the Unsubscribe calls in OnNavigatedFrom.
           MessagingCenter.Subscribe<object>(this, "HomeMenuTapped", (sender) =>
           {
               IsPresented = false;
           });
           MessagingCenter.Subscribe<object, String>(this, "NavigateToDetail", (sender, initialPage) =>
           {
               IsPresented = false;
               // Only the bookmarks title triggers a home page refresh. Other pages just close the
               // menu.
               if (initialPage.Equals(Helpers.Helpers.TitleViewBookmarks))
                   MessagingCenter.Send<object>(this, "RefreshHomePage");
           });
        }
    }

}
