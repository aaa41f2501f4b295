/*
 * Backs a paged list of the user's rejected appointments, fetched ten at a time with
 * PageIndexRejected as the offset. The constructor and the refresh command start
 * GetAppointmentsList without awaiting it. That method checks connectivity and calls
 * RejectedAppointmentsListData, which shows five shimmer rows, replaces them with the first page
 * and advances the counter. RejectedItemAppearingCommand appends later pages through
 * GetNextPageRejectedData, guarded by the shared IsInfiniteLoad flag. HandleParams fills in a
 * missing cancellation remark and sets the visibility flags on each row before it is shown.
 */
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Resources;
using jalvoVan.Core.ViewModels;
using jalvoVan.Services.Models;
using jalvoVan.Services.Services;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace jalvoVan.Services.ViewModels.AppointmentTabs
{
    public class RejectedAppointmentsViewModel : ViewModelBase
    {
        private readonly IServicesListService _servicesListService;
        /// <summary>
        /// Offset of the next request; it advances only when a call returns rows.
        /// </summary>
        private int PageIndexRejected;
        private ObservableCollection<Appointment> _RejectedAppointmentsList;
        private ObservableCollection<Appointment> _RejectedList;
        private bool _NoRejectedAppointments;

        public ObservableCollection<Appointment> RejectedAppointmentsList
        {
            get { return _RejectedAppointmentsList; }
            set { SetProperty(ref _RejectedAppointmentsList, value); }
        }

        public ObservableCollection<Appointment> RejectedList
        {
            get { return _RejectedList; }
            set { SetProperty(ref _RejectedList, value); }
        }

        public bool NoRejectedAppointments
        {
            get { return _NoRejectedAppointments; }
            set
            {
                _NoRejectedAppointments = value;
                RaisePropertyChanged(nameof(NoRejectedAppointments));
            }
        }

        private bool isRefreshingRejectedList;
        public bool IsRefreshingRejectedList
        {
            get
            {
                return isRefreshingRejectedList;
            }
            set
            {
                SetProperty(ref isRefreshingRejectedList, value);
            }
        }
        public ICommand RefreshCommandRejectedAppointmentsList { get; private set; }
        public ICommand RejectedItemAppearingCommand { get; private set; }
        public RejectedAppointmentsViewModel(INavigationService navigationService,
          IPageDialogService dialogService,
          IServicesListService servicesListService)
            : base(navigationService)
        {
            try
            {

                _servicesListService = servicesListService;
                PageIndexRejected = 0;

                RejectedItemAppearingCommand = new Command(async () =>
                {
                    // The lambda reads RejectedList only when it runs, so assigning the list below
                    // is soon enough; it won't page while a request is running or before the first
                    // page has rows.
                    if (IsInfiniteLoad || RejectedList.Count == 0)
                        return;
                    IsInfiniteLoad = true;
                    await GetNextPageRejectedData();
                });
                RejectedAppointmentsList = RejectedList = new ObservableCollection<Appointment>();
                RefreshCommandRejectedAppointmentsList = new Command(() => RefreshDataForRejected());
                // Unawaited start; the placeholder rows are added in the synchronous part before
                // the first await.
                Task.WhenAll(GetAppointmentsList(PageIndexRejected));

            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        public async Task GetAppointmentsList(int page)
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    await RejectedAppointmentsListData(page);
                }

                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                    return;
                }

            }
            catch (Exception ex)
            {
                // Only logs; errors from the fetch itself are already caught and logged inside
                // RejectedAppointmentsListData.
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            finally
            {
                // Ends the refresh indicator on every path, including the offline return.
                IsRefreshingRejectedList = false;
            }

        }
        async Task RejectedAppointmentsListData(int page)
        {
            try
            {
                LoadPlaceHolderData();
                // _RejectedList is a different instance from the placeholder list at this point,
                // so the shimmer rows stay until RejectedAppointmentsList.Clear runs after the
                // response.
                _RejectedList.Clear();
                AppointmentsList appointmentsList = await _servicesListService.GetAppointmentsAsync("wwid=" + AppData.UserID + "&appointType=rejected&limit=10&offset=" + page.ToString(), "");
                RejectedAppointmentsList.Clear();
                // A null or empty result turns on the empty-state flag and keeps the page counter,
                // so the next request reuses the same offset.
                if (appointmentsList.RejectedAppList == null || appointmentsList.RejectedAppList.Count == 0)
                {
                    NoRejectedAppointments = true;
                    return;
                }
                ObservableCollection<Appointment> data = new ObservableCollection<Appointment>();
                NoRejectedAppointments = false;
                PageIndexRejected++;
                foreach (Appointment appointment in appointmentsList.RejectedAppList)
                {
                    HandleParams(appointment);
                    data.Add(appointment);
                }
                // Both properties get the same new instance here, while the paging path assigns
                // two separate copies.
                RejectedAppointmentsList = RejectedList = new ObservableCollection<Appointment>(data);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            
        }

        private void HandleParams(Appointment appointment)
        {
            // Only an empty string or a single space is replaced with the N/A text; null and other
            // whitespace stay as they are.
            if (appointment.CancellationRemark == string.Empty || appointment.CancellationRemark == " ")
            {
                appointment.CancellationRemark = AppResources.NA_Text;
            }
            // Time-slot, ticket and open-event types, and daily-schedule services, hide price and
            // category and blank the duration; all others show both.
            if (appointment.EventTypeId == AppData.TimeSlots || appointment.EventTypeId == AppData.Ticket || appointment.EventTypeId == AppData.OpenEvent || appointment.ServiceTypeId == AppData.DailySchedule)
            {
                appointment.IsPriceVisible = false;
                appointment.CategoryVisibility = false;
                appointment.AppointmentDuration = "";
            }
            else
            {
                appointment.IsPriceVisible = true;
                appointment.CategoryVisibility = true;
            }
        }

        public async Task GetNextPageRejectedData()
        {
            try
            {

                // The snapshot of the shown rows is taken before the request, and new rows are
                // appended to it; for example, 10 plus 4 gives 14, and the counter moves from 1 to
                // 2.
                ObservableCollection<Appointment> localAppointments = new ObservableCollection<Appointment>(RejectedList);
                AppointmentsList appointmentsList = await _servicesListService.GetAppointmentsAsync("wwid=" + AppData.UserID + "&appointType=rejected&limit=10&offset=" + PageIndexRejected.ToString(), "");
                if (appointmentsList.RejectedAppList.Count > 0)
                {
                    PageIndexRejected++;
                    foreach (Appointment appointment in appointmentsList.RejectedAppList)
                    {
                        HandleParams(appointment);
                        localAppointments.Add(appointment);
                    }
                    RejectedAppointmentsList = new ObservableCollection<Appointment>(localAppointments);
                    RejectedList = new ObservableCollection<Appointment>(localAppointments);
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            finally
            {
                // Releases the paging guard whether or not the request succeeded.
                IsInfiniteLoad = false;
            }
        }

        public void RefreshDataForRejected()
        {
            try
            {
                NoRejectedAppointments = false;
                // Goes back to offset 0 with empty lists, then starts an unawaited reload.
                PageIndexRejected = 0;
                RejectedAppointmentsList = new ObservableCollection<Appointment>();
                RejectedList = new ObservableCollection<Appointment>();
                Task.WhenAll(GetAppointmentsList(PageIndexRejected));
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        void LoadPlaceHolderData()
        {
            string XForString = "xxxxxxxxxxxx";
            // Five shimmer rows go only into RejectedAppointmentsList; RejectedList is left alone,
            // so the paging guard is unaffected.
            RejectedAppointmentsList = new ObservableCollection<Appointment>();
            for (int count = 0; count < 5; count++)
            {
                Appointment appointment = new Appointment
                {
                    ActualPrice = "",
                    AppointmentDate = XForString,
                    AppointmentDay = "",
                    AppointmentStatus = "rejected",
                    AppointmentTodayText = "",
                    CancellationRemark = "",
                    CategoryName = "",
                    ContactNum = "",
                    ShowShimmer = true,
                    OfferingPrice = "120",
                    OfferName = XForString
                };
                RejectedAppointmentsList.Add(appointment);
            }
        }
    }
}
