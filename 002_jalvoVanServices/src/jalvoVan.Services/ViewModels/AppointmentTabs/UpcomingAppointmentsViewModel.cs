/*
 * Backs a list of a user's upcoming appointments, loaded from IServicesListService in pages of 20,
 * with pull-to-refresh, infinite scrolling, and call, cancel, approve-reschedule and reject
 * actions. Each load first shows eight shimmer placeholder rows. It then replaces
 * UpcomingAppointmentsList and UpcomingList with new collections holding the fetched items, and
 * advances PageIndexUpcoming, which later pages send as the offset. The CanNavigate flag gates the
 * cancel, approve and reject commands through ObservesCanExecute, so one action runs at a time.
 * After a successful cancel, approve or reject, and on a "RefreshUpcomingAppointments" message,
 * the page counter goes back to 0 and the first page is reloaded.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using jalvoVan.Core.ViewModels;
using jalvoVan.Services.Services;
using System.Threading.Tasks;
using jalvoVan.Services.Models;
using jalvoVan.Core.CustomException;
using jalvoVan.Core;
using Rg.Plugins.Popup.Services;
using jalvoVan.Services.Views;
using jalvoVan.Core.Resources;

namespace jalvoVan.Services.ViewModels.AppointmentTabs
{
    public class UpcomingAppointmentsViewModel : ViewModelBase
    {
        private readonly IServicesListService _servicesListService;
        /// <summary>
        /// Set by the cancel command so the popup's proceed callback, which only receives a bool,
        /// knows which appointment to cancel.
        /// </summary>
        Appointment SelectedAppointment;
        /// <summary>
        /// Page counter sent as the offset query value; incremented after each non-empty page and
        /// reset to 0 before every full reload.
        /// </summary>
        private int PageIndexUpcoming;
        private bool _canNavigate;
        /// <summary>
        /// Both this collection and upcomingList are always replaced with copies of the same
        /// fetched items; only this one receives the shimmer placeholders.
        /// </summary>
        ObservableCollection<Appointment> upcomingAppointmentsList;
        public ObservableCollection<Appointment> UpcomingAppointmentsList
        {
            get { return upcomingAppointmentsList; }
            set
            {
                if (upcomingAppointmentsList != value)
                {
                    // Assigning a new collection raises property change so bound views rebind, and
                    // clears IsBusy once data is in place.
                    SetProperty(ref upcomingAppointmentsList, value);
                    IsBusy = false;
                }
            }
        }

        
        public ICommand ResApproveAppointmentCommand { private set; get; }
        public ICommand ResRejectAppointmentCommand { private set; get; }
        public ICommand CancelUpcomingAppointmentCommand { private set; get; }
        public ICommand RefreshCommandUpcomingAppointmentsList { private set; get; }
        public ICommand UpcomingItemAppearingCommand { private set; get; }
        public ICommand CallAppointmentCommand { private set; get; }

        /// <summary>
        /// Used to decide whether infinite scrolling may run and as the base that the next page is
        /// appended to.
        /// </summary>
        ObservableCollection<Appointment> upcomingList;
        public ObservableCollection<Appointment> UpcomingList
        {
            get { return upcomingList; }
            set
            {
                if (upcomingList != value)
                {
                    SetProperty(ref upcomingList, value);
                    IsBusy = false;
                }
            }
        }

        bool noAppointmentsTextUpcoming; 
        public bool NoAppointmentsTextUpcoming
        {
            get { return noAppointmentsTextUpcoming; }
            set { SetProperty(ref noAppointmentsTextUpcoming, value); }
        }

        bool isRefreshingUpcomingList;
        public bool IsRefreshingUpcomingList
        {
            get { return isRefreshingUpcomingList; }
            set { SetProperty(ref isRefreshingUpcomingList, value); }
        }

        public bool CanNavigate
        {
            get { return _canNavigate; }

            // Raises PropertyChanged even when the value is unchanged, which makes the commands
            // built with ObservesCanExecute re-check whether they can run.
            set
            {
                _canNavigate = value;
                RaisePropertyChanged(nameof(CanNavigate));
            }
        }

        public UpcomingAppointmentsViewModel(INavigationService navigationService, IPageDialogService dialogService,
            IServicesListService servicesListService) : base(navigationService)
        {
            try
            {
                _servicesListService = servicesListService;
                PageIndexUpcoming = 0;
                NoAppointmentsTextUpcoming = false;

                CancelUpcomingAppointmentCommand = new DelegateCommand<object>(async (x) =>
                {
                    await UpcomingAppointmentCancelOrRejectAction(x);
                }).ObservesCanExecute(() => CanNavigate);

                ResApproveAppointmentCommand = new DelegateCommand<Appointment>(async (x) =>
                {
                    await ResApproveAppointmentAction(x);
                }).ObservesCanExecute(() => CanNavigate);

                ResRejectAppointmentCommand = new DelegateCommand<Appointment>(async (x) =>
                {
                    await ResRejectAppointmentAction(x);
                }).ObservesCanExecute(() => CanNavigate);

                // Unlike the other actions, calling is not gated by CanNavigate.
                CallAppointmentCommand = new Command<Appointment>(CallAppointmentAction);

                // Both lists start empty and non-null so the load below and the appearing command
                // can use Clear and Count on them.
                UpcomingAppointmentsList = UpcomingList = new ObservableCollection<Appointment>();
                RefreshCommandUpcomingAppointmentsList = new Command(() =>
                {
                    RefreshDataForUpcoming();
                });
                // Starts the first page load without awaiting it, so construction does not block;
                // errors are handled inside GetAppointmentsList.
                _ = Task.WhenAll(GetAppointmentsList(PageIndexUpcoming));

                UpcomingItemAppearingCommand = new Command(async () =>
                {
                    // Skips paging while the list is empty, which includes the span of a full
                    // reload, because UpcomingAppointmentsListData clears upcomingList before
                    // fetching.
                    if (UpcomingList.Count == 0)
                        return;
                    IsInfiniteLoad = true;
                    await GetNextPageUpcomingData();
                });

                // Another part of the app can send this message to force a reload from the first
                // page; unlike GetAppointmentsList, this path skips the connectivity check.
                MessagingCenter.Subscribe<object, bool>(this, "RefreshUpcomingAppointments", (arg1, arg2) =>
                {
                    PageIndexUpcoming = 0;

                    _ = Task.WhenAll(UpcomingAppointmentsListData(0));
                });

            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        /// <summary>
        /// Wraps the page load in a connectivity check; without internet it shows the
        /// no-connectivity alert and leaves the lists as they are.
        /// </summary>
        public async Task GetAppointmentsList(int page)
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    await UpcomingAppointmentsListData(page);
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        /// <summary>
        /// Replaces the visible list with one page of results. Placeholders are shown while the
        /// request runs, and then the real items replace them. If the result is empty, both lists
        /// are left empty and the no-appointments text is shown. The finally block always ends the
        /// pull-to-refresh indicator, even after an exception.
        /// </summary>
        private async Task UpcomingAppointmentsListData(int page)
        {
            try
            {
                LoadPlaceHolderData();

                upcomingList.Clear();

                ObservableCollection<Appointment> localAppointments = new ObservableCollection<Appointment>();
                
                // The caller resets PageIndexUpcoming to 0 before this runs; for page 0 the query
                // ends "limit=20&offset=0".
                AppointmentsList appointmentsList = await _servicesListService.GetAppointmentsAsync($"wwid={AppData.UserID}&appointType=upcoming&limit=20&offset={page}",String.Empty);

                // Removes the placeholders only after the request completes, so the shimmer rows
                // stay visible for the whole wait.
                UpcomingAppointmentsList.Clear();

                if (appointmentsList != null)
                {
                    foreach (var appointment in appointmentsList.UpcomingAppList)
                    {
                        HandleParams(appointment);

                        localAppointments.Add(appointment);
                    }

                    if (localAppointments.Count == 0)
                    {
                        NoAppointmentsTextUpcoming = true;
                        return;
                    }

                    NoAppointmentsTextUpcoming = false;

                    // Advances from the counter's current value, for example 0 to 1, so the next
                    // infinite-scroll request asks for offset 1.
                    PageIndexUpcoming = PageIndexUpcoming + 1;

                    UpcomingAppointmentsList = new ObservableCollection<Appointment>(localAppointments);
                    UpcomingList = new ObservableCollection<Appointment>(localAppointments);
                }
                else
                    NoAppointmentsTextUpcoming = true;
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            finally
            {
                IsRefreshingUpcomingList = false;
            }
        }
        /// <summary>
        /// Time-slot, ticket and open-event bookings, and the daily-schedule service type, hide
        /// price, category and clock and blank the duration; every other appointment shows all
        /// three.
        /// </summary>
        private void HandleParams(Appointment appointment)
        {
            if (appointment.EventTypeId == AppData.TimeSlots || appointment.EventTypeId == AppData.Ticket 
                || appointment.EventTypeId == AppData.OpenEvent || appointment.ServiceTypeId == AppData.DailySchedule)
            {
                appointment.IsPriceVisible = false;
                appointment.CategoryVisibility = false;
                appointment.IsClockVisible = false;
                appointment.AppointmentDuration = "";
            }
            else
            {
                appointment.IsPriceVisible = true;
                appointment.CategoryVisibility = true;
                appointment.IsClockVisible = true;
            }
        }

        private void CallAppointmentAction(object sender)
        {
            try
            {
                var item = (sender as Appointment);
                string phoneNumber = item.ContactNum.Replace("-", "").Replace("+","");

                // Not awaited, so the method returns as soon as the dialer launch has been
                // requested.
                Launcher.OpenAsync(new Uri($"tel://{phoneNumber}"));
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Guards GetNextPageUpcomingData so that repeated item-appearing events do not start
        /// overlapping page requests.
        /// </summary>
        bool isProgress = false;

        public async Task GetNextPageUpcomingData()
        {
            if (isProgress)
                return;

            try
            {
                isProgress = true;

                // Copies the current items so the new page is appended to them; e.g. 20 shown plus
                // 20 fetched gives 40, and both properties get fresh collections.
                ObservableCollection<Appointment> localAppointments = new ObservableCollection<Appointment>(UpcomingList);

                AppointmentsList appointmentsList = await _servicesListService.GetAppointmentsAsync($"wwid={AppData.UserID}&appointType=upcoming&limit=20&offset={PageIndexUpcoming}", string.Empty);

                // An empty page leaves the counter and the lists unchanged, so scrolling past the
                // end just repeats the same offset request.
                if (appointmentsList.UpcomingAppList.Count > 0)
                {
                    PageIndexUpcoming = PageIndexUpcoming + 1;
                    foreach (var appointment in appointmentsList.UpcomingAppList)
                    {
                        HandleParams(appointment);

                        localAppointments.Add(appointment);
                    }
                    UpcomingAppointmentsList = new ObservableCollection<Appointment>(localAppointments);
                    UpcomingList = new ObservableCollection<Appointment>(localAppointments);
                }
                // The flag is cleared in both the success and the catch path so the next scroll
                // can fetch again.
                isProgress = false;
            }
            catch (Exception ex)
            {
                isProgress = false;
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            finally
            {
                // Always ends the infinite-load indicator that UpcomingItemAppearingCommand turned
                // on.
                IsInfiniteLoad = false;
            }
        }

        async Task UpcomingAppointmentCancelOrRejectAction(object sender)
        {
            SelectedAppointment = sender as Appointment;

            // Placeholder rows have ShowShimmer set, so taps on them during loading do nothing.
            if (SelectedAppointment.ShowShimmer) return;

            if (CanNavigate)
            {
                // Disables the gated commands while the popup is being built and pushed, and they
                // are re-enabled once the push has completed.
                CanNavigate = false;
                string conText = string.Empty;

                // Time-slot and ticket bookings are described as "event booking" in the popup, and
                // everything else as "appointment".
                if (SelectedAppointment.EventTypeId == AppData.TimeSlots || SelectedAppointment.EventTypeId == AppData.Ticket)
                    conText = "event booking";
                else
                    conText = "appointment";

                var popup = new CancelAppointmentPopupPage(AppResources.Service_Text, false, async (x) => { await appointmentProceedAction(x); }, conText);
                await PopupNavigation.Instance.PushAsync(popup);
            }
            CanNavigate = true;
        }
        /// <summary>
        /// Called from the cancel popup with the user's choice; a false value does nothing.
        /// </summary>
        async Task appointmentProceedAction(bool proceed)
        {
            if (proceed)
            {
                try
                {
                    IsBusy = true;
                    CancelAppointment cancelAppointmentModel = AppData.Instance.CancelAppointmentCode(SelectedAppointment);

                    var anouncememtRespose = await _servicesListService.CancelAppointmentAsync(cancelAppointmentModel, string.Empty);
                    // Compares without regard to case; on success the list is reloaded from page 0
                    // before the toast appears.
                    if (anouncememtRespose.Message.ToLower() == AppResources.Success.ToLower())
                    {
                        PageIndexUpcoming = 0;
                        // Replaces the backing field directly without raising property change; the
                        // reload then assigns fresh collections through the properties.
                        upcomingList = new ObservableCollection<Appointment>();
                        string toastMessage;
                        if (SelectedAppointment.EventTypeId == AppData.TimeSlots || SelectedAppointment.EventTypeId == AppData.Ticket)
                            toastMessage = AppResources.EventCancelled;
                        else
                            toastMessage = AppResources.AppointmentCancelled;

                        await Task.WhenAll(GetAppointmentsList(PageIndexUpcoming));
                        CoreAppData.GetInstance.InvokeToast(toastMessage);
                    }
                    else
                        CoreAppData.GetInstance.InvokeToast(AppResources.Failed_Text);

                    CanNavigate = true;
                }
                catch (Exception ex)
                {
                    AnalyticsSingleton.GetInstance.Analyze(ex);
                    IsBusy = false;
                }
                IsBusy = false;
            }
        }

        public void RefreshDataForUpcoming()
        {
            try
            {
                // Pull-to-refresh entry point: hides the empty text, resets paging and reloads
                // page 0 without waiting, and the load's finally block then clears
                // IsRefreshingUpcomingList.
                NoAppointmentsTextUpcoming = false;

                PageIndexUpcoming = 0;

                UpcomingAppointmentsList = new ObservableCollection<Appointment>();
                upcomingList = new ObservableCollection<Appointment>();
                _ = Task.WhenAll(UpcomingAppointmentsListData(0));
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Sends a reschedule acceptance built from the appointment's own date, slot, vendor, offer
        /// and service ids. The finally block re-enables the commands and clears IsBusy on every
        /// path, including the early return. If the response is null, no toast is shown.
        /// </summary>
        private async Task ResApproveAppointmentAction(Appointment obj)
        {
            try
            {
                if (CanNavigate)
                {
                    IsBusy = true;
                    CanNavigate = false;
                   
                    var rescheduleModel = new RescheduleAppointmentModel()
                    {
                        ID = obj.AppointmentId,
                        NewAppointmentDateTime = obj.AppointmentDate,
                        OldSlotNumber = Convert.ToInt16(obj.SlotNumber),
                        VendorId = obj.VendorId,
                        OfferId = obj.OfferId,
                        ServiceBuildingMapId = obj.ServiceId,
                        wwid = AppData.UserID,
                    };

                    var sendRescheduleApproval = await _servicesListService.PostAcceptUserAppointment(rescheduleModel);
                    if (sendRescheduleApproval != null)
                    {
                        // Unlike the cancel path, this comparison with the success text is
                        // case-sensitive.
                        if (sendRescheduleApproval.Response.Message == AppResources.Success)
                        {
                            // The toast and the page-0 reload are posted to the main thread, so
                            // the method returns before the reload finishes.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                CoreAppData.GetInstance.InvokeToast(AppResources.AppointmentRejectSuccess);
                                PageIndexUpcoming = 0;
                                upcomingList = new ObservableCollection<Appointment>();
                                await Task.WhenAll(GetAppointmentsList(PageIndexUpcoming));
                            });
                            return;
                        }
                        CoreAppData.GetInstance.InvokeToast(AppResources.AppointmentRejectFailed);
                    }
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            finally
            {
                CanNavigate = true;
                IsBusy = false;
            }
        }

        /// <summary>
        /// Sends a rejection with status "R" and an empty comment, copying the appointment's date,
        /// start time and end time. Its success, failure, null and finally handling matches
        /// ResApproveAppointmentAction.
        /// </summary>
        private async Task ResRejectAppointmentAction(Appointment obj)
        {
            try
            {
                if (CanNavigate)
                {
                    IsBusy = true;
                    CanNavigate = false;

                    var rejectModel = new RejectUserAppointment()
                    {
                        ID = obj.AppointmentId,
                        AppointmentStatus = "R",
                        AppoinmentComment = string.Empty,
                        AppoinmentTime = obj.AppointmentDate,
                        AppointmentStartTime = obj.AppointmentStartTime,
                        AppointmentEndTime = obj.AppointmentEndTime,

                    };

                    var sendRejection = await _servicesListService.PostRejectUserAppointment(rejectModel);
                    if (sendRejection != null)
                    {
                        if (sendRejection.Response.Message == AppResources.Success)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                CoreAppData.GetInstance.InvokeToast(AppResources.Appointmentrejectedsuccessfully);
                                PageIndexUpcoming = 0;
                                upcomingList = new ObservableCollection<Appointment>();
                                await Task.WhenAll(GetAppointmentsList(PageIndexUpcoming));
                            });
                            return;
                        }
                        CoreAppData.GetInstance.InvokeToast(AppResources.AppointmentRejectFailed);
                    }
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            finally
            {
                CanNavigate = true;
                IsBusy = false;
            }
        }

        /// <summary>
        /// Fills UpcomingAppointmentsList with eight dummy rows of filler text with ShowShimmer
        /// set, so the view can show loading placeholders; UpcomingList is not touched.
        /// </summary>
        private void LoadPlaceHolderData()
        {
            string _text = "xxxxxxxxxxxx";
            UpcomingAppointmentsList = new ObservableCollection<Appointment>();
            for (int i = 0; i < 8; i++)
            {
                var cartItem = new Appointment
                {
                    ActualPrice = "",
                    AppointmentDate = _text,
                    AppointmentDay = "",
                    ServiceTypeId = 0,
                    AppointmentStatus = "rejected",
                    AppointmentTodayText = "",
                    CancellationRemark = "",
                    CategoryName = _text,
                    ContactNum = "",
                    ShowShimmer = true,
                    OfferingPrice = "120",
                    ServiceName = _text,
                    ServiceCategoryName = _text,
                    OfferName = _text
                };
                UpcomingAppointmentsList.Add(cartItem);
            }
        }

        /// <summary>
        /// Turns on the commands gated by CanNavigate each time this page is navigated to.
        /// </summary>
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            CanNavigate = true;
        }
        public void GoBack()
        {
            // The absolute URI resets the navigation stack to the home page under the hamburger
            // menu instead of popping back one page.
            NavigationService.NavigateAsync("jalvoVan:///HamburgerMenuPage/NavigationPage/HomePage");
        }
    }
}
