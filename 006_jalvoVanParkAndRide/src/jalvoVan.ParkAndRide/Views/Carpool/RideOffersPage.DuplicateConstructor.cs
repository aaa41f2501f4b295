/*
 * Declares a XAML-compiled Xamarin.Forms content page whose parameterless constructor builds its
 * markup-defined layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using jalvoVan.Core.EventArgs;
using jalvoVan.Core.State;
using jalvoVan.Core.Resources;
using jalvoVan.ParkAndRide.Utils;

namespace jalvoVan.ParkAndRide.Views.Carpool
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RideOffersPage : ContentPage
    {
        /// <summary>
        /// InitializeComponent creates the XAML-declared controls, which exist only after this
        /// call.
        /// </summary>
        public RideOffersPage() { InitializeComponent(); }
    }
}
