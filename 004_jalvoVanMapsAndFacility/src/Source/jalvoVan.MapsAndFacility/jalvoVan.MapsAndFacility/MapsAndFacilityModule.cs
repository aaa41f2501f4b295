using Prism.Ioc;
using Prism.Modularity;

namespace jalvoVan.MapsAndFacility
{
    public class MapsAndFacilityModule : IModule
    {
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }
    }
}
