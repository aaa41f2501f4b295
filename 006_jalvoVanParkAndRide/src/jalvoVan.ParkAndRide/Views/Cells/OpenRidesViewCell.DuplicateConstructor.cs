/*
 * Creates the open-rides list cell, a BaseTemplate whose layout comes from XAML compiled at build
 * time.
 */
using jalvoVan.Core.Controls;
using jalvoVan.Core.Helpers;
using jalvoVan.Core.Models;
using jalvoVan.ParkAndRide.Helpers;
using jalvoVan.ParkAndRide.Models;
using jalvoVan.ParkAndRide.Values;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.ParkAndRide.Views.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OpenRidesViewCell : BaseTemplate
    {
        public OpenRidesViewCell()
        {
            // Loads and builds the XAML-declared elements, so any named element is null until this
            // call returns.
            InitializeComponent();
        }
    }
}
