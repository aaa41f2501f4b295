/*
 * Code-behind for a XAML-compiled view whose constructor loads its markup.
 */
using Xamarin.Forms.Xaml;

namespace jalvoVan.FoodAndEntertainment.Views.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HasBarCode
    {
        public HasBarCode()
        {
            // Controls declared in the XAML exist only after this call.
            InitializeComponent();
        }
    }
}
