/*
 * Defines the item templates for the services home page's lists in code. AppointmentCardTemplate
 * builds each appointment card of the carousel itself. It binds the labels to the appointment item
 * and sends its cancel and call buttons to commands on the page's binding context through root.
 * The special offer and event templates hand cell creation back to page methods. Each template
 * keeps the page in root and the enclosing values in parentValues.
 */
using CarouselView.FormsPlugin.Abstractions;
using jalvoVan.Core.Controls;
using jalvoVan.Core.Converters;
using jalvoVan.Core.Resources;
using Xamarin.Forms;

namespace jalvoVan.Services.Views
{
    public partial class ServicesHomePage
    {
        private ServicesHomePage servicesPage;
        private CarouselViewControl appointmentsCarousel;
        private RepeaterView MainRepeater;
        private RepeaterView EventRepeater;

        /// <summary>
        /// Upcoming appointment card of the carousel.
        /// </summary>
        private sealed class AppointmentCardTemplate
        {
            internal object[] parentValues;
            internal ServicesHomePage root;

            /// <summary>
            /// Lays the card out from top to bottom: a today line, then a grid with offer and
            /// category on the left and date and duration on the right, then a row of action
            /// buttons. The card is returned as a plain StackLayout, not wrapped in a cell.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var card = new StackLayout { Padding = new Thickness(16, 0, 16, 0), VerticalOptions = LayoutOptions.FillAndExpand };
                var today = new Label { Margin = new Thickness(0, 10, 0, 0) };
                today.SetBinding(Label.TextProperty, "AppointmentTodayText");
                card.Children.Add(today);

                var grid = new Grid { Margin = new Thickness(0, 5, 0, 0) };
                // Two star columns of equal weight (3 and 3) split the width in half, so only the
                // ratio matters, not the value 3.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
                var offer = new StackLayout { Spacing = 0 };
                var offerName = new Label { HorizontalOptions = LayoutOptions.Start };
                offerName.SetBinding(Label.TextProperty, "OfferName");
                var category = new Label();
                category.SetBinding(Label.TextProperty, "ServiceCategoryName");
                // The category line shows only when the item's CategoryVisibility is true, and the
                // offer name then sits alone.
                category.SetBinding(VisualElement.IsVisibleProperty, "CategoryVisibility");
                offer.Children.Add(offerName);
                offer.Children.Add(category);
                grid.Children.Add(offer, 0, 0);

                var when = new StackLayout { Spacing = 0, HorizontalOptions = LayoutOptions.EndAndExpand };
                var day = new Label { HorizontalOptions = LayoutOptions.End, HorizontalTextAlignment = TextAlignment.End };
                // Exactly one of the two date labels shows. When IsDailySchedule is true, the
                // label below shows the day-month-year form. When it is false,
                // BooleanInverseConverter turns it into true for the second label, which shows
                // date, day and time. Both read AppointmentDate through DateConverter, with "DMY"
                // or "DateDayTime" as the format parameter.
                day.SetBinding(VisualElement.IsVisibleProperty, "IsDailySchedule");
                day.SetBinding(Label.TextProperty, new Binding("AppointmentDate", converter: new DateConverter(), converterParameter: "DMY"));
                var dateTime = new Label { HorizontalOptions = LayoutOptions.End, HorizontalTextAlignment = TextAlignment.End };
                dateTime.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDailySchedule", converter: new BooleanInverseConverter()));
                dateTime.SetBinding(Label.TextProperty, new Binding("AppointmentDate", converter: new DateConverter(), converterParameter: "DateDayTime"));
                var duration = new Label { HorizontalTextAlignment = TextAlignment.End, HorizontalOptions = LayoutOptions.End };
                duration.SetBinding(Label.TextProperty, "AppointmentDuration");
                when.Children.Add(day);
                when.Children.Add(dateTime);
                when.Children.Add(duration);
                grid.Children.Add(when, 1, 0);
                card.Children.Add(grid);

                var actions = new StackLayout { Orientation = StackOrientation.Horizontal, Margin = new Thickness(0, 16, 0, 0) };
                var cancel = new Button { Text = AppResources.CancelText, HorizontalOptions = LayoutOptions.EndAndExpand, HeightRequest = 36, WidthRequest = 80 };
                // The command lives on the page's BindingContext, not on the card item, so the
                // binding takes root as its source. The path then resolves as
                // page.BindingContext.CancelOrEditOptionSelectionCommand.
                cancel.SetBinding(Button.CommandProperty, new Binding("BindingContext.CancelOrEditOptionSelectionCommand", source: root));
                // The path "." passes the whole appointment item as the parameter, so the one
                // page-level command knows which card was tapped.
                cancel.SetBinding(Button.CommandParameterProperty, ".");
                // Cancel and call each show only when the item's own flag allows. If both are
                // hidden, the action row stays empty.
                cancel.SetBinding(VisualElement.IsVisibleProperty, "IsCancelVisible");
                var call = new Button { StyleId = "call", Text = AppResources.CallLabel, ImageSource = "Services_Overview_Call.png", BackgroundColor = Color.Transparent, HorizontalOptions = LayoutOptions.EndAndExpand };
                call.SetBinding(Button.CommandProperty, new Binding("BindingContext.CallAppointmentCommand", source: root));
                call.SetBinding(Button.CommandParameterProperty, ".");
                call.SetBinding(VisualElement.IsVisibleProperty, "IsCallVisible");
                actions.Children.Add(cancel);
                actions.Children.Add(call);
                card.Children.Add(actions);
                return card;
            }
        }

        /// <summary>
        /// Special offer card.
        /// </summary>
        private sealed class SpecialOfferCardTemplate
        {
            internal object[] parentValues;
            internal ServicesHomePage root;

            /// <summary>
            /// The cell comes from the page's own LoadDataTemplate method, not from this template's
            /// method of the same name.
            /// </summary>
            internal object LoadDataTemplate() => root.LoadDataTemplate();
        }

        /// <summary>
        /// Event card.
        /// </summary>
        private sealed class EventCardTemplate
        {
            internal object[] parentValues;
            internal ServicesHomePage root;

            /// <summary>
            /// Event cards are built by the page's CreateServiceCell method.
            /// </summary>
            internal object LoadDataTemplate() => root.CreateServiceCell();
        }

        private sealed partial class ServiceCellTemplate
        {
            /// <summary>
            /// Like the other templates, it carries the enclosing values and the owning page, and
            /// cells reach page members through root.
            /// </summary>
            internal object[] parentValues;
            internal ServicesHomePage root;
        }
    }
}
