/*
 * Builds, in code, the list cell for one slot date: a date label above a horizontally scrolling
 * row of time slots, with a thin separator below. Bindings read SlotDate, EmptySlotText and
 * TimeSlotsList from the cell's binding context, and each slot's view comes from
 * CreateTimeSlotView. Styles, colors and the date converter are looked up through FindResource,
 * which checks the page's resources before the application's.
 */
using jalvoVan.Core.Controls;
using jalvoVan.Core.CustomRenderers;
using Xamarin.Forms;

namespace jalvoVan.Services.Views
{
    public partial class DateAndTimeSlotPage : ContentPage
    {
        private object CreateSlotDateCell()
        {
            var cell = new ExtendedViewCellCore();
            cell.SetValue(ExtendedViewCellCore.SelectedBackgroundColorProperty, Color.Transparent);

            var cellLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Margin = new Thickness(8, 4)
            };

            var dateLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HeightRequest = 40,
                Spacing = 0
            };

            var dateLabel = new Label
            {
                Style = (Style)FindResource("Font14_label_Grey"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(8, 0, 0, 0)
            };
            // The converter gets "DDMMYYYY" as its parameter, so the converter, not this label,
            // decides how the date text looks.
            dateLabel.SetBinding(Label.TextProperty,
                new Binding("SlotDate", converter: (IValueConverter)FindResource("dateConverter"), converterParameter: "DDMMYYYY"));
            dateLayout.Children.Add(dateLabel);
            cellLayout.Children.Add(dateLayout);

            // Horizontal scrolling keeps every slot reachable when a day has more slots than fit
            // the width.
            var slotsScrollView = new ScrollView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Default,
                Orientation = ScrollOrientation.Horizontal,
                Margin = new Thickness(8, 0, 0, 0)
            };

            var repeater = new RepeaterView();
            repeater.SetBinding(RepeaterView.EmptyTextProperty, new Binding("EmptySlotText"));
            repeater.SetBinding(RepeaterView.ItemsSourceProperty, new Binding("TimeSlotsList"));
            repeater.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
            // Only UWP gets 20 units of bottom padding; other platforms get none.
            repeater.Padding = Device.RuntimePlatform == Device.UWP
                ? new Thickness(0, 0, 0, 20)
                : new Thickness(0);
            repeater.ShowSeparator = false;
            repeater.SetValue(StackLayout.SpacingProperty, 8d);
            // The template calls CreateTimeSlotView once for each item in TimeSlotsList.
            repeater.SetValue(RepeaterView.ItemTemplateProperty, new DataTemplate(CreateTimeSlotView));

            // The cell gets its own name scope with the repeater registered as "Repeater", so a
            // name lookup made within this cell finds this row's repeater.
            var nameScope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(cell, nameScope);
            ((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("Repeater", repeater);

            slotsScrollView.Content = repeater;
            cellLayout.Children.Add(slotsScrollView);

            var separator = new BoxView
            {
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = (Color)FindResource("LightGreyColor"),
                Margin = new Thickness(38, 16, 0, 0)
            };
            // The separator is inset 38 units from the left and sits 16 units below the slots.
            cellLayout.Children.Add(separator);

            cell.View = cellLayout;
            return cell;
        }

        /// <summary>
        /// A page-level entry wins when the page has one under the key; otherwise the
        /// application-wide dictionary is used, so a page can override a shared style or color.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
