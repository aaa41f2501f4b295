/*
 * A Prism module that registers the core request and service abstractions, together with the group
 * and dashboard pages and the image popup, for navigation. All of its work happens in
 * RegisterTypes; OnInitialized does nothing after registration.
 */
using jalvoVan.Core.Base.Services;
using jalvoVan.Core.Popups;
using jalvoVan.Core.Services;
using jalvoVan.Core.ViewModels;
using jalvoVan.Core.Views;
using Prism.Ioc;
using Prism.Modularity;

namespace jalvoVan.Core
{
    public class CoreModule : IModule
    {
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Register is a transient registration, so each resolve creates a new RequestProvider
            // or CoreServices.
            containerRegistry.Register<IRequestProvider, RequestProvider>();
            containerRegistry.Register<ICoreServices, CoreServices>();
            // No view model is given here, so Prism falls back to its naming convention to find
            // one for GroupHomePage.
            containerRegistry.RegisterForNavigation<GroupHomePage>();
            containerRegistry.RegisterForNavigation<DashboardPage, DashboardViewModel>();
            containerRegistry.RegisterForNavigation<JoinedGroups, JoinedGroupsViewModel>();
            containerRegistry.RegisterForNavigation<GroupChatPage, GroupChatViewModel>();
            containerRegistry.RegisterForNavigation<CreateGroupPage, CreateGroupViewModel>();
            containerRegistry.RegisterForNavigation<EditGroupPage, EditGroupViewModel>();
            containerRegistry.RegisterForNavigation<AddMembersPage, AddMembersViewModel>();
            containerRegistry.RegisterForNavigation<ViewGroupMembersPage, ViewGroupMembersViewModel>();
            containerRegistry.RegisterForNavigation<ImagePopup, ImagePopupViewModel>();
        }
    }
}
