/*
 * Builds the item template for a list of days: each item is a stack holding one round button. The
 * button's text, colors and enabled state bind to the day object that the item is bound to.
 * Tapping it runs SelectDayCommand from DayList's binding context, passing that day object. Button
 * sizes and font size come from a per-platform lookup.
 */
namespace jalvoVan.ParkAndRide.Views.Carpool
{
    using jalvoVan.Core.Controls;
    using Xamarin.Forms;

    public partial class CreateDriver : CustomContentPage
    {
        private DataTemplate CreateDayItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var item = new StackLayout
                {
                    StyleId = "Item",
                    VerticalOptions = LayoutOptions.Center
                };

                var dayButton = new Button
                {
                    StyleId = "dayButton",
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(4, 0, 0, 0),
                    BorderWidth = 1,
                    CornerRadius = (int)PlatformValue(25, 25, 27),
                    WidthRequest = PlatformValue(50, 50, 54),
                    HeightRequest = PlatformValue(50, 50, 54),
                    FontSize = PlatformValue(11, 11, 13)
                };

                dayButton.SetBinding(Button.TextProperty, "Name");
                dayButton.SetBinding(VisualElement.BackgroundColorProperty, "BackgroundColor");
                dayButton.SetBinding(Button.BorderColorProperty, "BorderColor");
                dayButton.SetBinding(Button.TextColorProperty, "TextColor");
                // The command is read from DayList's own BindingContext, because each item's
                // context is a single day, which is passed as the parameter instead.
                dayButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.SelectDayCommand", source: DayList));
                dayButton.SetBinding(Button.CommandParameterProperty, ".");
                dayButton.SetBinding(VisualElement.IsEnabledProperty, new Binding("DayEnabled", BindingMode.TwoWay));

                item.Children.Add(dayButton);
                return item;
            });
        }

        private static double PlatformValue(double android, double ios, double uwp)
        {
            // Called each time the template builds an item, so the running platform picks which of
            // the three values applies.
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    return android;
                case Device.iOS:
                    return ios;
                case Device.UWP:
                    return uwp;
                default:
                    return 0;
            }
        }
    }
}
