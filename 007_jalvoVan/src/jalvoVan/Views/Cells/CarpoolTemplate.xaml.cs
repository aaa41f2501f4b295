/*
 * Code-behind for a BaseTemplateCell subclass whose layout lives entirely in its compiled XAML
 * markup.
 */
using jalvoVan.Core.Helpers;
using jalvoVan.Core.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Views.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CarpoolTemplate : BaseTemplateCell
    {
        public CarpoolTemplate()
        {
            // Builds the XAML-defined layout; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
