/*
 * Builds in code the posts view for AllPostsPage: a floor filter row above a list of post cards.
 * Most bindings use the page itself as source, with paths through BindingContext, so they follow
 * the page's view model whatever context the template's views inherit. A few bindings (list
 * visibility, footer, skeleton busy state) use the inherited context instead. Two helpers support
 * the layout: one looks up resources in the page first and then in the application, and one picks
 * a value per platform. The returned StackLayout gets its own name scope, so the list can be found
 * by name.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Skeleton.Animations;
using jalvoVan.Core.Resources;
using jalvoVan.Core.Behaviours;
using jalvoVan.Bulletin.CustomRenderers;

namespace jalvoVan.Bulletin.Views
{
    public partial class AllPostsPage : ContentPage
    {
        /// <summary>
        /// Each call creates a new, independent tree of views, triggers and behaviours.
        /// </summary>
        private object CreatePostsTemplate()
        {
            // Two columns: the All Floors button takes its natural width in column 0, and the
            // scrollable floor list takes the rest.
            var floorFilterGrid = new Grid
            {
                Margin = new Thickness(16, 8, 16, 8),
                Padding = new Thickness(0),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = OnPlatformValue(new GridLength(50), new GridLength(50), new GridLength(70)) }
                }
            };
            // The filter row shows only while the view model's IsFloorFilterVisible is true, and
            // only updates from the source (OneWay).
            floorFilterGrid.SetBinding(IsVisibleProperty, new Binding("BindingContext.IsFloorFilterVisible", BindingMode.OneWay, source: this));

            var allFloorsButton = new Button
            {
                Text = AppResources.AllFloorsText,
                MinimumHeightRequest = 50,
                MinimumWidthRequest = 98,
                CornerRadius = 25,
                BorderWidth = OnPlatformValue(1d, 1d, 2d),
                IsEnabled = true,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                BackgroundColor = Color.Transparent,
                Margin = OnPlatformValue(new Thickness(0, 0, 0, 0), new Thickness(0, 0, 0, 0), new Thickness(0, -12, 0, 0)),
                WidthRequest = OnPlatformValue(98d, 98d, 103d),
                HeightRequest = OnPlatformValue(50d, 50d, 54d),
                FontSize = OnPlatformValue(16d, 16d, 18d)
            };
            allFloorsButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.AllFloorsSelectedCommand", source: this));
            // This trigger and the next cover the selected and unselected states, so the button's
            // colours switch whenever IsAllFloorsSelected changes.
            allFloorsButton.Triggers.Add(new DataTrigger(typeof(Button))
            {
                Binding = new Binding("BindingContext.IsAllFloorsSelected", source: this),
                Value = "true",
                Setters =
                {
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = GetStaticResource("SkyBlueColor") },
                    new Setter { Property = Button.BorderColorProperty, Value = GetStaticResource("DarkBlueColor") },
                    new Setter { Property = Button.TextColorProperty, Value = GetStaticResource("WhiteColor") }
                }
            });
            allFloorsButton.Triggers.Add(new DataTrigger(typeof(Button))
            {
                Binding = new Binding("BindingContext.IsAllFloorsSelected", source: this),
                Value = "false",
                Setters =
                {
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = GetStaticResource("WhiteColor") },
                    new Setter { Property = Button.BorderColorProperty, Value = GetStaticResource("GreyColor") },
                    new Setter { Property = Button.TextColorProperty, Value = GetStaticResource("DarkBlackColor") }
                }
            });
            floorFilterGrid.Children.Add(allFloorsButton);

            var floorsScrollView = new ScrollView
            {
                HorizontalScrollBarVisibility = OnPlatformValue(ScrollBarVisibility.Never, ScrollBarVisibility.Never, ScrollBarVisibility.Default),
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Orientation = ScrollOrientation.Horizontal,
                Padding = OnPlatformValue(new Thickness(0, 0, 0, 0), new Thickness(0, 0, 0, 0), new Thickness(0, 0, 0, 14))
            };
            // Column 1 is the star column, so the horizontal scroll view gets the width left after
            // the button.
            Grid.SetColumn(floorsScrollView, 1);

            var floorList = new RepeaterView
            {
                HeightRequest = 70,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };
            // Floors fills the repeater, and a tapped floor runs the view model's FloorSelected
            // command.
            floorList.SetBinding(RepeaterView.ItemsSourceProperty, new Binding("BindingContext.Floors", BindingMode.OneWay, source: this));
            floorList.SetBinding(RepeaterView.SelectedItemCommandProperty, new Binding("BindingContext.FloorSelected", source: this));
            floorList.SetValue(RepeaterView.ItemTemplateProperty, CreateFloorButtonTemplate());
            floorsScrollView.Content = floorList;
            floorFilterGrid.Children.Add(floorsScrollView);

            // RecycleElement reuses cells while scrolling; the template selector from resources
            // picks a card layout per post.
            var postsListView = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                StyleId = "postsListView",
                Margin = new Thickness(0, 0, 0, 0),
                BackgroundColor = Color.Transparent,
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                VerticalOptions = LayoutOptions.FillAndExpand,
                ItemTemplate = (DataTemplate)GetStaticResource("cardsDataTemplateSelector")
            };
            // The list hides while IsNoPostsVisibleWithFilter is true, via the inverse converter.
            // This binding uses the inherited binding context, not the page.
            postsListView.SetBinding(IsVisibleProperty, new Binding("IsNoPostsVisibleWithFilter", converter: (IValueConverter)GetStaticResource("inverseBoolConverter")));
            // The footer's content is the inherited binding context itself, so views built by
            // CreatePostsFooter bind to that same object.
            postsListView.SetBinding(ListView.FooterProperty, new Binding("."));
            postsListView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, new Binding("BindingContext.PostList", BindingMode.OneWay, source: this));
            // TwoWay, so selecting a row writes SelectedPost back to the view model and setting
            // SelectedPost in code changes the selection.
            postsListView.SetBinding(ListView.SelectedItemProperty, new Binding("BindingContext.SelectedPost", BindingMode.TwoWay, source: this));
            // The list is marked as a skeleton parent and shows the loading placeholder while
            // ShowShimmer is true, with a fade animation.
            postsListView.SetValue(Xamarin.Forms.Skeleton.Skeleton.IsParentProperty, true);
            postsListView.SetBinding(Xamarin.Forms.Skeleton.Skeleton.IsBusyProperty, new Binding("ShowShimmer"));
            postsListView.SetValue(Xamarin.Forms.Skeleton.Skeleton.AnimationProperty,
                ((IMarkupExtension<BaseAnimation>)new Xamarin.Forms.Skeleton.DefaultAnimationExtension { Source = AnimationTypes.Fade }).ProvideValue(null));

            // The behaviour is attached to the list and runs LoadMoreItemCommand to fetch further
            // pages.
            var paginationBehavior = new PaginationBehavior();
            paginationBehavior.SetBinding(PaginationBehavior.LoadMoreCommandProperty, new Binding("BindingContext.LoadMoreItemCommand", source: this));
            postsListView.Behaviors.Add(paginationBehavior);

            postsListView.FooterTemplate = new DataTemplate(CreatePostsFooter);

            var postsTemplate = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    floorFilterGrid,
                    postsListView
                }
            };

            // A separate name scope on the root lets "postsListView" be looked up by name within
            // this tree.
            var nameScope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(postsTemplate, nameScope);
            ((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("postsListView", postsListView);

            return postsTemplate;
        }

        private object GetStaticResource(string key)
        {
            // The page's own resources win over application resources with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            // A key found in neither dictionary makes the application dictionary's indexer throw
            // rather than return null.
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Arguments follow the order android, iOS, uwp, and the choice depends only on
        /// Device.RuntimePlatform.
        /// </summary>
        private static T OnPlatformValue<T>(T android, T iOS, T uwp)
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
                    // Any other platform gets the type's default, such as 0 for the double sizes
                    // or a zero Thickness.
                    return default(T);
            }
        }
    }
}
