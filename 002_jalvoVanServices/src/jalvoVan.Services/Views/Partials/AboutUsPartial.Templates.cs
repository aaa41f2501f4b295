/*
 * Builds, in code, the row templates this view uses for its lists: an image bound to the item
 * itself, a working-hours row with two labels, and a date and time-slot row with two columns. Each
 * template property creates a new DataTemplate every time it is read. Every label gets its style
 * through FindStyle, which looks in the view's own resources before the application's.
 */
using jalvoVan.Core.CustomRenderers;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace jalvoVan.Services.Views.Partials {

    public partial class AboutUsPartial {

        /// <summary>
        /// If neither resource dictionary holds this key, FindStyle returns null and the labels
        /// keep their default look.
        /// </summary>
        private const string LabelStyleKey = "Font14_label_DarkBlack_regulr";

        private DataTemplate ServiceImageTemplate => new DataTemplate(() => {
            var image = new Image {
                HeightRequest = 150d,
                Aspect = Aspect.AspectFill,
                Margin = new Thickness(0d, 0d, 0d, 0d)
            };
            // The "." path binds to the whole binding context, so each list item is used directly
            // as the image source.
            image.SetBinding(Image.SourceProperty, ".");
            return image;
        });

        private DataTemplate WorkingHoursTemplate => new DataTemplate(() => {
            var cell = new ExtendedViewCellCore();
            // A transparent selected background stops a tapped row from showing a highlight.
            cell.SetValue(ExtendedViewCellCore.SelectedBackgroundColorProperty, Color.Transparent);

            var stack = new StackLayout {
                Margin = new Thickness(0d, 0d, 0d, 4d),
                Orientation = StackOrientation.Horizontal
            };

            var daysLabel = new Label {
                HorizontalTextAlignment = TextAlignment.Start,
                Style = FindStyle(LabelStyleKey)
            };
            daysLabel.SetBinding(Label.TextProperty, "Days");
            stack.Children.Add(daysLabel);

            // EndAndExpand takes up the remaining width, which pushes the hours to the right edge,
            // opposite the days.
            var hourLabel = new Label {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Style = FindStyle(LabelStyleKey)
            };
            hourLabel.SetBinding(Label.TextProperty, "WorkingHour");
            stack.Children.Add(hourLabel);

            cell.View = stack;
            return cell;
        });

        private DataTemplate EventTimeSlotTemplate => new DataTemplate(() => {
            var cell = new ExtendedViewCellCore();

            var grid = new Grid {
                Margin = new Thickness(0d),
                Padding = new Thickness(0d)
            };
            // Two equal star columns split the row in half, so a row 300 units wide gives 150 to
            // the date and 150 to the time slot.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var dateLabel = new Label {
                HorizontalOptions = LayoutOptions.Start,
                Style = FindStyle(LabelStyleKey)
            };
            Grid.SetColumn(dateLabel, 0);
            dateLabel.SetBinding(Label.TextProperty, "Date");
            grid.Children.Add(dateLabel);

            var timeSlotLabel = new Label {
                HorizontalOptions = LayoutOptions.End,
                Style = FindStyle(LabelStyleKey)
            };
            Grid.SetColumn(timeSlotLabel, 1);
            timeSlotLabel.SetBinding(Label.TextProperty, "TimeSlot");
            grid.Children.Add(timeSlotLabel);

            cell.View = grid;
            return cell;
        });

        private Style FindStyle(string key) {
            // Checking the view's Resources first lets a local style override an application-wide
            // style with the same key. The as cast returns null for a value that is not a Style.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value as Style;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as Style;
            return null;
        }
    }
}
