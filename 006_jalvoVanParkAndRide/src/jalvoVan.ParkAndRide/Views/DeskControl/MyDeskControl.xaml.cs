/*
 * Builds the tabbed desk page and stores its tab count in the shared app data instance.
 */
using jalvoVan.Core;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.ParkAndRide.Views.DeskControl
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyDeskControl : jalvoVan.Core.CustomRenderers.TabTopPageCore
    {
        public MyDeskControl()
        {
            InitializeComponent();
            // Runs after InitializeComponent so that MyDesk's children exist before they are
            // counted.
            CoreAppData.GetInstance.NumofTabs = MyDesk.Children.Count;
        }
    }
}
