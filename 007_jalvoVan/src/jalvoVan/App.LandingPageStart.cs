/*
 * Starts the Prism app on the Unity container, loads its XAML, then opens the landing page inside
 * a navigation page.
 */
using jalvoVan.MapsAndFacility.Views;
using jalvoVan.Views;
using ParkAndRide.Domain;
using Prism.Ioc;
using Xamarin.Forms;

namespace jalvoVan
{
    public partial class App : Prism.Unity.PrismApplication
    {
        public App()
        {
        }

        protected override async void OnInitialized()
        {
            InitializeComponent();

                     await NavigationService.NavigateAsync("app:///NavigationPage/LandingPageView");
        }

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
        }
    }
}
