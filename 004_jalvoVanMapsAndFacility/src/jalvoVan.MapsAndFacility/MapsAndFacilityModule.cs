/*
 * Registers the module's service implementation and its two navigable pages, each with its view
 * model, in the Prism container when the module is loaded.
 */
using jalvoVan.MapsAndFacility.Services;
using jalvoVan.MapsAndFacility.ViewModels;
using jalvoVan.MapsAndFacility.Views;
using Prism.Ioc;
using Prism.Modularity;

namespace jalvoVan.MapsAndFacility
{
    public class MapsAndFacilityModule : IModule
    {
        /// <summary>
        /// Nothing runs after initialization.
        /// </summary>
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.Register<IMapsandFacilityServices, MapsandFacilityServiceList>();
            containerRegistry.RegisterForNavigation<MapsAndFacilityHomePage, MapsAndFacilityHomeViewModel>();
            // Registered under the key from NavigationData, so navigation must use that same key
            // to reach this page.
            containerRegistry.RegisterForNavigation<FilterPopupPage, FilterViewModel>(NavigationData.FilterPopupPage);
        }
    }
}
