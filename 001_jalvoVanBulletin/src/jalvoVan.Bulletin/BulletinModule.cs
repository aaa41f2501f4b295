/*
 * Prism module that keeps the container provider passed to OnInitialized in a static property, so
 * other code can resolve services afterwards.
 */
using System.Diagnostics.CodeAnalysis;
using Prism.Ioc;
using Prism.Modularity;

namespace jalvoVan.Bulletin
{
    [ExcludeFromCodeCoverage]
    public partial class BulletinModule : IModule
    {
        /// <summary>
        /// Null until Prism calls OnInitialized.
        /// </summary>
        public static IContainerProvider Container { get; private set; }

        public void OnInitialized(IContainerProvider containerProvider)
        {
            Container = containerProvider;
        }

        public BulletinModule()
        {

        }
    }
}
