/*
 * View model for a booking confirmation page that runs one of two flows: a single appointment
 * request or a multi-slot event booking. OnNavigatedTo picks the flow from the navigation
 * parameters ("SlotDetails" or "EventSlotsSelected"), fills the display text and stores the slot
 * lists. BookAppointmentDoneCommand then shows a waiting toast when IsServiceWaiting is set, or
 * else calls BookEventAction or BookAppointmentDoneAction. Both actions check IsBusy and
 * connectivity, call IServicesListService, and end in shared success or failure helpers that toast
 * and navigate to the upcoming appointments path. CanNavigate is cleared while a request runs and
 * feeds the commands' CanExecute, and offer, slot and user data move through the static AppData.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

using Xamarin.Essentials;

using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Models;
using jalvoVan.Core.Resources;
using jalvoVan.Core.ViewModels;
using jalvoVan.Services.Services;
using jalvoVan.Services.Models;
using System.Collections.ObjectModel;

namespace jalvoVan.Services.ViewModels
{
    public class BookAppointmentViewModel : ViewModelBase
    {
        #region - Private Variables-
        /// <summary>
        /// Service injected in the constructor and used for appointment booking, event booking and
        /// cancelling earlier event slots.
        /// </summary>
        private readonly IServicesListService _servicesListService;

        private string bookAppointmentDate;
        /// <summary>
        /// Starts as Today_Text, is replaced by AppData.SlotDate when an offer is held, and
        /// OnNavigatedTo then sets it to "date, time" or to a comma-joined list of event dates.
        /// </summary>
        public string BookAppointmentDate
        {
            get => bookAppointmentDate;
            set
            {
                if (bookAppointmentDate != value)
                {
                    bookAppointmentDate = value;
                    RaisePropertyChanged(nameof(BookAppointmentDate));
                }
            }
        }

        /// <summary>
        /// Starts with the resource text and is replaced by the "N / 500" counter every time
        /// PersonalNote is set.
        /// </summary>
        private string charactersCount = AppResources.CharactersCount;

        public string CharactersCount {
            get => charactersCount; 
            set {
                if (charactersCount != value)
                {
                    charactersCount = value;
                    RaisePropertyChanged(nameof(CharactersCount));
                }
            }
        }

        private string offeringName;

        public string OfferingName
        {
            get { return offeringName; }
            set { SetProperty(ref offeringName, value); }
        }

        private string offeringDesc;

        public string OfferingDesc
        {
            get { return offeringDesc; }
            set { SetProperty(ref offeringDesc, value); }
        }

        private string offeringPrice;

        public string OfferingPrice
        {
            get { return offeringPrice; }
            set { SetProperty(ref offeringPrice, value); }
        }

        private string offeringDuration;

        public string OfferingDuration
        {
            get { return offeringDuration; }
            set { SetProperty(ref offeringDuration, value); }
        }

        private string personalNote;

        /// <summary>
        /// The note typed by the user, sent as Details on an appointment or on each event slot.
        /// </summary>
        public string PersonalNote
        {
            get => personalNote;
            set
            {
                // Updates the counter as a display only; a 12-character note shows "12 / 500" and
                // nothing here limits the length.
                personalNote = value; CharactersCount = personalNote.Length + " / 500";
                AppData.SelectedFeedbackMessageDesc = personalNote;
                // The note is mirrored into AppData, but if it equals the placeholder text the
                // stored copy is blanked so the placeholder is not saved as a message.
                if (AppData.SelectedFeedbackMessageDesc == AppResources.AddPersonalDescriptionText)
                {
                    AppData.SelectedFeedbackMessageDesc = "";
                }
                RaisePropertyChanged(nameof(PersonalNote));

            }
        }

        private bool _canNavigate;
        /// <summary>
        /// Raises the change on every set, even for the same value; both commands observe it, so
        /// false disables them while a request or navigation is running.
        /// </summary>
        public bool CanNavigate
        {
            get => _canNavigate;
            set
            {
                _canNavigate = value;
                RaisePropertyChanged(nameof(CanNavigate));
            }
        }

        private bool _isEventBooking;
        public bool IsEventBooking
        {
            get { return _isEventBooking; }
            set { SetProperty(ref _isEventBooking, value); }
        }

        private bool _isServiceWaiting;

        /// <summary>
        /// Set from the "IsWaiting" navigation parameter; when true the done command only shows a
        /// warning toast and books nothing.
        /// </summary>
        public bool IsServiceWaiting
        {
            get { return _isServiceWaiting; }
            set { SetProperty(ref _isServiceWaiting, value); }
        }
        #endregion

        /// <summary>
        /// Slots passed in through "EventSlotsSelected"; BookEventAction stamps the note and sender
        /// email on each one before posting them.
        /// </summary>
        private List<BookEvent> _eventSlotsToBook = new List<BookEvent>();

        /// <summary>
        /// Earlier event bookings passed in through "EventSlotsToCancel"; each is cancelled before
        /// the new event booking is sent.
        /// </summary>
        private List<CancelAppointment> _previousEventSlotsToCancel = new List<CancelAppointment>();

        private int _eventGridListHeight;

        /// <summary>
        /// Set to slot count times row height; three slots at 26 give 78.
        /// </summary>
        public int EventGridListHeight
        {
            get { return _eventGridListHeight; }
            set { SetProperty(ref _eventGridListHeight, value); }
        }

        private int _eventGridListRowHeight;

        public int EventGridListRowHeight
        {
            get { return _eventGridListRowHeight; }
            set { SetProperty(ref _eventGridListRowHeight, value); }
        }

        /// <summary>
        /// One row per selected event slot, holding the display date and "start to end" time text.
        /// </summary>
        private ObservableCollection<EventGrid> _theEventGrid = new ObservableCollection<EventGrid>();

        public ObservableCollection<EventGrid> TheEventGrid
        {
            get { return _theEventGrid; }
            set { SetProperty(ref _theEventGrid, value); }
        }

        /// <summary>
        /// Taken from the "IsDailySchedule" parameter and sent to BookAppointmentAsync as its
        /// ToString() text, "True" or "False".
        /// </summary>
        bool _isDailySchedule;

        /// <summary>
        /// Guards the waiting toast; the done command also observes it for CanExecute.
        /// </summary>
        private bool _canToast = true;

        public bool CanToast
        {
            get { return _canToast; }
            set { SetProperty(ref _canToast, value); }
        }

        /// <summary>
        /// Sets up the commands and copies offer details from AppData; any exception is only
        /// reported to analytics, so the page still opens.
        /// </summary>
        public BookAppointmentViewModel(INavigationService navigationService, IPageDialogService dialogService, IServicesListService servicesListService) : base(navigationService)
        {
            try
            {
                _servicesListService = servicesListService;
                personalNote = "";
                BookAppointmentDate = AppResources.Today_Text;
                CanNavigate = true;

                BookAppointmentDoneCommand = new DelegateCommand(async () =>
                {
                    // In the waiting case the toast shows at most once per run, and CanToast is
                    // cleared and set again, which raises its change notification twice.
                    if (IsServiceWaiting)
                    {
                        if (CanToast)
                        {
                            CanToast = false;
                            CoreAppData.GetInstance.InvokeToast(AppResources.WaitingWarningToast);
                        }
                        CanToast = true;
                    }
                    else
                    {
                        if (IsEventBooking)
                        {
                            await BookEventAction();
                        }
                        else
                        {
                            await BookAppointmentDoneAction();
                        }
                    }
                }).ObservesCanExecute(() => CanNavigate).ObservesCanExecute(() => CanToast);

                EditDateAndTimeCommand = new DelegateCommand(async () =>
                {
                    await EditDateAndTimeAction();
                }).ObservesCanExecute(() => CanNavigate);

                // A non-null OfferName means an earlier page stored offer details in AppData.
                if (AppData.OfferName != null)
                {
                    OfferingName = AppData.OfferName;
                    OfferingDesc = AppData.OfferDesc;
                    OfferingDuration = AppData.OfferDuration;
                    OfferingPrice = AppData.OfferPrice;
					BookAppointmentDate = AppData.SlotDate;
					// Writes the field directly, so the PersonalNote setter does not run here and
					// the counter and AppData are left unchanged.
					personalNote = AppData.SelectedFeedbackMessageDesc;
				}
			}
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }

        }

        /// <summary>
        /// Sends a single appointment request built from AppData and the page fields, then hands a
        /// non-null response to BookAppointmentAPICall.
        /// </summary>
        public async Task BookAppointmentDoneAction()
        {
            try
            {
                // Disabled before the busy check so a second tap can't start another request.
                CanNavigate = false;

                if (IsBusy)
                {
                    return;
                }

                var networkAccess = Connectivity.NetworkAccess;

                if (networkAccess == NetworkAccess.Internet)
                {
					// Phone length must be 5 to 15 inclusive; "12345" passes and "1234" gets the
					// invalid number toast.
					if (!string.IsNullOrEmpty(UserPhone) && UserPhone.Length <= 15 && UserPhone.Length >= 5)
					{
						// With no selected time nothing is sent and the commands are enabled again
						// without a message.
						if (AppData.SlotTime != string.Empty)
						{
							IsBusy = true;
							var vendorId = AppData.VendorServiceId;
							// A rebooking uses the vendor service id of the appointment being
							// edited in place of the current one.
							if (AppData.IsReBookAPpointment)
							{
								vendorId = AppData.EditAppVendorServiceId;
							}
							var bookAppointment = new BookAppointment()
							{
								VendorServiceId = vendorId,
								SlotNumber = Convert.ToInt32(AppData.SlotNumber),
								CategoryId = Convert.ToInt32(AppData.ServiceSubCategoryId),
								OfferId = AppData.OfferID,
								Wwid = AppData.UserID,
								Details = PersonalNote,
								Date = AppData.SlotDate,
								Time = AppData.SlotTime,
								ContactNumber = UserPhone,
							};

							var result = await _servicesListService.BookAppointmentAsync(bookAppointment, string.Empty, _isDailySchedule.ToString());
							
							if (result != null)
							{
								CanNavigate = true;

								await BookAppointmentAPICall(result);
							}
							else
							{
								CanNavigate = true;
							}
						}
						else
						{
							CanNavigate = true;
							IsBusy = false;
						}
					} else
					{
						CoreAppData.GetInstance.InvokeToast("Please enter valid mobile number");
						CanNavigate = true;
						IsBusy = false;
					}
                }
                else
                {
                    CanNavigate = true;
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }

            }
            catch (Exception ex)
            {
                CanNavigate = true;
                AnalyticsSingleton.GetInstance.Analyze(ex);
                IsBusy = false;
            }finally
            {
				// Runs on every path, so IsBusy is reset even after an early return or a failure.
				IsBusy = false;
			}
        }

        /// <summary>
        /// Cancels any earlier event slots, then books all selected slots in one request, and ends
        /// in a success or failure toast and navigation.
        /// </summary>
        private async Task BookEventAction()
        {
            try
            {
                CanNavigate = false;

                if (IsBusy)
                {
                    return;
                }

                var networkAccess = Connectivity.NetworkAccess;

                if (networkAccess != NetworkAccess.Internet)
                {
                    CanNavigate = true;
                    CoreAppData.GetInstance.NoConnectivityAlert();
                    return;
                }

                IsBusy = true;

                var emailId = CoreAppData.EmailId;
                // When the app-wide email is empty, the value saved under "EmailID" in Preferences
                // is used, with the empty value as its default.
                if (string.IsNullOrEmpty(emailId))
                {
                    emailId = Preferences.Get("EmailID", emailId);
                }

                _eventSlotsToBook.ForEach(x =>
                {
                    x.Details = PersonalNote;
                    x.SenderEmailId = emailId;
                });


                var bookEvent = new BookEventPost() { Wwid = CoreAppData.UserID, BookingDetails = _eventSlotsToBook };

                var deleteCount = _previousEventSlotsToCancel.Count;
                if (_previousEventSlotsToCancel.Count > 0)
                {
                    // Cancels from the last index down; with two slots it cancels index 1, then
                    // index 0. Each result is ignored, so a failed cancel does not stop the
                    // booking.
                    for (int slots = deleteCount; slots > 0; slots--)
                    {
                        _ = await _servicesListService.CancelAppointmentAsync(_previousEventSlotsToCancel[slots - 1],"");
                    }
                }

                var result = await _servicesListService.BookEventAsync(bookEvent);

                // A null response re-enables the commands and shows nothing.
                if (result == null)
                {
                    CanNavigate = true;
                    return;
                }

                // The response code is compared as text with the success code; on any other code
                // the server message is shown, or the generic failure text when it is null.
                if (result.BookEventResponse.Code == HttpResponseCode.Instance.Success.ToString())
                {
                    await BookAppointmentSuccess();
                }
                else if (result.BookEventResponse.Message != null)
                {
                    await BookAppointmentFailureMethod(result.BookEventResponse.Message);
                }
                else
                {
                    await BookAppointmentFailureMethod("");
                }
            }
            catch (Exception ex)
            {
                CanNavigate = true;
                AnalyticsSingleton.GetInstance.Analyze(ex);
                IsBusy = false;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Clears IsBusy first, then treats the response as a success only when its message matches
        /// the localized Success text, ignoring letter case.
        /// </summary>
        private async Task BookAppointmentAPICall(BookAppointment result)
        {

            IsBusy = false;
            if (result != null)
            {
                if (result.BookAppointmentData.Message.ToLower() == AppResources.Success.ToLower())
                {
                    await BookAppointmentSuccess();
                }
                else
                {
                    await BookAppointmentFailure(result);
                }
            }
            else
            {
                await BookAppointmentFailureMethod("");
            }
        }

        /// <summary>
        /// On success CanNavigate stays false, because the page navigates to upcoming appointments.
        /// </summary>
        private async Task BookAppointmentSuccess()
        {
            CoreAppData.GetInstance.InvokeToast(AppResources.RequestSentSuccessfully);
            await NavigationService.NavigateAsync(NavigationData.UpcomingAppointmentsPath);
        }
        /// <summary>
        /// A server message is still shown to the user and followed by the same navigation as a
        /// success; only a null message falls back to the generic failure.
        /// </summary>
        private async Task BookAppointmentFailure(BookAppointment result)
        {

            if (result.BookAppointmentData.Message != null)
            {
                CoreAppData.GetInstance.InvokeToast(result.BookAppointmentData.Message);
                await NavigationService.NavigateAsync(NavigationData.UpcomingAppointmentsPath);
            }
            else
            {
                await BookAppointmentFailureMethod("");
            }
        }

        private async Task BookAppointmentFailureMethod(string message)
        {
            // Null and empty both give the localized failure text.
            if (message == null || message == string.Empty)
            {
                CoreAppData.GetInstance.InvokeToast(AppResources.Failed_Text);
            }
            else
            {
                CoreAppData.GetInstance.InvokeToast(message);
            }

            // Every failure path still leaves the page for upcoming appointments.
            await NavigationService.NavigateAsync(NavigationData.UpcomingAppointmentsPath);
        }

		[ExcludeFromCodeCoverage]
        private async Task EditDateAndTimeAction()
        {
            CanNavigate = false;
            await NavigationService.GoBackAsync();
        }

        public ICommand BookAppointmentDoneCommand { get; private set; }

		[Obsolete("Unused")]
        public ICommand BookAppointmentCancelCommand { get; private set; }

        public ICommand EditDateAndTimeCommand { get; private set; }

        public ICommand EditorEntryFocused { get; set; }

        public ICommand EditorEntryUnfocused { get; set; }

        private string _userPhone;
        public string UserPhone
        {
            get { return _userPhone; }
            set { SetProperty(ref _userPhone, value); }
        }

        private string _dateTimeLabel;
        public string DateTimeLabel
        {
            get { return _dateTimeLabel; }
            set { SetProperty(ref _dateTimeLabel, value); }
        }

        private string _requestText;
        public string RequestText
        {
            get { return _requestText; }
            set { SetProperty(ref _requestText, value); }
        }

        private bool _isFrameVisible;
        public bool IsFrameVisible
        {
            get { return _isFrameVisible; }
            set { SetProperty(ref _isFrameVisible, value); }
        }

        private string _title;
        public string PageTitle
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        /// <summary>
        /// Sets up the page for either a single appointment ("SlotDetails") or an event booking
        /// ("EventSlotsSelected"); "EventName" and "IsDailySchedule" apply in both cases.
        /// </summary>
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters.ContainsKey("SlotDetails"))
            {
                IsEventBooking = false;
                string slotDetails = parameters["SlotDetails"] as string;
                // A date that parses in the source format is rewritten in the display format with
                // '-' turned into '/'; a date that fails to parse is kept as it is.
                if (DateTime.TryParseExact(slotDetails, DateConstants.DateFormats.yyyymmddString, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime parsedDate))
                {
                    slotDetails = parsedDate.ToString(DateConstants.DateFormats.ddmmyyyyString).Replace("-", "/");
                }

                // Runs after parsing as well, so a raw unparsed date also shows with '/'
                // separators.
                slotDetails = slotDetails.Replace("-", "/");

                BookAppointmentDate = slotDetails + ", " + AppData.SlotTime;
                if (parameters.ContainsKey("IsWaiting"))
                {
                    IsServiceWaiting = (bool)parameters["IsWaiting"];
                }
                DateTimeLabel = AppResources.DateTimeLabel;
                PageTitle = AppResources.RequestAppointmentLabel;
                RequestText = AppResources.RequestToServiceProvider;
            }
            else if (parameters.ContainsKey("EventSlotsSelected"))
            {
                // The list object is used as passed, so the changes BookEventAction makes to its
                // items reach the caller's objects too.
                _eventSlotsToBook = (List<BookEvent>)parameters["EventSlotsSelected"];

                List<string> eventSlotsString = new List<string>();

                EventGridListRowHeight = 26;
                EventGridListHeight = _eventSlotsToBook.Count * EventGridListRowHeight;

                IsEventBooking = true;

                foreach (var slot in _eventSlotsToBook)
                {
                    string dateSlot = slot.Date;

                    if (DateTime.TryParseExact(slot.Date, DateConstants.DateFormats.yyyymmddString, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime parsedDate))
                    {
                        dateSlot = parsedDate.ToString(DateConstants.DateFormats.ddmmyyyyString).Replace("-", "/");
                        // Only dates that parse are added here, so BookAppointmentDate lists
                        // parsed dates only while the grid shows one row for every slot.
                        eventSlotsString.Add(dateSlot);
                    }

                    TheEventGrid.Add(new EventGrid { Date = dateSlot, TimeSlot = slot.SlotStartTime + " to " + slot.SlotEndTime });
                }
                BookAppointmentDate = string.Join(", ", eventSlotsString);

                DateTimeLabel = AppResources.Dates;
                // For events the duration field shows the slot start times joined with commas.
                OfferingDuration = string.Join(", ", _eventSlotsToBook.Select(x => x.SlotStartTime));
                RequestText = AppResources.AutoApprovalEvents;
                PageTitle = AppResources.BookEvent;

                // Cancels are read only in the event branch, so a single appointment never cancels
                // earlier slots.
                if (parameters.ContainsKey("EventSlotsToCancel"))
                {
                    _previousEventSlotsToCancel = (List<CancelAppointment>)parameters["EventSlotsToCancel"];
                }
                }

            if (parameters.ContainsKey("EventName"))
            {
                OfferingName = (string)parameters["EventName"];
            }

            if (parameters.ContainsKey("IsDailySchedule"))
            {
                _isDailySchedule = (bool)parameters["IsDailySchedule"];
            }

            IsFrameVisible = true;
        }

        /// <summary>
        /// The "../" relative path makes Prism remove this page before pushing DateAndTimeSlotPage;
        /// the task is not awaited.
        /// </summary>
        public void GoBack()
        {
            NavigationService.NavigateAsync("../DateAndTimeSlotPage");
        }

    }
}
