/*
 * Builds a list footer showing a running activity indicator inside a transparent, 80-unit-high
 * stack, visible only while the page's binding context reports IsInfiniteLoad; the spinner's width
 * and, on iOS and UWP, its color depend on the platform.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Services.Views.AppointmentTabs
{
    public partial class RejectedAppointments : ContentPage
    {
        /// <summary>
        /// The template calls CreateInfiniteLoadView for each footer it creates, so each gets its
        /// own layout and indicator.
        /// </summary>
        private DataTemplate CreateInfiniteLoadTemplate()
        {
            return new DataTemplate(CreateInfiniteLoadView);
        }

        private object CreateInfiniteLoadView()
        {
            var loadingLayout = new StackLayout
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
            // The binding source is the page object in rejectedPagePage rather than the footer's
            // own context, so visibility follows the page's view model.
            loadingLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.IsInfiniteLoad", source: rejectedPagePage));

            var indicator = new ActivityIndicator
            {
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                IsRunning = true,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            // Other platforms keep the indicator's default width.
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                case Device.iOS:
                    indicator.WidthRequest = 100;
                    break;
                case Device.UWP:
                    indicator.WidthRequest = 400;
                    break;
            }

            if (Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == Device.UWP)
            {
                object indicatorColor;
                // Page resources are searched first, then the application's; if neither holds the
                // key, the color stays default, and the cast requires the resource to be a Color.
                if (Resources.TryGetValue("IndicatorBlue", out indicatorColor)
                    || (Application.Current != null && Application.Current.Resources.TryGetValue("IndicatorBlue", out indicatorColor)))
                {
                    indicator.Color = (Color)indicatorColor;
                }
            }

            loadingLayout.Children.Add(indicator);
            return loadingLayout;
        }
    }
}
