/*
 * Code-behind for a cell template whose layout is defined in its companion XAML, which is compiled
 * at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Microcharts;
using Microcharts.Forms;
using jalvoVan.Helpers;
using jalvoVan.Core.Helpers;
using jalvoVan.Core.CustomRenderers;

namespace jalvoVan.Views.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LiveChartTemplate : BaseTemplateCell
    {

        public LiveChartTemplate()
        {
            // Builds the XAML-defined elements; they do not exist until this call returns.
            InitializeComponent();
        }
    }
}
