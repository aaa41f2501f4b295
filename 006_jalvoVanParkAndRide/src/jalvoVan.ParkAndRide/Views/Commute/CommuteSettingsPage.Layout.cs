/*
 * Builds the saved-routes page in code as an AbsoluteLayout that layers a no-data frame, a header
 * bar with a back button, a list with skeleton shimmer, and a floating create button, all bound to
 * the page's BindingContext. FindResource and ForPlatform supply app-wide resources and
 * per-platform values while the tree is built.
 */
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.GoogleMaps;
using Xamarin.Forms.Skeleton;
using Xamarin.Forms.Skeleton.Animations;
using jalvoVan.Core.Resources;
using jalvoVan.ParkAndRide.Converters;

namespace jalvoVan.ParkAndRide.Views.Commute
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommuteSettingsPage : ContentPage
    {
        private CommuteSettingsPage CommuteSettingsView;
        private StackLayout stackLayout;
        private ListView CommuteListView;

        private void InitializeComponent()
        {
            CommuteSettingsView = this;
            StyleId = "CommuteSettingsView";
            NameScope.SetNameScope(this, new NameScope());

            Resources = new ResourceDictionary
            {
                { "stringToImageConverter", new StringToImageConverter() },
                { "stringToBoolConverter", new StringToBoolConverter() },
                { "homeAndOfficeAlignmentConverter", new HomeAndOfficeAlignmentConverter() }
            };
            Title = AppResources.SavedRoutes;

            var rootLayout = new AbsoluteLayout();

            var noDataFrame = new Frame
            {
                Padding = new Thickness(0),
                Margin = ForPlatform(new Thickness(16, 70, 16, 16), new Thickness(16, 70, 16, 16), new Thickness(16, 16, 16, 16)),
                CornerRadius = 4f,
                HasShadow = false,
                BackgroundColor = FindResource<Color>("WhiteColor")
            };
            AbsoluteLayout.SetLayoutBounds(noDataFrame, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(noDataFrame, AbsoluteLayoutFlags.All);
            noDataFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("NoDataTextVisibility"));

            var noDataLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };

            var noRoutesLabel = new Label
            {
                FontFamily = FindResource<string>("IntelRegularFont"),
                Text = AppResources.NotSavedAnyRoutes,
                TextColor = FindResource<Color>("DarkGreyColor"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(50, 200, 50, 0),
                FontSize = ForPlatform(14d, 14d, 16d)
            };
            noDataLayout.Children.Add(noRoutesLabel);

            var createRouteLabel = new Label
            {
                FontFamily = FindResource<string>("IntelRegularFont"),
                Text = AppResources.CreateRouteTapAction,
                TextColor = FindResource<Color>("DarkGreyColor"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(50, 0, 50, 120),
                FontSize = ForPlatform(16d, 16d, 18d)
            };
            noDataLayout.Children.Add(createRouteLabel);

            noDataFrame.Content = noDataLayout;
            rootLayout.Children.Add(noDataFrame);

            var contentLayout = new StackLayout
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                Spacing = 0,
                BackgroundColor = Color.Transparent,
                Orientation = StackOrientation.Vertical
            };
            AbsoluteLayout.SetLayoutBounds(contentLayout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(contentLayout, AbsoluteLayoutFlags.All);

            stackLayout = new StackLayout
            {
                StyleId = "stackLayout",
                BackgroundColor = FindResource<Color>("FloatingButtonPurpleBG"),
                HeightRequest = 64,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Horizontal,
                IsVisible = ForPlatform(true, true, false),
                Padding = ForPlatform(new Thickness(0, 0), new Thickness(0, 16, 0, 0), default(Thickness))
            };
            AbsoluteLayout.SetLayoutBounds(stackLayout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(stackLayout, AbsoluteLayoutFlags.All);

            var backButton = new Button
            {
                BackgroundColor = Color.Transparent,
                FontFamily = FindResource<string>("IntelRegularFont"),
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.Start,
                Image = "backArrow_icon.png",
                VerticalOptions = LayoutOptions.End,
                WidthRequest = 50
            };
            backButton.SetBinding(Button.CommandProperty, new Binding("BackCommand"));
            stackLayout.Children.Add(backButton);

            var headerLabel = new Label
            {
                BackgroundColor = Color.Transparent,
                Style = FindResource<Style>("Font16_label_DarkBlack_regulr"),
                FontSize = FindResource<double>("FontSizeHeader"),
                Text = AppResources.SavedRoutes,
                TextColor = FindResource<Color>("WhiteColor"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = ForPlatform(new Thickness(0, 15, 0, 0), new Thickness(0, 15, 50, 0), new Thickness(0, 15, 0, 0)),
                HorizontalOptions = ForPlatform(LayoutOptions.StartAndExpand, LayoutOptions.CenterAndExpand, LayoutOptions.StartAndExpand)
            };
            stackLayout.Children.Add(headerLabel);

            contentLayout.Children.Add(stackLayout);

            CommuteListView = new ListView
            {
                StyleId = "CommuteListView",
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                BackgroundColor = Color.Transparent
            };
            CommuteListView.SetBinding(ListView.ItemsSourceProperty, new Binding("CommuteSettingsList", BindingMode.OneWay));
            CommuteListView.SetBinding(ListView.FooterProperty, new Binding("."));
            AbsoluteLayout.SetLayoutBounds(CommuteListView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(CommuteListView, AbsoluteLayoutFlags.All);
            CommuteListView.SetValue(Skeleton.IsParentProperty, true);
            CommuteListView.SetBinding(Skeleton.IsBusyProperty, new Binding("ShowShimmer"));
            CommuteListView.SetValue(Skeleton.AnimationProperty,
                ((IMarkupExtension<BaseAnimation>)new DefaultAnimationExtension { Source = AnimationTypes.Beat }).ProvideValue(null));
            CommuteListView.SetValue(Skeleton.BackgroundColorProperty, Color.White);

            NameScope.GetNameScope(this).RegisterName("CommuteListView", CommuteListView);
            var itemTemplateLoader = new CommuteItemTemplate();
            var itemTemplate = new DataTemplate(itemTemplateLoader.LoadDataTemplate);
            itemTemplateLoader.parentValues = new object[] { itemTemplate, CommuteListView, contentLayout, rootLayout, this };
            itemTemplateLoader.root = this;
            CommuteListView.ItemTemplate = itemTemplate;

            var footerTemplate = new DataTemplate(LoadDataTemplate);
            CommuteListView.FooterTemplate = footerTemplate;

            contentLayout.Children.Add(CommuteListView);
            rootLayout.Children.Add(contentLayout);

            var fabLayout = new StackLayout
            {
                Style = FindResource<Style>("FabStacklayoutStyle"),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            AbsoluteLayout.SetLayoutBounds(fabLayout, new Rectangle(1, 1, 1, 1));
            AbsoluteLayout.SetLayoutFlags(fabLayout, AbsoluteLayoutFlags.All);

            var createCommuteButton = new Button
            {
                BackgroundColor = FindResource<Color>("FloatingButtonPurpleBG"),
                CornerRadius = 30,
                HeightRequest = 60,
                Image = "nd_commutetype_w.png",
                WidthRequest = 60
            };
            createCommuteButton.SetBinding(Button.CommandProperty, new Binding("CreateCommuteCommand"));
            createCommuteButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("MainView", BindingMode.OneWay));
            fabLayout.Children.Add(createCommuteButton);

            rootLayout.Children.Add(fabLayout);

            Content = rootLayout;
        }

        private static T FindResource<T>(string key)
        {
            // A missing key or a resource of another type throws here, while InitializeComponent
            // runs.
            return (T)Application.Current.Resources[key];
        }

        private static T ForPlatform<T>(T android, T iOS, T uwp)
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
                    // On any other platform a bool becomes false and a Thickness zero.
                    return default(T);
            }
        }
    }
}
