/*
 * A template cell derived from BaseTemplateCell, whose content is declared in its paired XAML and
 * compiled at build time.
 */
using jalvoVan.Core.CustomRenderers;
using jalvoVan.Core.Helpers;
using jalvoVan.Core.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Views.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LockerAvailabilityTemplate : BaseTemplateCell
    {
       

        public LockerAvailabilityTemplate()
        {
            // Builds the controls declared in the XAML; without this call the cell shows nothing.
            InitializeComponent();           
        } 
          
    }
}
