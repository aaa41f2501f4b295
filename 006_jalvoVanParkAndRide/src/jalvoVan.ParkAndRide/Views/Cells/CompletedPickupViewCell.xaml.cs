/*
 * Code-behind for a compiled XAML cell template deriving from BaseTemplate; the constructor only
 * builds the XAML-defined layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.ParkAndRide.Views.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CompletedPickupViewCell : Helpers.BaseTemplate
    {
        public CompletedPickupViewCell()
        {
            // Builds the cell's views from the XAML; without this call the cell stays empty.
            InitializeComponent();
        }
    }
}
