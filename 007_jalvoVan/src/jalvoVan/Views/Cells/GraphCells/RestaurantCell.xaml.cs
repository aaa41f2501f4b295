/*
 * Code-behind for a XAML-compiled template cell; construction only loads its markup.
 */
using jalvoVan.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Views.Cells.GraphCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RestaurantCell : BaseTemplateCell
    {
        public RestaurantCell()
        {
            // Builds the XAML-declared layout, so named elements exist only after this call.
            InitializeComponent();
        }
    }
}
