using Prism.Ioc;
using Prism.Modularity;

namespace jalvoVan.Core
{
    public class CoreModule : IModule
    {
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }
    }
}
