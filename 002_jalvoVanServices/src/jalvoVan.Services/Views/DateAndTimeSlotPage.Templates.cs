/*
 * Builds the cells of the date-and-time slot lists in code. A service day's cell comes from the
 * page's CreateSlotDateCell. An event session becomes a ViewCell holding a description label over
 * a row of time-slot buttons that scrolls sideways. Both service and event slot buttons come from
 * CreateTimeSlotButton, and they differ only in the click handler passed in.
 */
using System;
using jalvoVan.Core.Controls;
using Xamarin.Forms;

namespace jalvoVan.Services.Views
{
    public partial class DateAndTimeSlotPage
    {
        private DateAndTimeSlotPage slotsPage;
        private DatePicker FromDatePicker;
        private DatePicker ToDatePicker;
        private ListView serviceListView;
        private ListView eventsListView;

        /// <summary>
        /// A day of service slots.
        /// </summary>
        private sealed class ServiceSlotTemplate
        {
            internal object[] parentValues;
            internal DateAndTimeSlotPage root;

            internal object LoadDataTemplate() => root.CreateSlotDateCell();
        }

        /// <summary>
        /// One session of an event day, with its time slots.
        /// </summary>
        private sealed class EventSessionTemplate
        {
            internal object[] parentValues;
            internal DateAndTimeSlotPage root;

            internal object LoadDataTemplate()
            {
                var session = new StackLayout { Spacing = 4, Margin = new Thickness(0, 4) };
                var description = new Label();
                description.SetBinding(Label.TextProperty, "Description");
                session.Children.Add(description);
                var slots = new RepeaterView { Orientation = StackOrientation.Horizontal, Spacing = 8, ShowSeparator = false };
                // The RepeaterView builds one new button for each entry of TimeSlotsList. Passing
                // EventTimeButton_Clicked rather than TimeButton_Clicked is what makes a tap
                // select an event slot instead of a service slot.
                slots.ItemTemplate = new DataTemplate(() => root.CreateTimeSlotButton(root.EventTimeButton_Clicked));
                slots.SetBinding(RepeaterView.ItemsSourceProperty, "TimeSlotsList");
                // The ScrollView lets a long row of fixed-width buttons scroll sideways rather
                // than be squeezed into the session's width.
                session.Children.Add(new ScrollView { Orientation = ScrollOrientation.Horizontal, Content = slots });
                return new ViewCell { View = session };
            }
        }

        /// <summary>
        /// A service time slot: tapping it selects the slot.
        /// </summary>
        private object CreateTimeSlotView() => CreateTimeSlotButton(TimeButton_Clicked);

        /// <summary>
        /// Each button binds its text to TimeSlots and its width to SlotWidth on the slot item, so
        /// only the height of 36 and the padding are fixed here.
        /// </summary>
        private Button CreateTimeSlotButton(EventHandler clicked)
        {
            var button = new Button { HeightRequest = 36, Padding = new Thickness(8, 0) };
            button.SetBinding(Button.TextProperty, "TimeSlots");
            button.SetBinding(VisualElement.WidthRequestProperty, "SlotWidth");
            button.Clicked += clicked;
            return button;
        }
    }
}
