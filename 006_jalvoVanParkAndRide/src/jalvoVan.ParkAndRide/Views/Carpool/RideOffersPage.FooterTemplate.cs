/*
 * Builds the ride offers list footer as an empty StackLayout whose height comes from a resource,
 * searched first in the page's resources and then in the application's.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using jalvoVan.ParkAndRide.ViewModels.Carpool;

namespace jalvoVan.ParkAndRide.Views.Carpool
{
    public partial class RideOffersPage : ContentPage
    {
        private DataTemplate CreateListFooterTemplate()
        {
            // The lambda runs once per footer created, so the height is looked up then, and the
            // cast throws if the resource is not a double.
            return new DataTemplate(() => new StackLayout
            {
                HeightRequest = (double)FindStaticResource("ListViewFooterHeight")
            });
        }

        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            // A page-level key shadows an application-level one with the same name.
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;

            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
