/*
 * Builds, in code, the list cell that shows one group row: a white header with the group name and
 * its count on the left, and a horizontally scrolling row of restaurant choice items on the right.
 * The cell's controls take their text, item list and enabled state from bindings, so each cell
 * shows whatever group object it is given as its binding context. The repeater is registered by
 * name in a name scope of the cell's own, and styles are looked up first in the page's resources
 * and then in the application's.
 */
using jalvoVan.Core.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace jalvoVan.FoodAndEntertainment.Views
{
    public partial class FoodAndEntertainmentHomePage : ContentPage
    {
        private ViewCell CreateGroupCell()
        {
            var groupNameLabel = new Label
            {
                Style = FindStaticStyle("Font16_DarkBlue_Reglr"),
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(20, 10, 0, 8)
            };
            // Bindings resolve against the cell's BindingContext, so this label shows the
            // GroupName property of the group item bound to the cell.
            groupNameLabel.SetBinding(Label.TextProperty, "GroupName");

            // The count label has a fixed 50-unit width, while the name label truncates at its
            // tail, so a long name shrinks before the count does.
            var groupCountLabel = new Label
            {
                Style = FindStaticStyle("Font16_DarkBlue_Reglr"),
                WidthRequest = 50,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 10, 10, 8)
            };
            groupCountLabel.SetBinding(Label.TextProperty, "GroupNameWithCount");

            var groupHeader = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            groupHeader.Children.Add(groupNameLabel);
            groupHeader.Children.Add(groupCountLabel);

            var headerGrid = new Grid
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // These attached values only matter once headerGrid is a child of rowGrid, where they
            // place it in the left column.
            Grid.SetColumn(headerGrid, 0);
            Grid.SetRow(headerGrid, 0);
            headerGrid.Children.Add(groupHeader);

            var groupRepeater = new RepeaterView
            {
                StyleId = "GroupRepeater",
                ShowSeparator = false
            };
            groupRepeater.SetValue(RepeaterView.EmptyTextProperty, "");
            groupRepeater.SetBinding(RepeaterView.ItemsSourceProperty, "RestaurantChoiceCounts");
            // Orientation and spacing are set through StackLayout's bindable properties, laying
            // the choice items out side by side 10 units apart; the ScrollView below lets that row
            // run wider than its column.
            groupRepeater.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
            groupRepeater.SetValue(StackLayout.SpacingProperty, 10d);
            groupRepeater.SetValue(RepeaterView.ItemTemplateProperty, new DataTemplate(CreateRestaurantChoiceCountItem));

            var choiceScroll = new ScrollView
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                Orientation = ScrollOrientation.Horizontal,
                Content = groupRepeater
            };

            var choiceGrid = new Grid
            {
                BackgroundColor = Color.Transparent
            };
            Grid.SetRow(choiceGrid, 0);
            Grid.SetColumn(choiceGrid, 1);
            // TwoWay binding ties this grid's IsEnabled to IsScrollEnable, so when it is false the
            // scroll view and choice items inside are disabled too.
            choiceGrid.SetBinding(VisualElement.IsEnabledProperty, "IsScrollEnable", BindingMode.TwoWay);
            choiceGrid.Children.Add(choiceScroll);

            var rowGrid = new Grid
            {
                BackgroundColor = Color.Transparent
            };
            // A 4:3 star split divides the row width, e.g. 350 units gives 200 to the header
            // column and 150 to the choice column.
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            rowGrid.Children.Add(headerGrid);
            rowGrid.Children.Add(choiceGrid);

            var cellLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Spacing = 0,
                BackgroundColor = Color.White
            };
            cellLayout.Children.Add(rowGrid);

            var cell = new ViewCell
            {
                View = cellLayout
            };

            // Each cell gets its own NameScope, so registering the repeater as "GroupRepeater"
            // cannot clash with the repeaters of other cells.
            var nameScope = new NameScope();
            NameScope.SetNameScope(cell, nameScope);
            ((INameScope)nameScope).RegisterName("GroupRepeater", groupRepeater);

            return cell;
        }

        private Style FindStaticStyle(string key)
        {
            // Page resources are checked first; the cast throws if the value found is not a Style.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return (Style)value;
            }

            // When the page lacks the key, the style must exist in the application resources.
            return (Style)Application.Current.Resources[key];
        }
    }
}
