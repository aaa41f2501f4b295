/*
 * Loads the event list for the events screen. When the user picks an event, it copies the event's
 * details into static state and then opens the date-and-time slot page. Loading runs on navigation
 * and on pull-to-refresh, and both paths go through LoadEvents, which orders events by
 * DisplayOrder. BookSlotsAction uses CanNavigate as a gate, so taps made while a navigation is
 * running are ignored. It writes the selection into static members of AboutUsPartial and AppData
 * before navigating.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.ViewModels;
using jalvoVan.Services.Models;
using jalvoVan.Services.Services;
using jalvoVan.Services.Views.Partials;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Essentials;

namespace jalvoVan.Services.ViewModels
{
    /// <summary>
    /// All events (EventsServicePage): list, refresh, and the slots of an event to book.
    /// </summary>
    public class EventsServiceViewModel : ViewModelBase
    {
        private readonly IServicesListService _servicesListService;
        private ObservableCollection<EventDatum> _eventsCollection = new ObservableCollection<EventDatum>();
        private bool _isRefreshing;
        private bool _canNavigate = true;

        public ObservableCollection<EventDatum> EventsCollection
        {
            get => _eventsCollection;
            set => SetProperty(ref _eventsCollection, value);
        }

        public bool IsRefreshing
        {
            get => _isRefreshing;
            set => SetProperty(ref _isRefreshing, value);
        }

        public bool CanNavigate
        {
            get => _canNavigate;
            set => SetProperty(ref _canNavigate, value);
        }

        public DelegateCommand RefreshCommand { get; }

        public DelegateCommand<EventDatum> BookSlotsCommand { get; }

        public EventsServiceViewModel(INavigationService navigationService, IPageDialogService dialogService, IServicesListService servicesListService) : base(navigationService)
        {
            _servicesListService = servicesListService;
            // Both handlers catch their own exceptions, because an async lambda behind a command
            // would otherwise let them escape.
            RefreshCommand = new DelegateCommand(async () => await LoadEvents());
            BookSlotsCommand = new DelegateCommand<EventDatum>(async x => await BookSlotsAction(x));
        }

        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            // Discarding the task lets navigation continue while events load; LoadEvents catches
            // its own errors.
            _ = LoadEvents();
        }

        public async Task LoadEvents()
        {
            // When offline, it shows the alert and stops the spinner, leaving the previous list in
            // place.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                CoreAppData.GetInstance.NoConnectivityAlert();
                IsRefreshing = false;
                return;
            }
            try
            {
                IsRefreshing = true;
                var events = await _servicesListService.GetEventsList();
                // A null reply, response or data list all become an empty collection rather than
                // an error.
                var data = events?.response?.Data;
                // Replacing the whole collection raises one change notification. For example,
                // display orders 3, 1, 2 show as 1, 2, 3, and OrderBy keeps ties in the server's
                // order.
                EventsCollection = new ObservableCollection<EventDatum>(data == null ? Enumerable.Empty<EventDatum>() : data.OrderBy(x => x.DisplayOrder));
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            finally
            {
                // Runs after both success and failure, so the spinner stops either way.
                IsRefreshing = false;
            }
        }

        /// <summary>
        /// Opens the date and time slots of an event, to book its sessions.
        /// </summary>
        public async Task BookSlotsAction(EventDatum data)
        {
            // Ignores a null item, a tap while an earlier navigation is still running, and guest
            // users.
            if (data == null || !CanNavigate || CoreAppData.IsGuest)
                return;
            try
            {
                CanNavigate = false;
                AboutUsPartial.EventSelected = data;
                AboutUsPartial.IsEvent = true;
                AboutUsPartial.EventType = data.EventTypeId;
                AppData.TappedEvent = (EventDatum)data.ObjectClone();
                AppData.VendorServiceId = data.VendorServiceId;
                AppData.ServiceName = data.ServiceName;
                AppData.EventTypeId = data.EventTypeId;
                AppData.IsEventStartedd = data.IsEventStarted;
                AppData.OfferID = data.OfferId;
                AppData.ServiceSubCategoryId = data.CategoryId.ToString();
                // OfferName receives ServiceName, the same value as AppData.ServiceName.
                AppData.OfferName = data.ServiceName;
                // The parameter marks this booking as not a daily schedule.
                await NavigationService.NavigateAsync(NavigationData.DateAndTimeSlotPage, new NavigationParameters { { "IsDailySchedule", false } });
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            finally
            {
                // Re-enables taps even if navigation throws.
                CanNavigate = true;
            }
        }
    }
}
