/*
 * Builds the commute page's data template, which renders items as travel info view cells.
 */
using jalvoVan.ParkAndRide.Views.Cells;
using Xamarin.Forms;

namespace jalvoVan.ParkAndRide.Views.Commute {
    public partial class CommuteMainPage : ContentPage {
        private static DataTemplate CreateTravelInfoTemplate() {
            // The factory overload makes each CreateContent call build a new cell rather than
            // share one.
            return new DataTemplate(() => new TravelInfoViewCell());
        }
    }
}
