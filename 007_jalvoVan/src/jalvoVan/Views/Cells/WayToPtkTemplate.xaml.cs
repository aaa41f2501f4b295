/*
 * A list cell template whose layout is defined in XAML, compiled at build time, and extends
 * BaseTemplateCell.
 */
using jalvoVan.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Views.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WayToPtkTemplate : BaseTemplateCell
    {
        #region Constructor

        public WayToPtkTemplate()
        {
            // Builds the XAML-declared elements, so named elements stay null until this runs.
            InitializeComponent();
        }
        #endregion
    }
}
