/*
 * Defines a cell template whose layout comes from its XAML file, compiled at build time.
 */
using jalvoVan.Views.Cells;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace jalvoVan.Views.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrafficTemplate : jalvoVan.Core.Helpers.BaseTemplateCell
    {
        public TrafficTemplate()
        { 
        	// Builds the XAML-defined layout; without this call the cell shows no content.
        	InitializeComponent();
        }
    }
}
