/*
 * Builds in code the food and entertainment home page's templates. The category page template
 * stacks a home section, a restaurant section, a lunch-groups section and a no-data label inside a
 * scroll view. Each section's visibility is bound to a flag on the page's BindingContext, so the
 * view model decides which sections show. Page-level values are reached through Bind, which keeps
 * resolving against the page even inside item templates whose context is a list item. A carousel
 * change handler keeps the tab view scrolled to the current item.
 */
using jalvoVan.Core.Controls;
using Xamarin.Forms;

namespace jalvoVan.FoodAndEntertainment.Views
{
    public partial class FoodAndEntertainmentHomePage : ContentPage
    {
        /// <summary>
        /// Scrolls CustomTabsView, with animation, until the carousel's new current item is
        /// centred.
        /// </summary>
        private void CarouselView_CurrentItemChanged(object sender, CurrentItemChangedEventArgs e)
        {
            CustomTabsView.ScrollTo(e.CurrentItem, position: ScrollToPosition.Center, animate: true);
        }

        /// <summary>
        /// The label binds to the item itself (path "."), so each cell shows the bound value
        /// centred in a label 50 wide.
        /// </summary>
        private object CreateRestaurantChoiceCountItem()
        {
            var countLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                WidthRequest = 50d,
                TextColor = Color.FromHex("#252525")
            };
            countLabel.SetBinding(Label.TextProperty, ".");
            return new ViewCell { View = countLabel };
        }

        /// <summary>
        /// The page passed in root does the building, so root must be set before LoadDataTemplate
        /// is called.
        /// </summary>
        private sealed class TabItemTemplate
        {
            public FoodAndEntertainmentHomePage root;

            public object LoadDataTemplate()
            {
                return root.LoadDataTemplate();
            }
        }

        private sealed class CategoryPageTemplate
        {
            public FoodAndEntertainmentHomePage root;

            /// <summary>
            /// Each call builds a new control tree. All page-level bindings go through root, so
            /// root must be set first.
            /// </summary>
            public object LoadDataTemplate()
            {
                var page = new StackLayout { Padding = new Thickness(16, 0), Spacing = 10 };
                page.Children.Add(CreateHomeSection());
                page.Children.Add(CreateRestaurantSection());
                page.Children.Add(CreateLunchGroupsSection());
                var noData = new Label { Text = "No data available", HorizontalOptions = LayoutOptions.Center };
                noData.SetBinding(VisualElement.IsVisibleProperty, Bind("IsNoData"));
                page.Children.Add(noData);
                return new ScrollView { Content = page };
            }

            /// <summary>
            /// The source is root, not the element's own context. For example, Bind("IsNoData")
            /// inside a food row still reads root.BindingContext.IsNoData, even though the row's
            /// context is a food item.
            /// </summary>
            private Binding Bind(string path)
            {
                return new Binding("BindingContext." + path, source: root);
            }

            /// <summary>
            /// The button uses two binding sources. Its text path is relative to its own context
            /// (the item), and its command comes from the view model through Bind. The parameter
            /// "." passes the item itself, so the command receives the tapped item.
            /// </summary>
            private Button CommandButton(string command, string textPath)
            {
                var button = new Button();
                button.SetBinding(Button.TextProperty, textPath);
                button.SetBinding(Button.CommandProperty, Bind(command));
                button.SetBinding(Button.CommandParameterProperty, ".");
                return button;
            }

            /// <summary>
            /// Popular foods are grouped. The outer repeater runs over PopularFoodsMainList, and
            /// each group shows its CategoryName above an inner repeater over that group's
            /// PopularItemsListForUI. The order alert shows only while IsDisplayAlert is true, and
            /// the whole section only while IsHomePage is true.
            /// </summary>
            private View CreateHomeSection()
            {
                var specialFoods = new RepeaterView { ShowSeparator = false, ItemTemplate = new DataTemplate(() => CreateFoodItem("SpecialFoodCommand")) };
                specialFoods.SetBinding(RepeaterView.ItemsSourceProperty, Bind("SpecialFoodList"));

                var popularFoods = new RepeaterView
                {
                    ShowSeparator = false,
                    ItemTemplate = new DataTemplate(() =>
                    {
                        var categoryName = new Label { FontAttributes = FontAttributes.Bold };
                        categoryName.SetBinding(Label.TextProperty, "CategoryName");
                        var items = new RepeaterView { ShowSeparator = false, ItemTemplate = new DataTemplate(() => CreateFoodItem("PopularFoodCommand")) };
                        items.SetBinding(RepeaterView.ItemsSourceProperty, "PopularItemsListForUI");
                        return new StackLayout { Children = { categoryName, items } };
                    })
                };
                popularFoods.SetBinding(RepeaterView.ItemsSourceProperty, Bind("PopularFoodsMainList"));

                var orderAlert = new Label();
                orderAlert.SetBinding(Label.TextProperty, Bind("OrderAlert"));
                orderAlert.SetBinding(VisualElement.IsVisibleProperty, Bind("IsDisplayAlert"));

                var section = new StackLayout
                {
                    Children =
                    {
                        orderAlert,
                        new Label { Text = "Today's specials", FontAttributes = FontAttributes.Bold, FontSize = 18d },
                        specialFoods,
                        new Label { Text = "Popular food", FontAttributes = FontAttributes.Bold, FontSize = 18d },
                        popularFoods
                    }
                };
                section.SetBinding(VisualElement.IsVisibleProperty, Bind("IsHomePage"));
                return section;
            }

