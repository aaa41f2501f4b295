/*
 * Builds in code the list cell for one event card: an image, the service name, rows for location,
 * session and date, and then either a reserve button or a bookings-closed notice. Each control
 * binds by property name to the cell's item, which supplies EventImage, ServiceName,
 * EventLocation, SessionInfo, Date and the visibility flags. The reserve button instead takes its
 * command from the page element's binding context and passes the item as the parameter. Styles,
 * fonts, colors and the converter all come through FindResource, which tries the page's resources
 * before the application's.
 */
using jalvoVan.Core.CustomRenderers;
using jalvoVan.Core.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Services.Views
{
    public partial class EventsServicePage : ContentPage
    {
        /// <summary>
        /// Each call builds a new control tree and returns it wrapped in a new cell, so no controls
        /// are shared between cells.
        /// </summary>
        private ExtendedViewCellCore CreateEventCell ()
        {
            var eventImage = new Image
            {
                HeightRequest = 150d,
                Aspect = Aspect.AspectFill,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // When IsEventImage is false the image is hidden, and its 150-unit height request no
            // longer takes space in the card.
            eventImage.SetBinding (VisualElement.IsVisibleProperty, "IsEventImage");
            eventImage.SetBinding (Image.SourceProperty, "EventImage");

            var serviceNameLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                Style = (Style)FindResource ("Font16_DarkBlue_Reglr")
            };
            serviceNameLabel.SetBinding (Label.TextProperty, "ServiceName");

            var titleLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Fill,
                Margin = new Thickness (10d, 10d, 10d, 5d)
            };
            // StartAndExpand lets the name label take the spare width of the row, keeping the text
            // left-aligned.
            titleLayout.Children.Add (serviceNameLabel);

            var locationIcon = new Image
            {
                Source = ImageSource.FromFile ("to_location_b.png"),
                Aspect = Aspect.AspectFill,
                HeightRequest = 25d,
                WidthRequest = 25d,
                VerticalOptions = LayoutOptions.Center
            };

            var locationLabel = new Label
            {
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                Style = (Style)FindResource ("Font16_label_DarkBlack_regulr")
            };
            locationLabel.SetBinding (Label.TextProperty, "EventLocation");

            var locationLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness (0d)
            };
            locationLayout.Children.Add (locationIcon);
            locationLayout.Children.Add (locationLabel);

            var clockIcon = new Image
            {
                Source = ImageSource.FromFile ("clock_circular_icon.png"),
                VerticalOptions = LayoutOptions.Center
            };
            // The icon and its row both bind to IsClockVisible, so when it is false the whole
            // session row is hidden along with its text.
            clockIcon.SetBinding (VisualElement.IsVisibleProperty, "IsClockVisible");

            var sessionLabel = new Label
            {
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Center,
                Style = (Style)FindResource ("Font16_label_DarkBlack_regulr")
            };
            // Tail truncation keeps a long SessionInfo on the row instead of pushing it past the
            // card edge.
            sessionLabel.SetBinding (Label.TextProperty, "SessionInfo");

            var sessionLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness (0d)
            };
            sessionLayout.SetBinding (VisualElement.IsVisibleProperty, "IsClockVisible");
            sessionLayout.Children.Add (clockIcon);
            sessionLayout.Children.Add (sessionLabel);

            var calendarIcon = new Image
            {
                Source = ImageSource.FromFile ("Calendar_Blue.png"),
                Aspect = Aspect.AspectFill,
                HeightRequest = 25d,
                WidthRequest = 25d,
                VerticalOptions = LayoutOptions.Center
            };

            var dateLabel = new Label
            {
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                Style = (Style)FindResource ("Font16_label_DarkBlack_regulr")
            };
            dateLabel.SetBinding (Label.TextProperty, "Date");

            var dateLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness (0d)
            };
            dateLayout.Children.Add (calendarIcon);
            dateLayout.Children.Add (dateLabel);

            var reserveButton = new Button
            {
                Style = (Style)FindResource ("Btn14_SkyBlue"),
                FontFamily = (string)FindResource ("IntelRegularFont"),
                HeightRequest = 40d,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                MinimumHeightRequest = 40d,
                Text = AppResources.ReserveMyPlace,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Padding = new Thickness (12d, 0d)
            };
            // The button shows only while IsEventStarted is true; the closed notice below binds
            // the same flag through a converter.
            reserveButton.SetBinding (VisualElement.IsVisibleProperty, "IsEventStarted");
            // The source is the element named EventsPage in this page's name scope, and the path
            // goes through its BindingContext, so the command comes from that element's binding
            // context rather than from the event item.
            reserveButton.SetBinding (Button.CommandProperty, new Binding ("BindingContext.BookSlotsCommand", source: this.FindByName<Element> ("EventsPage")));
            // The path "." passes the cell's whole item as the parameter, which tells the command
            // which event the tap was for.
            reserveButton.SetBinding (Button.CommandParameterProperty, ".");
            // Only Android, iOS and UWP set a corner radius; any other platform keeps the button's
            // default.
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                case Device.iOS:
                    reserveButton.CornerRadius = 4;
                    break;
                case Device.UWP:
                    reserveButton.CornerRadius = 6;
                    break;
            }

            var bookingsClosedLabel = new Label
            {
                Margin = new Thickness (5d),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                Text = "Bookings are closed for this event",
                VerticalTextAlignment = TextAlignment.Center,
                Style = (Style)FindResource ("Font14_label_DarkBlack_regulr"),
                TextColor = (Color)FindResource ("OrangeColor")
            };
            // The closed notice's visibility uses the IsEventStarted flag after it passes through
            // the converter stored under the InverseBool key.
            bookingsClosedLabel.SetBinding (VisualElement.IsVisibleProperty, new Binding ("IsEventStarted", converter: (IValueConverter)FindResource ("InverseBool")));

            // The child order fixes the card's top-to-bottom order: location, session, date, then
            // the button and the notice.
            var detailsLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness (10d, 5d, 10d, 10d)
            };
            detailsLayout.Children.Add (locationLayout);
            detailsLayout.Children.Add (sessionLayout);
            detailsLayout.Children.Add (dateLayout);
            detailsLayout.Children.Add (reserveButton);
            detailsLayout.Children.Add (bookingsClosedLabel);

            // Bottom margin 5 on the title row plus top margin 5 here gives a 10-unit gap between
            // title and details.
            var cardLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            cardLayout.Children.Add (eventImage);
            cardLayout.Children.Add (titleLayout);
            cardLayout.Children.Add (detailsLayout);

            // Zero padding lets the image reach the frame's rounded edges; a vertical margin of 8
            // on each card gives 16 units between neighboring cards.
            var frame = new ExtendedFrame
            {
                CornerRadius = 5f,
                Margin = new Thickness (16d, 8d, 16d, 8d),
                Padding = new Thickness (0d),
                HasShadow = false,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = cardLayout
            };

            return new ExtendedViewCellCore
            {
                View = frame
            };
        }

        /// <summary>
        /// TryGetValue on the page dictionary means a key missing there does not throw. The lookup
        /// then falls back to the application dictionary's indexer. Callers cast the result
        /// directly, so a value of the wrong type throws at the cast.
        /// </summary>
        private object FindResource (string key)
        {
            if (Resources != null && Resources.TryGetValue (key, out var value))
                return value;

            return Application.Current.Resources[key];
        }
    }
}
