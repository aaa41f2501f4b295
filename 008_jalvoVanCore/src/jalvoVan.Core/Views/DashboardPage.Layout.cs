/*
 * Builds the dashboard view in code: an absolute layout stacks a background, an empty-state card,
 * a pull-to-refresh group list with skeleton loading, and a floating add button, each bound to
 * view-model properties.
 */
using System.Linq;
using jalvoVan.Core.ViewModels;
using jalvoVan.Core.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Skeleton;
using Xamarin.Forms.Skeleton.Animations;

namespace jalvoVan.Core.Views
{
    public partial class DashboardPage : ContentPage
    {
        private void InitializeComponent()
        {
            StyleId = "dashboardPage";
            Title = AppResources.MyGroupsText;
            BackgroundImage = PlatformValue("BackgroundGloss.png", "BackgroundGloss.png", "");

            var rootLayout = new AbsoluteLayout
            {
                Padding = new Thickness(0),
                Margin = PlatformValue(new Thickness(0, 0, 0, 0), new Thickness(0, 44, 0, -50), new Thickness(0, 4, 20, 50))
            };

            var backgroundImage = new Image
            {
                Source = "BackgroundGloss.png",
                Aspect = Aspect.AspectFill,
                IsVisible = PlatformValue(false, true, true, true)
            };
            AbsoluteLayout.SetLayoutBounds(backgroundImage, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(backgroundImage, AbsoluteLayoutFlags.All);
            rootLayout.Children.Add(backgroundImage);

            var emptyFrame = new Frame
            {
                Padding = new Thickness(0),
                Margin = new Thickness(16),
                HasShadow = false,
                CornerRadius = 4,
                BackgroundColor = Color.White
            };
            AbsoluteLayout.SetLayoutBounds(emptyFrame, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(emptyFrame, AbsoluteLayoutFlags.All);
            emptyFrame.SetBinding(VisualElement.IsVisibleProperty, "IsDefaultVisible");

            var emptyLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };

            emptyLayout.Children.Add(new Image
            {
                Source = "blank_group.png",
                WidthRequest = 100,
                HeightRequest = 100,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 80, 0, 10)
            });

            var userNameLabel = new Label
            {
                FontFamily = (string)Application.Current.Resources["IntelRegularFont"],
                TextColor = Color.FromRgb(26, 62, 111),
                Margin = new Thickness(0, 20),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = PlatformValue(24d, 24d, 26d)
            };
            userNameLabel.SetBinding(Label.TextProperty, "UserName");
            emptyLayout.Children.Add(userNameLabel);

            emptyLayout.Children.Add(new Label
            {
                FontFamily = (string)Application.Current.Resources["IntelRegularFont"],
                Text = AppResources.NoGroupsCreatedMessage,
                TextColor = Color.FromRgb(85, 85, 85),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(50, 0, 50, 0),
                FontSize = PlatformValue(14d, 14d, 16d)
            });

            emptyLayout.Children.Add(new Label
            {
                FontFamily = (string)Application.Current.Resources["IntelRegularFont"],
                Text = AppResources.GroupsTapButtonLabel,
                TextColor = Color.FromRgb(85, 85, 85),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(50, 0, 50, 80),
                FontSize = PlatformValue(16d, 16d, 18d)
            });

            emptyFrame.Content = emptyLayout;
            rootLayout.Children.Add(emptyFrame);

            var groupsLayout = new StackLayout
            {
                Padding = new Thickness(0),
                BackgroundColor = Color.Transparent,
                Margin = PlatformValue(new Thickness(0), new Thickness(0), new Thickness(5, 0, 5, 0))
            };
            AbsoluteLayout.SetLayoutBounds(groupsLayout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(groupsLayout, AbsoluteLayoutFlags.All);
            groupsLayout.SetBinding(VisualElement.IsVisibleProperty, "AreGroupsVisible");

            var groupsListView = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                HasUnevenRows = true,
                SelectionMode = ListViewSelectionMode.None,
                IsPullToRefreshEnabled = true,
                SeparatorVisibility = SeparatorVisibility.None,
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(0),
                Footer = new StackLayout
                {
                    HeightRequest = (double)Application.Current.Resources["ListViewFooterHeight"]
                },
                ItemTemplate = new DataTemplate(LoadDataTemplate)
            };
            groupsListView.SetBinding(ListView.ItemsSourceProperty, "Dashboard");
            groupsListView.SetBinding(ListView.IsRefreshingProperty, "IsRefreshingUpcomingList", BindingMode.TwoWay);
            groupsListView.SetBinding(ListView.RefreshCommandProperty, "ListRefreshCommand");
            groupsListView.SetValue(Skeleton.IsParentProperty, true);
            groupsListView.SetBinding(Skeleton.IsBusyProperty, "IsBusy");
            groupsListView.SetValue(Skeleton.AnimationProperty,
                ((IMarkupExtension<BaseAnimation>)new DefaultAnimationExtension { Source = AnimationTypes.Fade }).ProvideValue(null));

            groupsLayout.Children.Add(groupsListView);
            rootLayout.Children.Add(groupsLayout);

            var floatingButtonLayout = new StackLayout
            {
                Style = (Style)Application.Current.Resources["FabStacklayoutStyle"],
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            AbsoluteLayout.SetLayoutBounds(floatingButtonLayout, new Rectangle(1, 1, 1, 1));
            AbsoluteLayout.SetLayoutFlags(floatingButtonLayout, AbsoluteLayoutFlags.All);

            var addButton = new Button
            {
                BackgroundColor = (Color)Application.Current.Resources["FloatingButtonPurpleBG"],
                CornerRadius = 30,
                HeightRequest = 60,
                Image = "nd_groups_w.png",
                WidthRequest = 60
            };
            addButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.OnAddCommand", source: this));
            addButton.SetBinding(VisualElement.IsVisibleProperty, "IsFloatingButtonVisible", BindingMode.TwoWay);

            floatingButtonLayout.Children.Add(addButton);
            rootLayout.Children.Add(floatingButtonLayout);

            Content = rootLayout;
        }

        /// <summary>
        /// Returns the argument for the running platform; unlisted platforms get other, which
        /// defaults to default(T), e.g. a zero Thickness or null string when only three values are
        /// passed.
        /// </summary>
        private static T PlatformValue<T>(T android, T iOS, T uwp, T other = default(T))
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
                    return other;
            }
        }
    }
}
