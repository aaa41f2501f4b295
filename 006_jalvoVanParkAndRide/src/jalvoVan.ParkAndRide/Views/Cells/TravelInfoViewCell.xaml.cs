/*
 * Code-behind for a cell template built from compiled XAML, adding nothing beyond loading that
 * layout when constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using jalvoVan.Core;
using jalvoVan.ParkAndRide.Helpers;
using jalvoVan.Core.CustomRenderers;
using jalvoVan.ParkAndRide.Models;
using Point = Xamarin.Forms.Point;

namespace jalvoVan.ParkAndRide.Views.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TravelInfoViewCell : BaseTemplate
    {
        public TravelInfoViewCell()
        {
            // Builds the child elements declared in the paired XAML; named elements stay null
            // until this runs.
            InitializeComponent();
        }
    }
}
