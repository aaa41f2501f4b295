/*
 * Code-behind for a compiled XAML cell template deriving from BaseTemplateCell, adding no logic
 * beyond loading its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using jalvoVan.Core.Helpers;

namespace jalvoVan.Views.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TextDoubleActionTemplate : BaseTemplateCell
    {
        #region Public methods
        public TextDoubleActionTemplate()
        {
            // Builds the controls declared in the paired XAML; skipping it leaves the cell empty.
            InitializeComponent();
        }
        #endregion
    }
}