            /// <summary>
            /// For example, with "SpecialFoodCommand", tapping the title runs
            /// root.BindingContext.SpecialFoodCommand with that food item as the parameter.
            /// </summary>
            private View CreateFoodItem(string command)
            {
                var title = CommandButton(command, "FoodDinFoodTitle");
                var category = new Label { TextColor = Color.Gray };
                category.SetBinding(Label.TextProperty, "FoodDinCategory");
                var price = new Label();
                price.SetBinding(Label.TextProperty, "FoodDinFoodPrice");
                return new StackLayout { Orientation = StackOrientation.Horizontal, Children = { title, category, price } };
            }

            /// <summary>
            /// The menu label shows the FoodItemTemplate value as plain text. The section shows
            /// only while IsWebPage is true.
            /// </summary>
            private View CreateRestaurantSection()
            {
                var logo = new Image { HeightRequest = 80d, Aspect = Aspect.AspectFit };
                logo.SetBinding(Image.SourceProperty, Bind("RestaurantLogo"));
                var menu = new Label();
                menu.SetBinding(Label.TextProperty, Bind("FoodItemTemplate"));
                var section = new StackLayout { Children = { logo, menu } };
                section.SetBinding(VisualElement.IsVisibleProperty, Bind("IsWebPage"));
                return section;
            }

            /// <summary>
            /// Inner parts carry their own visibility flags, so each part shows only while both its
            /// own flag and IsEatingGroupVisible are true.
            /// </summary>
            private View CreateLunchGroupsSection()
            {
                var prefText = new Label();
                prefText.SetBinding(Label.TextProperty, Bind("PrefText"));
                var restaurants = new RepeaterView { Orientation = StackOrientation.Horizontal, ShowSeparator = false, ItemTemplate = new DataTemplate(() => CreateRestaurantChoiceButton()) };
                restaurants.SetBinding(RepeaterView.ItemsSourceProperty, Bind("CategoriessList"));
                var arrivalText = new Label();
                arrivalText.SetBinding(Label.TextProperty, Bind("ArrivalText"));

                // The slider covers the range 0 to 135. Slider.Value binds two-way by default, so
                // moving the slider writes ChoosenLunchTime back.
                var slider = new Slider { ClassId = "1", Minimum = 0d, Maximum = 135d };
                slider.SetBinding(Slider.ValueProperty, Bind("ChoosenLunchTime"));
                var sliderFrame = new Frame { ClassId = "2", Padding = new Thickness(4), HasShadow = false };
                var sliderLabel = new Label();
                sliderLabel.SetBinding(Label.TextProperty, Bind("SliderLabel"));
                sliderFrame.Content = sliderLabel;
                var sliderStack = new StackLayout { Children = { sliderFrame, slider } };
                // The command gets sliderStack, which holds both the frame and the slider, as its
                // parameter, not the new value.
                var sliderChanged = new Prism.Behaviors.EventToCommandBehavior { EventName = "ValueChanged", CommandParameter = sliderStack };
                sliderChanged.SetBinding(Prism.Behaviors.EventToCommandBehavior.CommandProperty, Bind("SliderValueChanged"));
                slider.Behaviors.Add(sliderChanged);

                var choiceButton = new Button { ClassId = "1" };
                choiceButton.SetBinding(Button.TextProperty, Bind("RestaurentChoiceText"));
                choiceButton.SetBinding(Button.CommandProperty, Bind("RestaurentChoiceCommand"));
                // The button passes itself as the parameter, so RestaurentChoiceCommand receives
                // the control rather than an item.
                choiceButton.CommandParameter = choiceButton;

                var choicePanel = new StackLayout { Children = { prefText, restaurants, arrivalText, sliderStack, choiceButton } };
                choicePanel.SetBinding(VisualElement.IsVisibleProperty, Bind("IsRestaurentChoiceVisible"));

                // Both the initials row and the restaurant choices above list CategoriessList, so
                // the two always show the same categories.
                var initials = new RepeaterView { Orientation = StackOrientation.Horizontal, ShowSeparator = false, ItemTemplate = root.CreateRestaurantInitialTemplate() };
                initials.SetBinding(RepeaterView.ItemsSourceProperty, Bind("CategoriessList"));
                var groups = new RepeaterView { ShowSeparator = false, ItemTemplate = new DataTemplate(root.CreateGroupCell) };
                groups.SetBinding(RepeaterView.ItemsSourceProperty, Bind("EatingGroups"));
                groups.SetBinding(RepeaterView.SelectedItemCommandProperty, Bind("OnGroupSelectedCommand"));
                var groupsTable = new StackLayout { Children = { initials, groups } };
                groupsTable.SetBinding(VisualElement.IsVisibleProperty, Bind("AreGroupsVisible"));

                var noGroups = new Label { Text = "You have no lunch groups yet" };
                noGroups.SetBinding(VisualElement.IsVisibleProperty, Bind("IsDefaultVisible"));
                var myGroups = new Button { Text = "My groups" };
                myGroups.SetBinding(Button.CommandProperty, Bind("GoToMyGroupsCommand"));

                var section = new StackLayout { Children = { choicePanel, groupsTable, noGroups, myGroups } };
                section.SetBinding(VisualElement.IsVisibleProperty, Bind("IsEatingGroupVisible"));
                return section;
            }

            /// <summary>
            /// The button's colours come from the category item's own properties, so the item sets
            /// its selected look. Tapping runs ChoiceForDayCommand with that item.
            /// </summary>
            private View CreateRestaurantChoiceButton()
            {
                var button = CommandButton("ChoiceForDayCommand", "FoodDinSerCategory");
                button.SetBinding(VisualElement.BackgroundColorProperty, "SelectedColorr");
                button.SetBinding(Button.BorderColorProperty, "SelectedTabColor");
                button.SetBinding(Button.TextColorProperty, "SelectedTextColor");
                return button;
            }
        }
    }
}
