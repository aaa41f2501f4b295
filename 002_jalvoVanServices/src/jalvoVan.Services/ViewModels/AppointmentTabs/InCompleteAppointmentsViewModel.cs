/*
 * Loads the signed-in user's incomplete appointments ten at a time from the services list API and
 * exposes them as bindable collections. The constructor starts the first load without waiting for
 * it. A load shows shimmer placeholder rows, fetches a page, applies display rules to each
 * appointment and swaps in fresh collections. An item-appearing command fetches further pages and
 * appends them, guarded by the IsInfiniteLoad flag. The refresh command resets the page counter to
 * zero and reloads. PageIndexInComplete is shared by the first load and by paging, and it only
 * advances when a page brings back appointments.
 */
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
    public class InCompleteAppointmentsViewmodel : ViewModelBase
    {
        #region "Local Variables"
        private readonly IServicesListService _servicesListService;
        /// <summary>
        /// Page counter sent as the offset query value; it goes up by one per non-empty page, so
        /// after a first load that returns appointments it is 1 and the next scroll asks for
        /// offset=1.
        /// </summary>
        private int PageIndexInComplete;
        /// <summary>
        /// Receives the placeholder rows during a load as well as the fetched appointments.
        /// </summary>
        private ObservableCollection<Appointment> _InCompleteAppointmentsList;
        /// <summary>
        /// Holds only fetched appointments and is the base the next page is appended to; while it
        /// is empty the item-appearing command does nothing.
        /// </summary>
        private ObservableCollection<Appointment> _InCompleteList;
        private bool _NoInCompleteAppointments;
        private bool isRefreshingInCompleteList;
        #endregion

        #region "Public Properties"
        public ObservableCollection<Appointment> InCompleteAppointmentsList
        {
            get { return _InCompleteAppointmentsList; }
            set
            {
                // Only a different collection instance is stored, and only then is IsBusy cleared;
                // the same holds for InCompleteList below.
                if (_InCompleteAppointmentsList != value)
                {
                    SetProperty(ref _InCompleteAppointmentsList, value);
                    IsBusy = false;
                }
            }
        }

        public ObservableCollection<Appointment> InCompleteList
        {
            get { return _InCompleteList; }
            set
            {
                if (_InCompleteList != value)
                {
                    SetProperty(ref _InCompleteList, value);
                    IsBusy = false;
                }
            }
        }

        public bool NoInCompleteAppointments
        {
            get { return _NoInCompleteAppointments; }
            set
            {
                // Raises the change on every assignment, even when the value is unchanged.
                _NoInCompleteAppointments = value;
                RaisePropertyChanged("NoInCompleteAppointments");
            }
        }

        public bool IsRefreshingInCompleteList
        {
            get { return isRefreshingInCompleteList; }
            set { SetProperty(ref isRefreshingInCompleteList, value); }
        }
        #endregion

        #region "Commands"
        public ICommand RefreshCommandInCompleteAppointmentsList { get; private set; }
        public ICommand InCompleteItemAppearingCommand { get; private set; }
        #endregion

        #region "Constructor"

        public InCompleteAppointmentsViewmodel(INavigationService navigationService, IPageDialogService dialogService, IServicesListService servicesListService) : base(navigationService)
        {
            try
            {
                _servicesListService = servicesListService;

                PageIndexInComplete = 0;

                InCompleteItemAppearingCommand = new Xamarin.Forms.Command(async () =>
                {
                    // Returns while a page is already loading, so repeated appearing events don't
                    // start overlapping requests, and also while no real appointments are present,
                    // which covers the placeholder phase of a load; GetNextPageInCompleteData
                    // clears the flag again in its finally block.
                    if (IsInfiniteLoad || InCompleteList.Count == 0)
                        return;
                    IsInfiniteLoad = true;
                    await GetNextPageInCompleteData().ConfigureAwait(true);

                });

                // Both properties start out as the same empty instance; LoadPlaceHolderData later
                // gives the first property a collection of its own.
                InCompleteAppointmentsList = InCompleteList = new ObservableCollection<Appointment>();
              

                RefreshCommandInCompleteAppointmentsList = new Command(
                    () => RefreshDataForInComplete());

                // Task.WhenAll over a single task just returns that task, and it is not awaited,
                // so the constructor returns while the first page is still loading; errors are
                // logged inside GetAppointmentsList.
                Task.WhenAll(GetAppointmentsList(PageIndexInComplete));
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        #endregion

        #region "Methods"

        public async Task GetAppointmentsList(int page)
        {
            try
            {
                // Offline, no request is made and the connectivity alert is shown instead, leaving
                // the lists as they are.
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    await InCompleteAppointmentsListData(page).ConfigureAwait(true);
                }
                else
                    Core.CoreAppData.GetInstance.NoConnectivityAlert();
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            finally
            {
                // Stops the pull-to-refresh indicator whatever the outcome, including the offline
                // path.
                IsRefreshingInCompleteList = false;
            }
        }

        private async Task InCompleteAppointmentsListData(int page)
        {
            try
            {
                // Placeholders go in first so shimmer rows show during the request, and the real
                // list is emptied so the item-appearing command stays idle until this load
                // finishes.
                LoadPlaceHolderData();
                _InCompleteList.Clear();
                // The offset is the page counter itself, not a record count: the second page is
                // requested with offset=1 alongside limit=10.
                var model = await _servicesListService.GetAppointmentsAsync($"wwid={AppData.UserID}&appointType=incomplete&limit=10&offset={page}", "").ConfigureAwait(true);
                

                // Removes the placeholder rows once the response is in.
                InCompleteAppointmentsList.Clear();

                // A missing or empty result leaves both lists empty, sets the empty-state flag and
                // keeps the page counter, so a later load asks for the same offset.
                if (model.InCompleteAppList == null || model.InCompleteAppList.Count == 0)
                {
                    NoInCompleteAppointments = true;
                    return;
                }

                var tempAppointments = new ObservableCollection<Appointment>();
                NoInCompleteAppointments = false;
                PageIndexInComplete = PageIndexInComplete + 1;

                foreach (var appointment in model.InCompleteAppList)
                {
                    HandleParams(appointment);
                    tempAppointments.Add(appointment);
                }

                // Two separate collections are built from the same appointments, so InCompleteList
                // keeps only real items while the other list can be swapped for placeholders on
                // the next load.
                InCompleteAppointmentsList = new ObservableCollection<Appointment>(tempAppointments);
                InCompleteList = new ObservableCollection<Appointment>(tempAppointments);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        private void HandleParams(Appointment appointment)
        {
            // Only empty or single-space remarks become the NA text; a null remark or other
            // whitespace is left as is.
            if (appointment.CancellationRemark == string.Empty || appointment.CancellationRemark == " ")
                appointment.CancellationRemark = AppResources.NA_Text;

            // Time-slot, ticket and open-event types, and the daily-schedule service type, hide
            // price and category and blank the duration; all others show price and category and
            // keep their duration.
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

        /// <summary>
        /// Gets the next page data.
        /// </summary>
        public async Task GetNextPageInCompleteData()
        {
            try
            {
                // The current real appointments are copied so new ones are appended to a fresh
                // collection; both properties are then replaced, raising one change each instead
                // of one per added item.
                ObservableCollection<Appointment> localAppointments = new ObservableCollection<Appointment>(InCompleteList);
                var model = await _servicesListService.GetAppointmentsAsync($"wwid={AppData.UserID}&appointType=incomplete&limit=10&offset={PageIndexInComplete}", "").ConfigureAwait(true);
                // An empty page changes nothing and keeps the counter, so the next appearing event
                // retries the same offset.
                if (model.InCompleteAppList.Count > 0)
                {
                    PageIndexInComplete = PageIndexInComplete + 1;
                    foreach (var appointment in model.InCompleteAppList)
                    {
                        HandleParams(appointment);
                        localAppointments.Add(appointment);
                    }

                    InCompleteAppointmentsList = new ObservableCollection<Appointment>(localAppointments);
                    InCompleteList = new ObservableCollection<Appointment>(localAppointments);
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            finally
            {
                // Released in every case so the item-appearing command can fetch again.
                IsInfiniteLoad = false;
            }
        }

        /// <summary>
        /// Refreshes the appointment list page.
        /// </summary>
        public void RefreshDataForInComplete()
        {
            try
            {
                // Starts over at offset 0 with new empty lists; the reload runs without being
                // awaited, and the refresh indicator is cleared in GetAppointmentsList.
                PageIndexInComplete = 0;
                InCompleteAppointmentsList = new ObservableCollection<Appointment>();
                InCompleteList = new ObservableCollection<Appointment>();
                Task.WhenAll(GetAppointmentsList(PageIndexInComplete));
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }



        void LoadPlaceHolderData()
        {
            string data = "xxxxxxxxxxxx";
            InCompleteAppointmentsList = new ObservableCollection<Appointment>();
            // Five shimmer rows with filler text; they go only into the first list, never into
            // InCompleteList.
            for (int i = 0; i < 5; i++)
            {
                Appointment emptyAppt = new Appointment
                {
                    ActualPrice = "",
                    AppointmentDate = data,
                    AppointmentDay = "",
                    AppointmentStatus = "Incomplete",
                    AppointmentTodayText = "",
                    CancellationRemark = "",
                    CategoryName = "",
                    ContactNum = "",
                    ShowShimmer = true,
                    OfferingPrice = "120",
                    OfferName = data
                    
                };
                InCompleteAppointmentsList.Add(emptyAppt);
            }
        }
        #endregion
    }
}
