/*
 * Loads the available time slots of AppData.VendorServiceId between two chosen dates, as either
 * service slots or event sessions. Which kind is decided on each navigation from
 * AboutUsPartial.IsEvent and AppData.TappedEvent. The date commands open a picker, clamp the range
 * and reload. Picking a service slot writes the slot into AppData and navigates to the booking
 * page. Event slots toggle instead, and the check command compares them with the day's booked
 * sessions to build the lists to book and to cancel. CanNavigate is cleared before each
 * navigation, so further taps are ignored until it is set true again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Resources;
using jalvoVan.Core.ViewModels;
using jalvoVan.Services.Models;
using jalvoVan.Services.Services;
using jalvoVan.Services.Views.Partials;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace jalvoVan.Services.ViewModels
{
    /// <summary>
    /// Free time slots of a service (or sessions of an event) between two dates (DateAndTimeSlotPage).
    /// </summary>
    public class DateAndTimeSlotViewModel : ViewModelBase
    {
        /// <summary>
        /// IsSlotAvailable values that allow a service booking; a waiting slot is booked with
        /// IsWaiting set to true.
        /// </summary>
        private const int SlotFree = 1;
        private const int SlotWaiting = 2;
        private readonly IServicesListService _servicesListService;
        /// <summary>
        /// The default range is today plus six days, seven days inclusive.
        /// </summary>
        private DateTime _fromDate = DateTime.Today;
        private DateTime _toDate = DateTime.Today.AddDays(6);
        private bool _isDailySchedule;
        private bool _isEvent;
        private bool _canNavigate = true;
        private string _fromDateLabel;
        private string _toDateLabel;
        private string _holidayMessageHead;
        private string _holidayMessage;
        /// <summary>
        /// True only when every loaded day has a holiday; this hides the slot frame and shows the
        /// holiday notice instead.
        /// </summary>
        private bool _fridayOrSaturdayLabel;
        private bool _isServiceSlotVisible;
        private bool _isEventSlotVisible;
        private bool _isEventCheckVisible;
        private bool _isLegendVisible;
        private ObservableCollection<ServiceSlotDetails> _serviceSlotsCollection = new ObservableCollection<ServiceSlotDetails>();
        private ObservableCollection<EventSlotDetails> _eventSlotsCollection = new ObservableCollection<EventSlotDetails>();

        public bool CanNavigate { get => _canNavigate; set => SetProperty(ref _canNavigate, value); }
        public string FromDateLabel { get => _fromDateLabel; set => SetProperty(ref _fromDateLabel, value); }
        public string ToDateLabel { get => _toDateLabel; set => SetProperty(ref _toDateLabel, value); }
        public string HolidayMessageHead { get => _holidayMessageHead; set => SetProperty(ref _holidayMessageHead, value); }
        public string HolidayMessage { get => _holidayMessage; set => SetProperty(ref _holidayMessage, value); }
        public bool FridayOrSaturdayLabel { get => _fridayOrSaturdayLabel; set => SetProperty(ref _fridayOrSaturdayLabel, value); }
        public bool IsServiceSlotVisible { get => _isServiceSlotVisible; set => SetProperty(ref _isServiceSlotVisible, value); }
        public bool IsEventSlotVisible { get => _isEventSlotVisible; set => SetProperty(ref _isEventSlotVisible, value); }
        public bool IsEventCheckVisible { get => _isEventCheckVisible; set => SetProperty(ref _isEventCheckVisible, value); }
        public bool IsLegendVisible { get => _isLegendVisible; set => SetProperty(ref _isLegendVisible, value); }
        public ObservableCollection<ServiceSlotDetails> ServiceSlotsCollection { get => _serviceSlotsCollection; set => SetProperty(ref _serviceSlotsCollection, value); }
        public ObservableCollection<EventSlotDetails> EventSlotsCollection { get => _eventSlotsCollection; set => SetProperty(ref _eventSlotsCollection, value); }

        public ICommand SelectFromDateCommand { get; }
        public ICommand SelectToDateCommand { get; }
        public ICommand SelectedServiceSlotCommand { get; }
        public ICommand SelectedEventSlotCommand { get; }
        public ICommand BookEventAppointmentCommand { get; }

        public DateAndTimeSlotViewModel(INavigationService navigationService, IPageDialogService dialogService, IServicesListService servicesListService) : base(navigationService)
        {
            _servicesListService = servicesListService;
            // The date commands take the page's hidden DatePicker as their parameter.
            SelectFromDateCommand = new Command<DatePicker>(picker => PickDate(picker, true));
            SelectToDateCommand = new Command<DatePicker>(picker => PickDate(picker, false));
            SelectedServiceSlotCommand = new Command<SlotBase>(async slot => await ServiceSlotSelected(slot));
            SelectedEventSlotCommand = new Command<EventSlotBase>(EventSlotSelected);
            BookEventAppointmentCommand = new Command(async () => await BookEventSlots());
            // Fills the date labels with the default range before any load.
            ShowRange();
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters.ContainsKey("IsDailySchedule"))
                _isDailySchedule = (bool)parameters["IsDailySchedule"];
            // Event mode needs both the flag and a tapped event; if either is missing, service
            // slots are loaded.
            _isEvent = AboutUsPartial.IsEvent && AppData.TappedEvent != null;
            // When PostMessage or SlotDetails is present, the current slots are kept and no reload
            // happens.
            if (parameters.ContainsKey("PostMessage") || parameters.ContainsKey("SlotDetails"))
                return;
            // The load is not awaited, but LoadSlots catches its own exceptions.
            _ = LoadSlots();
        }

        public void GoBack()
        {
            NavigationService.GoBackAsync();
        }

        /// <summary>
        /// Presets the picker from the current range and sets its minimum: today for the from date,
        /// the current from date for the to date. The handler removes itself on the first
        /// DateSelected, then reloads.
        /// </summary>
        private void PickDate(DatePicker picker, bool isFrom)
        {
            if (picker == null)
                return;
            picker.Date = isFrom ? _fromDate : _toDate;
            picker.MinimumDate = isFrom ? DateTime.Today : _fromDate;
            EventHandler<DateChangedEventArgs> handler = null;
            handler = async (sender, e) =>
            {
                picker.DateSelected -= handler;
                // A new from date later than the to date pulls the to date up with it; for
                // example, from 10th to 12th, then picking from the 15th, gives 15th to 15th.
                if (isFrom)
                {
                    _fromDate = e.NewDate.Date;
                    if (_toDate < _fromDate)
                        _toDate = _fromDate;
                }
                else
                    _toDate = e.NewDate.Date < _fromDate ? _fromDate : e.NewDate.Date;
                ShowRange();
                await LoadSlots();
            };
            picker.DateSelected += handler;
            picker.Focus();
        }

        /// <summary>
        /// Formats both ends of the range with the invariant culture, so the labels do not depend
        /// on device locale.
        /// </summary>
        private void ShowRange()
        {
            FromDateLabel = _fromDate.ToString(Core.DateConstants.DateFormats.ddmmyyyyString, CultureInfo.InvariantCulture);
            ToDateLabel = _toDate.ToString(Core.DateConstants.DateFormats.ddmmyyyyString, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// With no internet it only alerts, leaving the current lists as they are. Dates are sent
        /// as yyyymmdd strings, and the day name of the from date is sent as well.
        /// </summary>
        public async Task LoadSlots()
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                CoreAppData.GetInstance.NoConnectivityAlert();
                return;
            }
            try
            {
                IsBusy = true;
                var from = _fromDate.ToString(Core.DateConstants.DateFormats.yyyymmddString, CultureInfo.InvariantCulture);
                var to = _toDate.ToString(Core.DateConstants.DateFormats.yyyymmddString, CultureInfo.InvariantCulture);
                // DayOfWeek.ToString gives the English name, for example "Monday".
                var day = _fromDate.DayOfWeek.ToString();
                List<SlotDetails> days;
                if (_isEvent)
                {
                    var model = await _servicesListService.GetTimeSlots<EventSlotModel>(AppData.VendorServiceId, day, from, to, AppData.EventTypeId.ToString());
                    var eventDays = model?.Data ?? new List<EventSlotDetails>();
                    foreach (var eventDay in eventDays)
                    {
                        var sessions = eventDay.SessionList ?? new List<EventSlotDescription>();
                        foreach (var session in sessions)
                        {
                            // Slots with IsSlotAvailable 0 are dropped. Each kept slot is stamped
                            // with its day's date and session name, so the selection and booking
                            // code needs only the slot itself.
                            session.TimeSlotsList = (session.TimeSlotsList ?? new List<EventSlotBase>()).Where(x => x.IsSlotAvailable != 0).ToList();
                            foreach (var slot in session.TimeSlotsList)
                            {
                                slot.SlotDate = eventDay.SlotDate;
                                slot.SessionName = session.Description;
                                // Slots already in the day's BookedSessions start out selected.
                                slot.IsSelected = eventDay.BookedSessions?.Any(b => b.SlotNumber == slot.SlotNumber) == true;
                            }
                        }
                        // All is true on an empty list, so a day with no sessions also counts as
                        // having no slots.
                        eventDay.IsNoSlotsAvailable = sessions.All(x => x.TimeSlotsList.Count == 0);
                        eventDay.EmptySlotText = AppResources.NoAvailableSlots;
                        // Each session gets 90 units of height; for example, 3 sessions request
                        // 270.
                        eventDay.ListHeightRequest = sessions.Count * 90;
                    }
                    EventSlotsCollection = new ObservableCollection<EventSlotDetails>(eventDays);
                    days = eventDays.Cast<SlotDetails>().ToList();
                    // The check toolbar item is shown as soon as any slot starts out selected.
                    IsEventCheckVisible = eventDays.SelectMany(x => x.SessionList ?? new List<EventSlotDescription>()).SelectMany(x => x.TimeSlotsList).Any(x => x.IsSelected);
                }
                else
                {
                    var model = await _servicesListService.GetTimeSlots<ServiceSlotModel>(AppData.VendorServiceId, day, from, to, string.Empty);
                    var serviceDays = model?.Data ?? new List<ServiceSlotDetails>();
                    foreach (var serviceDay in serviceDays)
                    {
                        serviceDay.TimeSlotsList = (serviceDay.TimeSlotsList ?? new List<SlotBase>()).Where(x => x.IsSlotAvailable != 0).ToList();
                        foreach (var slot in serviceDay.TimeSlotsList)
                        {
                            slot.SlotDate = serviceDay.SlotDate;
                            // The width grows 9 units per character, with a floor of 80; for
                            // example, "10:00 AM - 10:30 AM" has 19 characters, giving 171.
                            slot.SlotWidth = Math.Max(80, (slot.TimeSlots ?? string.Empty).Length * 9);
                        }
                    }
                    ServiceSlotsCollection = new ObservableCollection<ServiceSlotDetails>(serviceDays);
                    days = serviceDays.Cast<SlotDetails>().ToList();
                }
                var holidays = days.Where(x => x.HolidayList != null).SelectMany(x => x.HolidayList).ToList();
                // False for an empty result, so an empty range shows the slot frame rather than
                // the holiday notice.
                FridayOrSaturdayLabel = days.Count > 0 && days.All(x => x.HolidayList != null && x.HolidayList.Count > 0);
                HolidayMessageHead = AppResources.HolidayHead;
                // The holiday message has one line per holiday, showing its date and remark.
                HolidayMessage = string.Join(Environment.NewLine, holidays.Select(x => x.HolidayDate + " " + x.HolidayRemark));
                IsServiceSlotVisible = !_isEvent;
                IsEventSlotVisible = _isEvent;
                IsLegendVisible = days.Count > 0;
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
                CoreAppData.GetInstance.InvokeToast(AppResources.CouldntGetTimeSlots);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// The loaded lists already exclude value 0, so this check only rejects other values.
        /// </summary>
        private async Task ServiceSlotSelected(SlotBase slot)
        {
            if (slot == null || !CanNavigate)
                return;
            if (slot.IsSlotAvailable != SlotFree && slot.IsSlotAvailable != SlotWaiting)
            {
                CoreAppData.GetInstance.InvokeToast(AppResources.SlotsNotAvailable);
                return;
            }
            // Cleared before navigating so a second tap cannot start a second navigation.
            CanNavigate = false;
            // The slot is also stored in AppData next to the navigation parameters.
            AppData.SlotTime = slot.TimeSlots;
            AppData.SlotDate = slot.SlotDate;
            AppData.SlotNumber = slot.SlotNumber.ToString(CultureInfo.InvariantCulture);
            var parameters = new NavigationParameters
            {
                { "SlotDetails", slot.SlotDate },
                { "IsWaiting", slot.IsSlotAvailable == SlotWaiting },
                { "IsDailySchedule", _isDailySchedule }
            };
            await NavigationService.NavigateAsync(NavigationData.BookAppointmentPage, parameters);
        }

        /// <summary>
        /// Toggles one slot and then rescans every day so the check item reflects any selection
        /// left.
        /// </summary>
        private void EventSlotSelected(EventSlotBase slot)
        {
            if (slot == null)
                return;
            slot.IsSelected = !slot.IsSelected;
            IsEventCheckVisible = EventSlotsCollection.SelectMany(x => x.SessionList ?? new List<EventSlotDescription>())
                .SelectMany(x => x.TimeSlotsList ?? new List<EventSlotBase>()).Any(x => x.IsSelected);
        }

        private async Task BookEventSlots()
        {
            if (!CanNavigate)
                return;
            // Sessions already booked across all loaded days, compared with the current selection
            // by slot number.
            var booked = EventSlotsCollection.SelectMany(x => x.BookedSessions ?? new List<BookedSessionEvents>()).ToList();
            var selected = EventSlotsCollection.SelectMany(x => x.SessionList ?? new List<EventSlotDescription>())
                .SelectMany(x => x.TimeSlotsList ?? new List<EventSlotBase>()).Where(x => x.IsSelected).ToList();
            // New bookings are selected slots that are not yet booked. If no event was tapped,
            // CategoryId falls back to 0 and OfferId to AppData.OfferID.
            var toBook = selected.Where(x => booked.All(b => b.SlotNumber != x.SlotNumber)).Select(x => new BookEvent
            {
                VendorServiceId = AppData.VendorServiceId,
                SlotNumber = x.SlotNumber,
                CategoryId = AppData.TappedEvent?.CategoryId ?? 0,
                OfferId = AppData.TappedEvent?.OfferId ?? AppData.OfferID,
                Wwid = AppData.UserID,
                Date = x.SlotDate,
                SlotStartTime = x.SlotStartTime,
                SlotEndTime = x.SlotEndTime,
                AppointmentStatus = "A",
                SenderEmailId = CoreAppData.EmailId,
                SessionName = x.SessionName
            }).ToList();
            // This stops when nothing changed. With booked {3, 5}, selecting {3, 5} or {3, 5,
            // 7}... only {3, 5} stops here, since {3, 5, 7} books 7. Selecting {3} continues so
            // that 5 is cancelled. With nothing booked and nothing selected it also stops.
            if (toBook.Count == 0 && booked.All(b => selected.Any(x => x.SlotNumber == b.SlotNumber)))
            {
                CoreAppData.GetInstance.InvokeToast(AppResources.SameEventSlotBooked);
                return;
            }
            // Cancellations are booked sessions no longer selected; for example, booked {3, 5} and
            // selected {5, 7} cancels 3 and books 7.
            var toCancel = booked.Where(b => selected.All(x => x.SlotNumber != b.SlotNumber)).Select(b => new CancelAppointment
            {
                VendorServiceId = b.VendorServiceId,
                SlotNumber = (int)b.SlotNumber,
                CategoryId = b.CategoryId,
                OfferId = b.OfferId,
                Wwid = AppData.UserID,
                Date = b.SlotDate,
                Time = b.SlotStartTime,
                AppointmentId = b.AppointmentId
            }).ToList();
            CanNavigate = false;
            // Event bookings always pass IsDailySchedule as false, and the event name falls back
            // to AppData.ServiceName.
            var parameters = new NavigationParameters
            {
                { "EventSlotsSelected", toBook },
                { "EventSlotsToCancel", toCancel },
                { "EventName", AppData.TappedEvent?.ServiceName ?? AppData.ServiceName },
                { "IsDailySchedule", false }
            };
            await NavigationService.NavigateAsync(NavigationData.BookAppointmentPage, parameters);
        }
    }
}
