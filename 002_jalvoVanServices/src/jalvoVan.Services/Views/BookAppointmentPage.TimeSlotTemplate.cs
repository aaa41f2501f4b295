/*
 * Builds the row template for the appointment time-slot list: each row is a two-column grid
 * showing the bound Date on the left and TimeSlot on the right, wrapped in an
 * ExtendedViewCellCore. Both labels take one style looked up by key, first in the page's resources
 * and then in the application's, so a page-level style wins.
 */
using jalvoVan.Core.CustomRenderers;
using Xamarin.Forms;

namespace jalvoVan.Services.Views
{
    public partial class BookAppointmentPage : ContentPage
    {
        private const string SlotLabelStyleKey = "Font14_label_DarkBlack_regulr";

        private DataTemplate CreateTimeSlotTemplate()
        {
            // The factory runs for each realized cell, so every row gets its own grid and labels.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(0)
                };
                // Two equal star columns split the row width in half.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                var dateLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Start,
                    Style = FindStyle(SlotLabelStyleKey)
                };
                Grid.SetColumn(dateLabel, 0);
                // The path resolves against each item's BindingContext at runtime.
                dateLabel.SetBinding(Label.TextProperty, "Date");
                grid.Children.Add(dateLabel);

                var timeSlotLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.End,
                    Style = FindStyle(SlotLabelStyleKey)
                };
                Grid.SetColumn(timeSlotLabel, 1);
                timeSlotLabel.SetBinding(Label.TextProperty, "TimeSlot");
                grid.Children.Add(timeSlotLabel);

                return new ExtendedViewCellCore { View = grid };
            });
        }

        private Style FindStyle(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
            {
                // A key holding a non-Style value yields null here, without falling back to
                // application resources.
                return value as Style;
            }
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value as Style;
            }
            // A null Style leaves the label with default appearance.
            return null;
        }
    }
}
