/*
 * Provides a list cell whose layout comes from its compiled XAML markup, built on the shared base
 * template cell.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using jalvoVan.Core.Resources;

namespace jalvoVan.Views.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SpecialOfferTemplateCell : Core.Helpers.BaseTemplateCell
    {
        public SpecialOfferTemplateCell()
        {
            // Builds the controls declared in the XAML; without this call the cell has no content.
            InitializeComponent();
        }

    }
}
