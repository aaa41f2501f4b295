/*
 * Gives the ride cell template a parameterless constructor that builds its controls from the
 * markup compiled at build time through the XamlCompilation attribute.
 */
using jalvoVan.Core.Resources;
using jalvoVan.Core.Utils;
using jalvoVan.ParkAndRide.Helpers;
using jalvoVan.ParkAndRide.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.ParkAndRide.Views.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CurrentRideViewCell : BaseTemplate
    {
        public CurrentRideViewCell()
        {
            // Creates the child controls declared in the cell's XAML.
            InitializeComponent();
        }
    }
}
