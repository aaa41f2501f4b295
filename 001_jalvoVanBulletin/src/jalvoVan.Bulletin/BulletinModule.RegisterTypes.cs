/*
 * Registers the bulletin, locker and room-control pages with their view models for Prism
 * navigation, and maps three service interfaces to their implementations in the container. Pages
 * registered with a NavigationData key are navigated to by that key; the others use their type
 * name.
 */
using jalvoVan.Bulletin.Lockers.ViewModels;
using jalvoVan.Bulletin.Lockers.Views;
using jalvoVan.Bulletin.RoomControl.ViewModels;
using jalvoVan.Bulletin.RoomControl.Views;
using jalvoVan.Bulletin.Services;
using jalvoVan.Bulletin.ViewModels;
using jalvoVan.Bulletin.Views;
using Prism.Ioc;
using Prism.Mvvm;

namespace jalvoVan.Bulletin
{
    public partial class BulletinModule
    {
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<AllPostsPage, BulletinHomeTabbedPageViewModel>();
            // No view model type is given here, so Prism's view model locator resolves one for
            // this page.
            containerRegistry.RegisterForNavigation<MyPostsTabbedPage>();
            // These two pages are not navigation targets; only their view model mapping is
            // registered, and it applies whenever the pages are created.
            ViewModelLocationProvider.Register<BulletinMyActivePage, BulletinMyPostViewModel>();
            ViewModelLocationProvider.Register<BulletinArchivedPage, BulletinArchivedPostsViewModel>();
            containerRegistry.RegisterForNavigation<BulletinCreatePostPage, CreatePageViewModel>(NavigationData.BulletinCreatePostPage);
            containerRegistry.RegisterForNavigation<MyGroupsPage, MyGroupsViewModel>(NavigationData.MyGroupsPage);
            containerRegistry.RegisterForNavigation<LockerDashboardPage, LockerDashboardViewModel>();
            containerRegistry.RegisterForNavigation<FindLockersPage, FindLockersViewModel>(NavigationData.FindLockersPage);
            containerRegistry.RegisterForNavigation<EditLockerPage, EditLockerViewModel>(NavigationData.EditLockerPage);
            containerRegistry.RegisterForNavigation<AllMembersPage, AllMembersViewModel>(NavigationData.AllMembersPage);
            containerRegistry.RegisterForNavigation<RoomControlTabbedPage, RoomControlViewModel>();
            // Register without a singleton call is transient, so each resolve creates a new
            // service instance.
            containerRegistry.Register<IBulletinListServices, BulletinServiceList>();
            containerRegistry.Register<ILockerServices, LockerServices>();
            containerRegistry.Register<IRoomControlServices, RoomControlServices>();
        }
    }
}
