/*
 * Builds the completed-pickup cell from its XAML markup, compiled at build time, when the
 * parameterless constructor runs.
 */
using Xamarin.Forms.Xaml;
using jalvoVan.Core.Interfaces;
using jalvoVan.Services;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using jalvoVan.ParkAndRide.Helpers;

namespace jalvoVan.ParkAndRide.Views.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CompletedPickupViewCell : BaseTemplate
    {
        public CompletedPickupViewCell()
        {
            // Loads the XAML layout; the cell's named XAML elements stay unset until this call.
            InitializeComponent();

        }
    }
}
