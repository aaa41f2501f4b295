/*
 * Code-behind for a Xamarin.Forms list cell whose layout comes from compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Core.Views.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardViewCell : ViewCell
    {
        public DashboardViewCell()
        {
            // Builds the views declared in the XAML; without it the cell has no content.
            InitializeComponent();
        }
    }
}
