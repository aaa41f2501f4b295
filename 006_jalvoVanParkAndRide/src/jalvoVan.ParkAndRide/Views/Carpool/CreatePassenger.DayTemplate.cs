/*
 * Builds the item template for the day list. Each item is a single round day button in a centred
 * stack, drawn slightly larger on UWP. Its text, colours and enabled state bind to the day item,
 * while its command comes from the list's own binding context.
 */
using jalvoVan.Core.Controls;
using jalvoVan.ParkAndRide.Views.Partials;
using jalvoVan.ParkAndRide.ViewModels.Carpool;
using Xamarin.Essentials;
using jalvoVan.Core;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.ParkAndRide.Views.Carpool
{
    public partial class CreatePassenger : CustomContentPage
    {
        private DataTemplate CreateDayTemplate()
        {
            // The factory runs for each rendered item, so every day gets its own button instance.
            return new DataTemplate(() =>
            {
                var isUwp = Device.RuntimePlatform == Device.UWP;

                var item = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Center
                };

                var dayButton = new Button
                {
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(4, 0, 0, 0),
                    CornerRadius = isUwp ? 29 : 25,
                    WidthRequest = isUwp ? 54 : 50,
                    HeightRequest = isUwp ? 54 : 50,
                    FontSize = isUwp ? 13 : 11,
                    BorderWidth = isUwp ? 2 : 1
                };

                dayButton.SetBinding(Button.TextProperty, "Name");
                dayButton.SetBinding(VisualElement.BackgroundColorProperty, "BackgroundColor");
                dayButton.SetBinding(Button.BorderColorProperty, "BorderColor");
                dayButton.SetBinding(Button.TextColorProperty, "TextColor");
                // The item's binding context is the day, so the command is reached through
                // DayList's BindingContext instead.
                dayButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.SelectDayCommand", source: DayList));
                // "." passes the bound day item itself to SelectDayCommand.
                dayButton.SetBinding(Button.CommandParameterProperty, ".");
                // TwoWay lets changes to the button's enabled state flow back into DayEnabled.
                dayButton.SetBinding(VisualElement.IsEnabledProperty, "DayEnabled", BindingMode.TwoWay);

                item.Children.Add(dayButton);
                return item;
            });
        }
    }
}
