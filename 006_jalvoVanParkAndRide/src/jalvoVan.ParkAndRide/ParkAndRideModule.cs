/*
 * Prism module that fills the container for the Park and Ride screens. It registers two services
 * as singletons and each carpool, commute, desk control and my car page under its navigation name,
 * most of them paired with a view model. OnInitialized does nothing, so the module acts only
 * through RegisterTypes.
 */
using jalvoVan.ParkAndRide.Services;
using jalvoVan.ParkAndRide.ViewModels.Carpool;
using jalvoVan.ParkAndRide.ViewModels.Commute;
using jalvoVan.ParkAndRide.ViewModels.DeskControl;
using jalvoVan.ParkAndRide.ViewModels.MyCar;
using jalvoVan.ParkAndRide.Views.Carpool;
using jalvoVan.ParkAndRide.Views.Commute;
using jalvoVan.ParkAndRide.Views.DeskControl;
using jalvoVan.ParkAndRide.Views.MyCar;
using Prism.Ioc;
using Prism.Modularity;

namespace jalvoVan.ParkAndRide
{
    /// <summary>
    /// Park &amp; Ride: carpool, commute, desk control and my car. Registers its pages (tab pages too, so that
    /// their view models are found) and its services.
    /// </summary>
    public class ParkAndRideModule : IModule
    {
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // As singletons, every view model that asks for either interface gets the same
            // instance for the life of the container.
            containerRegistry.RegisterSingleton<IParkAndRideServices, ParkAndRideServices>();
            containerRegistry.RegisterSingleton<IEwcServices, EwcServices>();

            // RegisterForNavigation keys each page by its type name, which is what the NavData
            // strings use. For example, "CreateDriver" resolves the CreateDriver page with
            // CreateDriverVM as its binding context.
            containerRegistry.RegisterForNavigation<CarPoolMainTabbedPage, CarpoolTabViewModel>();
            // Renaming any tab page type would break the selectedTab values in NavData, which
            // spell out these type names.
            containerRegistry.RegisterForNavigation<CarpoolMainPage, CarpoolMainViewModel>();
            containerRegistry.RegisterForNavigation<CarPoolOpenPage, CarPoolOpenViewModel>();
            containerRegistry.RegisterForNavigation<CarPoolAcceptedPage, CarpoolAcceptedViewModel>();
            containerRegistry.RegisterForNavigation<CarPoolCompletedPage, CarpoolCompletedViewModel>();
            containerRegistry.RegisterForNavigation<LookForCarpool, LookForCarpoolViewmodel>();
            containerRegistry.RegisterForNavigation<ChangeLocationPage, ChangeLocationViewModel>();
            containerRegistry.RegisterForNavigation<CreateDriver, CreateDriverVM>();
            containerRegistry.RegisterForNavigation<CreatePassenger, CreatePassengerVM>();
            containerRegistry.RegisterForNavigation<ManageRidesTabbedPage>();
            containerRegistry.RegisterForNavigation<RideOffersPage, RideOffersViewModel>();
            containerRegistry.RegisterForNavigation<RideRequestsPage, RideRequestsViewModel>();

            containerRegistry.RegisterForNavigation<CommuteMainPage, CommuteMainViewModel>();
            containerRegistry.RegisterForNavigation<CommuteLocationPage, CommuteLocationViewModel>();
            containerRegistry.RegisterForNavigation<CommuteSettingsPage, CommuteSettingsViewModel>();
            containerRegistry.RegisterForNavigation<CreateCommutePage, CreateCommuteViewModel>();

            containerRegistry.RegisterForNavigation<MyDeskControl>();
            containerRegistry.RegisterForNavigation<EnvironmentPage, EnvironmentViewModel>();
            containerRegistry.RegisterForNavigation<LightingPage, LightingViewModel>();
            // This page is also reached by the bare name NavData.OthersDeskControl.
            containerRegistry.RegisterForNavigation<OthersDeskControl, OthersDeskControlViewModel>();

            containerRegistry.RegisterForNavigation<MyCarHomePage, MyCarHomePageViewModel>();
            containerRegistry.RegisterForNavigation<RegisterCarPage, RegisterCarPageViewModel>();
        }
    }
}
