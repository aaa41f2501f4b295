/*
 * Sets up the open-rides cell's XAML and gives its rejectReasons list a template built by
 * CreateRejectReasonItem.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.ParkAndRide.Views.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OpenRidesViewCell : Helpers.BaseTemplate
    {
        public OpenRidesViewCell()
        {
            InitializeComponent();
            // Runs after InitializeComponent, which assigns the XAML-named rejectReasons field.
            rejectReasons.ItemTemplate = new DataTemplate(CreateRejectReasonItem);
        }
    }
}
