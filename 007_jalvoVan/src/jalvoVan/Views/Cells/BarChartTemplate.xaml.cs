/*
 * Cell template whose layout comes from compiled XAML, built on a shared base cell.
 */
using jalvoVan.Core.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Views.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BarChartTemplate : Core.Helpers.BaseTemplateCell
    {
        public BarChartTemplate()
        {
            // Builds the XAML-declared view tree; without it the cell shows nothing.
            InitializeComponent();
        }
    }
}
