/*
 * Reusable content view whose layout is defined in its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.ParkAndRide.Views.Partials
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AcceptanceFrameView : ContentView
    {
        public AcceptanceFrameView()
        {
            // Builds the elements declared in the XAML; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
