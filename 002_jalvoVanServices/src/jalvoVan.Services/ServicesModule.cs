/*
 * Prism module for the services feature. Prism calls RegisterTypes before OnInitialized, and here
 * that is where all the work happens. Views are registered for navigation under their type names,
 * which the short strings in NavigationData rely on. Views shown inside other pages rather than
 * navigated to directly get their view models through ViewModelLocationProvider.
 */
using jalvoVan.Services.Services;
using jalvoVan.Core.Interfaces;
using jalvoVan.Services.ViewModels;
using jalvoVan.Services.ViewModels.AppointmentTabs;
using jalvoVan.Services.Views;
using jalvoVan.Services.Views.AppointmentTabs;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Mvvm;

namespace jalvoVan.Services
{
    public class ServicesModule : IModule
    {
        /// <summary>
        /// Empty, so nothing runs after the types are registered.
        /// </summary>
        public void OnInitialized(IContainerProvider containerProvider)
        {

        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Register without a lifetime is Prism's transient registration, so each resolve
            // builds a new ServicesListService.
            containerRegistry.Register<IServicesListService, ServicesListService>();
            containerRegistry.RegisterForNavigation<ServicesHomePage, ServicesHomeViewModel>();
            containerRegistry.RegisterForNavigation<CategorieDetailPage, CategorieDetailViewModel>();
            containerRegistry.RegisterForNavigation<SpecialOfferDetailPage, SpecialOfferDetailViewModel>();
            containerRegistry.RegisterForNavigation<SpecialOfferViewAllPage, SpecialOfferViewAllViewModel>();
            containerRegistry.RegisterForNavigation<DateAndTimeSlotPage, DateAndTimeSlotViewModel>();
            containerRegistry.RegisterForNavigation<BookAppointmentPage, BookAppointmentViewModel>();
            containerRegistry.RegisterForNavigation<DailyBookingPage, DailyBookingViewModel>();
            // Registered with no view model type, so Prism's naming convention has to find the
            // view model if the page autowires one.
            containerRegistry.RegisterForNavigation<MyAppointmentsListPage>();
            containerRegistry.RegisterForNavigation<PostFeedbackPage, PostFeedbackViewModel>();
            containerRegistry.RegisterForNavigation<FeedBackPage, ServiceFeedbackViewModel>();
            containerRegistry.RegisterForNavigation<AboutUsPage>();
            containerRegistry.RegisterForNavigation<EventsServicePage, EventsServiceViewModel>();
            containerRegistry.RegisterForNavigation<MyLoggedIssuesTabbedPage>();
            containerRegistry.RegisterForNavigation<MyLoggedIssuesOpenPage, MyLoggedIssuesOpenPageViewModel>();
            containerRegistry.RegisterForNavigation<ReportIssuesRegisterPage, ReportIssuesPageViewModel>();
            // IssuesClosedPageViewModel serves two views: this page and MyLoggedIssuesClosedPage.
            containerRegistry.RegisterForNavigation<MyLoggedIssuesActioned, IssuesClosedPageViewModel>();
            // These views are child tabs or embedded views. They are never registered for
            // navigation, so the view-model mapping is set directly for Prism's autowiring.
            ViewModelLocationProvider.Register<UpcomingAppointments, UpcomingAppointmentsViewModel>();
            ViewModelLocationProvider.Register<PreviousAppointments, PreviousAppointmentsViewModel>();
            ViewModelLocationProvider.Register<RejectedAppointments, RejectedAppointmentsViewModel>();
            ViewModelLocationProvider.Register<InCompleteAppointments, InCompleteAppointmentsViewmodel>();
            ViewModelLocationProvider.Register<ServiceRequestOptionsPage, ServiceRequestOptionsViewmodel>();
            ViewModelLocationProvider.Register<MyLoggedIssuesClosedPage, IssuesClosedPageViewModel>();
        }
    }
}
