/*
 * Builds the footer shown under the incomplete-appointments list while more items load: a
 * transparent, 80-unit-high layout holding a running activity indicator. The footer's visibility
 * follows the page's binding context, and its size and colour depend on the platform. The colour
 * comes from an "IndicatorBlue" resource, looked up first on the page and then on the application.
 */
using Prism.Navigation;
using Xamarin.Essentials;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace jalvoVan.Services.Views.AppointmentTabs
{
    public partial class InCompleteAppointments : ContentPage
    {
        // Footer shown while more appointments are being loaded.
        private DataTemplate CreateInfiniteLoadTemplate()
        {
            // The factory runs each time the template is instantiated, so each footer gets its own
            // layout and indicator.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.Transparent,
                    MinimumHeightRequest = 80,
                    HeightRequest = 80
                };
                // The source is the page itself, so the path reads IsInfiniteLoad from the page's
                // BindingContext, not from the footer's own context.
                layout.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.IsInfiniteLoad", source: this));

                var indicator = new ActivityIndicator
                {
                    HeightRequest = 40,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    IsRunning = true,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };

                // On Android only the width is set, so the indicator keeps its default colour
                // there; any other platform keeps both the default width and the default colour.
                switch (Device.RuntimePlatform)
                {
                    case Device.Android:
                        indicator.WidthRequest = 100;
                        break;
                    case Device.iOS:
                        indicator.WidthRequest = 100;
                        indicator.Color = FindIndicatorColor();
                        break;
                    case Device.UWP:
                        indicator.WidthRequest = 400;
                        indicator.Color = FindIndicatorColor();
                        break;
                }

                layout.Children.Add(indicator);
                return layout;
            });
        }

        private Color FindIndicatorColor()
        {
            object color;
            // Page resources are checked first, so they take precedence over application-level
            // ones; the stored value must be a Color for the cast to succeed.
            if (Resources != null && Resources.TryGetValue("IndicatorBlue", out color))
                return (Color)color;
            if (Application.Current != null && Application.Current.Resources.TryGetValue("IndicatorBlue", out color))
                return (Color)color;
            // With no resource found, the indicator keeps the platform's default colour.
            return Color.Default;
        }
    }
}
