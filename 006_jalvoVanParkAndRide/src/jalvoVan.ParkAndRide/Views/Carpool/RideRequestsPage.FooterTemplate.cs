/*
 * Builds a list footer template: an empty StackLayout sized by a resource read from the page's
 * dictionary, else the application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.ParkAndRide.Views.Carpool
{
    public partial class RideRequestsPage : ContentPage
    {
        private DataTemplate CreateListViewFooterTemplate()
        {
            return new DataTemplate(() =>
            {
                var footer = new StackLayout();
                // The resource must hold a boxed double, or this cast throws.
                footer.HeightRequest = (double)FindStaticResource("ListViewFooterHeight");
                return footer;
            });
        }

        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
            {
                return value;
            }

            // Page keys shadow application keys.
            return Application.Current.Resources[key];
        }
    }
}
