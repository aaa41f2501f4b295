/*
 * Code-behind for a compiled XAML cell template that inherits BaseTemplateCell and only loads its
 * markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using jalvoVan.Core.Helpers;

namespace jalvoVan.Views.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FoodOccupancyTemplate : BaseTemplateCell
    {
        public FoodOccupancyTemplate()
        {
            // Builds the XAML-defined content; without this call the cell shows nothing.
            InitializeComponent();
        }
    }
}
