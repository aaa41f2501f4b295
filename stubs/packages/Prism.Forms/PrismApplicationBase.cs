// Stand-in for Prism.Forms: Prism.PrismApplicationBase, IPlatformInitializer and the RegisterForNavigation extensions.
using System;
using System.Linq;
using Prism.Common;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace Prism
{
    public interface IPlatformInitializer
    {
        void RegisterTypes(IContainerRegistry containerRegistry);
    }

    public abstract class PrismApplicationBase : Application
    {
        public const string NavigationServiceName = "PageNavigationService";
        IContainerExtension _containerExtension;
        IModuleCatalog _moduleCatalog;

        protected PrismApplicationBase(IPlatformInitializer platformInitializer = null)
        {
            // As Prism does, a modal page closed by the device (not by the navigation service) is a system go-back.
            ModalPopped += (s, e) =>
            {
                if (!PageNavigationService.NavigationFromService)
                    PageUtilities.HandleSystemGoBack(e.Modal, MainPage.Navigation.ModalStack.LastOrDefault() ?? MainPage);
            };
            PlatformInitializer = platformInitializer;
            ViewModelLocationProvider.SetDefaultViewModelFactory((view, type) => _containerExtension.ResolveViewModelForView(view, type));
            Initialize();
            OnInitialized();
        }

        public new static PrismApplicationBase Current => (PrismApplicationBase)Application.Current;

        public IContainerProvider Container => _containerExtension;

        protected IPlatformInitializer PlatformInitializer { get; }

        protected INavigationService NavigationService { get; set; }

        protected virtual void Initialize()
        {
            _containerExtension = CreateContainerExtension();
            // The catalog here is always a plain ModuleCatalog, whereas Prism gets it from an
            // overridable factory method a subclass can change.
            _moduleCatalog = new ModuleCatalog();
            RegisterRequiredTypes(_containerExtension);
            PlatformInitializer?.RegisterTypes(_containerExtension);
            RegisterTypes(_containerExtension);
            _containerExtension.FinalizeExtension();
            ConfigureModuleCatalog(_moduleCatalog);
            NavigationService = (INavigationService)_containerExtension.Resolve(typeof(INavigationService), NavigationServiceName);
            if (_moduleCatalog.Modules.Any()) Container.Resolve<IModuleManager>().Run();
        }

        protected abstract IContainerExtension CreateContainerExtension();

        /// <summary>
        /// Registers fewer services than Prism does, whose own list also has others such as the
        /// event aggregator, so any of those the app resolves must be registered in RegisterTypes.
        /// </summary>
        protected virtual void RegisterRequiredTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterInstance<IContainerExtension>(_containerExtension);
            containerRegistry.RegisterInstance<IContainerProvider>(_containerExtension);
            containerRegistry.RegisterInstance<IContainerRegistry>(_containerExtension);
            containerRegistry.RegisterInstance<IModuleCatalog>(_moduleCatalog);
            containerRegistry.RegisterSingleton<IModuleManager, ModuleManager>();
            containerRegistry.RegisterSingleton<IPageDialogService, PageDialogService>();
            containerRegistry.Register<INavigationService, PageNavigationService>(NavigationServiceName);
        }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected virtual void ConfigureModuleCatalog(IModuleCatalog moduleCatalog) { }

        protected abstract void OnInitialized();
    }
}

namespace Prism.Ioc
{
    public static class IContainerRegistryExtensions
    {
        public static void RegisterForNavigation<TView>(this IContainerRegistry containerRegistry, string name = null) where TView : Page
        {
            name = string.IsNullOrWhiteSpace(name) ? typeof(TView).Name : name;
            containerRegistry.Register(typeof(object), typeof(TView), name);
            PageNavigationRegistry.Register(name, typeof(TView));
        }

        public static void RegisterForNavigation<TView, TViewModel>(this IContainerRegistry containerRegistry, string name = null) where TView : Page where TViewModel : class
        {
            ViewModelLocationProvider.Register(typeof(TView).ToString(), typeof(TViewModel));
            containerRegistry.RegisterForNavigation<TView>(name);
        }
    }
}
