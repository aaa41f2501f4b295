/*
 * Registers the food and entertainment feature with Prism's container: one service mapping plus
 * the pages reachable by navigation, most paired with their view models. Prism calls RegisterTypes
 * before OnInitialized, so every registration exists once the module initializes.
 */
using jalvoVan.FoodAndEntertainment.Services;
using jalvoVan.FoodAndEntertainment.ViewModels;
using jalvoVan.FoodAndEntertainment.ViewModels.VoucherTabs;
using jalvoVan.FoodAndEntertainment.Views;
using jalvoVan.FoodAndEntertainment.Views.VoucherTabs;
using Prism.Ioc;
using Prism.Modularity;

namespace jalvoVan.FoodAndEntertainment
{
    public partial class FoodAndEntertainmentModule : IModule
    {
        /// <summary>
        /// No startup work is done after registration.
        /// </summary>
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Register is transient, so each resolve builds a new FoodAndDiningServices.
            containerRegistry.Register<IFoodAndDiningServices, FoodAndDiningServices>();
            // Each page is registered under its class name, which is the key the navigation
            // strings use.
            containerRegistry.RegisterForNavigation<FoodAndEntertainmentHomePage, FoodAndEntertainmentHomeViewModel>();
            containerRegistry.RegisterForNavigation<FoodPreferencesPage, MealPreferencesViewModel>();
            containerRegistry.RegisterForNavigation<FoodAndDiningDetailPage, FoodAndDiningDetailPageViewModel>();
            containerRegistry.RegisterForNavigation<FoodAndDiningFeedbackPage, FoodAndDiningFeedbackViewModel>();
            containerRegistry.RegisterForNavigation<MyOrdersListPage, MyOrdersListViewModel>();
            containerRegistry.RegisterForNavigation<PostFeedbackFoodAndDiningPage, PostFeedbackFDViewModel>();
            containerRegistry.RegisterForNavigation<AutomaticOrder, AutomaticOrderViewModel>();
            // No view model type is paired here.
            containerRegistry.RegisterForNavigation<GuestMealVouchers>();
            // These tab pages open inside GuestMealVouchers, which is chosen through its
            // selectedTab query parameter.
            containerRegistry.RegisterForNavigation<MyTodayVouchersPage, TodayVouchersViewModel>();
            containerRegistry.RegisterForNavigation<MyUpcomingVouchersPage, UpcomingVouchersViewModel>();
            containerRegistry.RegisterForNavigation<GuestVoucherForm, GuestVoucherFormViewModel>();
        }
    }
}
