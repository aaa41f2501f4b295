/*
 * Defines the parameterless constructor that builds this cell template's view from its compiled
 * XAML markup.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.ParkAndRide.Views.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AcceptedRidesViewCell : Helpers.BaseTemplate
    {
        public AcceptedRidesViewCell()
        {
            // Named XAML elements stay null until this call completes.
            InitializeComponent();
        }
    }
}
