/*
 * Declares the ride list field and an item template whose parentValues starts empty.
 */
using Xamarin.Forms;

namespace jalvoVan.ParkAndRide.Views.Carpool
{
    public partial class RideRequestsPage
    {
        private ListView RideListView;

        private sealed partial class RideItemTemplate
        {
            internal object[] parentValues = new object[0];
        }
    }
}
