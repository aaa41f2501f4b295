/*
 * Builds a data template that turns each bound item into a styled button, taking text and colors
 * from the item and the tap command from othersControlPage; the style is looked up in page
 * resources first, then in application resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.ParkAndRide.Views.DeskControl
{
    public partial class OthersDeskControl : ContentPage
    {
        private DataTemplate CreateLightButtonTemplate()
        {
            return new DataTemplate(() =>
            {
                var button = new Button();
                button.SetBinding(Button.TextProperty, "Name");
                button.Style = FindStyle("EwcButton");
                button.SetBinding(VisualElement.BackgroundColorProperty, "BgColor");
                button.SetBinding(Button.BorderColorProperty, "BorderColor");
                button.SetBinding(Button.TextColorProperty, "TextColor");
                // The command path goes through othersControlPage's binding context rather than
                // the item, so every button shares one command.
                button.SetBinding(Button.CommandProperty, new Binding("BindingContext.LightButtonCommand", source: othersControlPage));
                // "." passes the whole item as the command parameter.
                button.SetBinding(Button.CommandParameterProperty, ".");
                button.HorizontalOptions = LayoutOptions.CenterAndExpand;
                button.VerticalOptions = LayoutOptions.Center;
                return button;
            });
        }

        private Style FindStyle(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
            {
                // If the key holds a non-Style value, this returns null without checking
                // application resources.
                return value as Style;
            }

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value as Style;
            }

            return null;
        }
    }
}
