/*
 * After the XAML loads and creates the tab children, stores their count in the shared CoreAppData
 * instance.
 */
using jalvoVan.Core;
using jalvoVan.Core.CustomRenderers;
using Xamarin.Forms.Xaml;

namespace jalvoVan.ParkAndRide.Views.Carpool
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ManageRidesTabbedPage : TabTopPageCore
    {
        public ManageRidesTabbedPage()
        {
            InitializeComponent();
            jalvoVan.Core.CoreAppData.GetInstance.NumofTabs = ManageRidesPage.Children.Count;
        }
    }
}
