/*
 * Code-behind for a XAML-defined cell template derived from BaseTemplateCell, whose markup is
 * compiled at build time.
 */
using Microsoft.IdentityModel.Clients.ActiveDirectory;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Views.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SubtextSingleActionTemplate : Core.Helpers.BaseTemplateCell
    {
        public SubtextSingleActionTemplate()
        {
            // Builds the cell's visual tree from the markup, so named elements are usable only
            // after this call.
            InitializeComponent();
        }
    }
}
