/*
 * Code-behind for a top-tabbed carpool page: after the XAML loads, it records how many child tabs
 * CarpoolMain has in the shared CoreAppData instance.
 */
using jalvoVan.Core;
using jalvoVan.Core.Controls;
using jalvoVan.Core.CustomRenderers;
using jalvoVan.ParkAndRide.ViewModels.Carpool;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.ParkAndRide.Views.Carpool
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CarPoolMainTabbedPage : Core.CustomRenderers.TabTopPageCore
    {

        public CarPoolMainTabbedPage()
        {
            InitializeComponent();
            CoreAppData.GetInstance.NumofTabs = CarpoolMain.Children.Count;
        }
    }
}
