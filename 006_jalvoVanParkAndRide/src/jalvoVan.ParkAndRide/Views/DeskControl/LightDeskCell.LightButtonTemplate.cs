/*
 * Builds the data template for a light button, where each button's text and colours are bound to
 * the item and a click handler is attached. Its style is found by key, first in the view's
 * resources and then in the application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.ParkAndRide.Views.DeskControl
{
    public partial class LightDeskCell : Helpers.BaseTemplate
    {
        private DataTemplate CreateLightButtonTemplate()
        {
            return new DataTemplate(() =>
            {
                var lightBtn = new Button();
                lightBtn.SetBinding(Button.TextProperty, "Name");
                // A missing key leaves Style null, so the button keeps default styling.
                lightBtn.Style = FindStyle("EwcButton");
                lightBtn.SetBinding(VisualElement.BackgroundColorProperty, "BgColor");
                lightBtn.SetBinding(Button.BorderColorProperty, "BorderColor");
                lightBtn.SetBinding(Button.TextColorProperty, "TextColor");
                lightBtn.HorizontalOptions = LayoutOptions.CenterAndExpand;
                lightBtn.VerticalOptions = LayoutOptions.Center;
                lightBtn.Clicked += lightBtn_Clicked;
                return lightBtn;
            });
        }

        private Style FindStyle(string key)
        {
            if (View?.Resources != null && View.Resources.TryGetValue(key, out var value))
                return value as Style;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as Style;
            return null;
        }
    }
}
