using Prism.Ioc;
using Prism.Modularity;

namespace jalvoVan.FoodAndEntertainment
{
    public partial class FoodAndEntertainmentModule : IModule
    {
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }
    }
}
