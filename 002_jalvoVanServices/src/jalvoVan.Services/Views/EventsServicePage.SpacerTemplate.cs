/*
 * Builds a data template whose instances are empty, transparent stack layouts 80 units tall that
 * stretch to fill the space they are given.
 */
using jalvoVan.Services.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Services.Views
{
    public partial class EventsServicePage : ContentPage
    {
        private static DataTemplate CreateSpacerTemplate()
        {
            // The lambda runs each time content is created, so every use gets its own new layout
            // rather than one shared view.
            return new DataTemplate(() => new StackLayout
            {
                MinimumHeightRequest = 80,
                HeightRequest = 80,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent
            });
        }
    }
}
