/*
 * Builds the page's whole UI in code, binding it by property name to the page's BindingContext; an
 * empty-state panel and the groups list overlap, and each is shown by its own bound flag.
 */
using jalvoVan.Core.Converters;
using jalvoVan.Core.CustomRenderers;
using jalvoVan.Core.Effects;
using jalvoVan.Core.Helpers;
using jalvoVan.Core.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Skeleton;
using Xamarin.Forms.Skeleton.Animations;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Bulletin.Views
{
    public partial class MyGroupsPage : ContentPage
    {
        private MyGroupsPage myGroupss;

        public MyGroupsPage() {
            InitializeComponent();
        }

        /// <summary>
        /// For example, PlatformFontSize(14, 16) gives 16 on UWP and 14 on every other platform.
        /// </summary>
        private static double PlatformFontSize(double mobileSize, double uwpSize)
        {
            return Device.RuntimePlatform == Device.UWP ? uwpSize : mobileSize;
        }

        private static object AppResource(string key)
        {
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Registers the name scope before building any views; Content is assigned only once the
        /// full tree is built.
        /// </summary>
        private void InitializeComponent()
        {
            var nameScope = new NameScope();
            NameScope.SetNameScope(this, nameScope);
            ((INameScope)nameScope).RegisterName("myGroupss", this);
            if (StyleId == null)
                StyleId = "myGroupss";
            myGroupss = this;

            var pageResources = new ResourceDictionary();
            pageResources.Add("boolInverse", new BooleanInverseConverter());
            Resources = pageResources;

            this.SetBinding(TitleProperty, "PageTitle");

            var doneItem = new CustomToolBarItem();
            doneItem.SetBinding(MenuItem.CommandProperty, "GroupDetailDoneCommand");
            doneItem.SetValue(MenuItem.IconProperty, (FileImageSource)"Check_Icon.png");
            doneItem.SetValue(CustomToolBarItem.IsVisibleProperty, true);
            doneItem.Text = "Edit";
            ToolbarItems.Add(doneItem);

            var rootLayout = new AbsoluteLayout
            {
                Padding = new Thickness(0)
            };

            var mainStack = new StackLayout
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                Spacing = 0,
                BackgroundColor = Color.Transparent
            };
            AbsoluteLayout.SetLayoutBounds(mainStack, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(mainStack, AbsoluteLayoutFlags.All);

            // Shown when the user is not part of any group
            var emptyStack = new StackLayout
            {
                Padding = new Thickness(0),
                Margin = new Thickness(16, 12, 16, 16),
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            emptyStack.SetValue(RoundCornersEffect.CornerRadiusProperty, 4);
            AbsoluteLayout.SetLayoutBounds(emptyStack, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(emptyStack, AbsoluteLayoutFlags.All);
            emptyStack.SetBinding(IsVisibleProperty, "IsDefaultVisible");

            var blankGroupImage = new Image
            {
                Source = "blank_group.png",
                WidthRequest = 100,
                HeightRequest = 100,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 80, 0, 10)
            };
            emptyStack.Children.Add(blankGroupImage);

            var userNameLabel = new Label
            {
                FontFamily = (string)AppResource("IntelRegularFont"),
                TextColor = Color.FromHex("#1A3E6F"),
                Margin = new Thickness(0, 20),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontSize = PlatformFontSize(24, 26)
            };
            userNameLabel.SetBinding(Label.TextProperty, "UserName");
            emptyStack.Children.Add(userNameLabel);

            var noGroupLabel = new Label
            {
                FontFamily = (string)AppResource("IntelRegularFont"),
                Text = AppResources.NotPartofAnyGroup,
                TextColor = Color.FromHex("#555555"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(50, 0, 50, 0),
                FontSize = PlatformFontSize(14, 16)
            };
            emptyStack.Children.Add(noGroupLabel);

            mainStack.Children.Add(emptyStack);

            var groupsStack = new StackLayout
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                BackgroundColor = Color.Transparent
            };
            AbsoluteLayout.SetLayoutBounds(groupsStack, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(groupsStack, AbsoluteLayoutFlags.All);
            groupsStack.SetBinding(IsVisibleProperty, "AreGroupsVisible");

            var limitBar = new StackLayout
            {
                BackgroundColor = (Color)AppResource("LightGreyColor"),
                HeightRequest = 60,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Start
            };

            var limitTextLabel = new Label
            {
                Margin = new Thickness(20, 0, 20, 0),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Text = AppResources.GroupsLimitText,
                TextColor = Color.FromHex("#252525"),
                VerticalOptions = LayoutOptions.Center,
                FontFamily = (string)AppResource("IntelRegularFont"),
                FontSize = PlatformFontSize(14, 16)
            };
            limitBar.Children.Add(limitTextLabel);

            var limitCountLabel = new Label
            {
                Margin = new Thickness(20, 0, -25, 0),
                HorizontalOptions = LayoutOptions.End,
                TextColor = Color.FromHex("#252525"),
                VerticalOptions = LayoutOptions.Center,
                FontFamily = (string)AppResource("IntelRegularFont"),
                FontSize = PlatformFontSize(14, 16)
            };
            limitCountLabel.SetBinding(Label.TextProperty, "ActivePostLimitCount");
            limitBar.Children.Add(limitCountLabel);

            var limitMaxLabel = new Label
            {
                Margin = new Thickness(20, 0, 25, 0),
                HorizontalOptions = LayoutOptions.End,
                Text = " / 5",
                TextColor = Color.FromHex("#252525"),
                VerticalOptions = LayoutOptions.Center,
                FontFamily = (string)AppResource("IntelRegularFont"),
                FontSize = PlatformFontSize(14, 16)
            };
            limitBar.Children.Add(limitMaxLabel);

            groupsStack.Children.Add(limitBar);

            var groupsList = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                HasUnevenRows = true,
                SelectionMode = ListViewSelectionMode.None,
                IsPullToRefreshEnabled = true,
                SeparatorVisibility = SeparatorVisibility.Default,
                BackgroundColor = Color.Transparent,
                SeparatorColor = Color.Transparent,
                Margin = new Thickness(0)
            };
            groupsList.SetBinding(ListView.ItemsSourceProperty, "EatingGroups");
            groupsList.SetBinding(ListView.IsRefreshingProperty, "IsRefreshingUpcomingList");
            groupsList.SetBinding(ListView.RefreshCommandProperty, "ListRefreshCommand");
            groupsList.SetBinding(Skeleton.IsBusyProperty, "ShowShimmer");
            groupsList.SetValue(Skeleton.AnimationProperty,
                ((IMarkupExtension<BaseAnimation>)new DefaultAnimationExtension { Source = AnimationTypes.Fade }).ProvideValue(null));
            groupsList.SetValue(Skeleton.IsParentProperty, true);
            groupsList.Footer = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 90
            };
            groupsList.ItemTemplate = new DataTemplate(LoadDataTemplate);
            groupsStack.Children.Add(groupsList);

            mainStack.Children.Add(groupsStack);

            rootLayout.Children.Add(mainStack);
            Content = rootLayout;
        }
    }
}
