// Stand-in for Prism.Unity.Forms: Prism.Unity.PrismApplication and the IContainerExtension over Unity's UnityContainer.
using System;
using Prism.Common;
using Prism.Ioc;
using Prism.Navigation;
using Unity;
using Unity.Lifetime;
using Unity.Resolution;
using Xamarin.Forms;

namespace Prism.Unity
{
    public abstract class PrismApplication : PrismApplicationBase
    {
        protected PrismApplication(IPlatformInitializer platformInitializer = null) : base(platformInitializer) { }

        protected override IContainerExtension CreateContainerExtension() => new UnityContainerExtension(new UnityContainer());
    }

    public class UnityContainerExtension : IContainerExtension<IUnityContainer>
    {
        public UnityContainerExtension(IUnityContainer container) => Instance = container;

        public IUnityContainer Instance { get; }

        public void FinalizeExtension() { }

        public void RegisterInstance(Type type, object instance) => Instance.RegisterInstance(type, instance);

        public void RegisterSingleton(Type from, Type to) => Instance.RegisterType(from, to, new ContainerControlledLifetimeManager());

        public void Register(Type from, Type to) => Instance.RegisterType(from, to);

        public void Register(Type from, Type to, string name) => Instance.RegisterType(from, to, name);

        public bool IsRegistered(Type type) => Instance.IsRegistered(type);

        public bool IsRegistered(Type type, string name) => Instance.IsRegistered(type, name);

        public object Resolve(Type type) => Instance.Resolve(type);

        public object Resolve(Type type, string name) => Instance.Resolve(type, name);

        // A page's view model gets a navigation service of its own, bound to that page.
        public object ResolveViewModelForView(object view, Type viewModelType)
        {
            if (!(view is Page page)) return Instance.Resolve(viewModelType);
            var navigationService = (INavigationService)Resolve(typeof(INavigationService), PrismApplicationBase.NavigationServiceName);
            ((IPageAware)navigationService).Page = page;
            return Instance.Resolve(viewModelType, new DependencyOverride(typeof(INavigationService), navigationService));
        }
    }
}
