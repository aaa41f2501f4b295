/*
 * Code-behind for a view whose layout comes from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.FoodAndEntertainment.Views.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoBarCode
    {
        public NoBarCode()
        {
            // Named XAML elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
