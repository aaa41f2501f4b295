/*
 * Supplies the parameterless constructor for a cell template whose XAML is compiled at build time
 * and which derives from BaseTemplate.
 */
using jalvoVan.ParkAndRide.NativeInterface;
using jalvoVan.ParkAndRide.Services.DataServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using jalvoVan.ParkAndRide.ViewModels;
using jalvoVan.ParkAndRide.Views.Popups;
using jalvoVan.ParkAndRide.Models.Request;
using jalvoVan.ParkAndRide.Helpers;
using jalvoVan.Core.Controls;
using jalvoVan.ParkAndRide.Models.Response;
using jalvoVan.ParkAndRide.Views.Cells.RowDefinations;
using FFImageLoading.Transformations;

namespace jalvoVan.ParkAndRide.Views.Cells
{
    [XamlCompilationAttribute(XamlCompilationOptions.Compile)]
    public partial class OpenRidesViewCell : BaseTemplate
    {
        public OpenRidesViewCell()
        {
            // InitializeComponent is generated from the cell's XAML and builds its declared
            // elements, so any named element is null until this call has run.
            InitializeComponent();
        }
    }
}
