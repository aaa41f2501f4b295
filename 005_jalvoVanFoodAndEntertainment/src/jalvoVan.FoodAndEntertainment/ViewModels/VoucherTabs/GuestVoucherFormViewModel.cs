/*
 * Collects a guest's name, optional email, guest type, date and time, and posts them to the food
 * and dining service to create a guest voucher. OnNavigatedTo sets the allowed date window from
 * the CanCreateMealVoucher parameter: it starts today when true and tomorrow when false, and ends
 * one month later. Each picker or calendar result writes two values: a display label, and a
 * formatted string in _VoucherDate or _VoucherTime; the two strings are joined into the request.
 * The guest type arrives from a popup through a MessagingCenter subscription. The _isNavigated
 * flag blocks a second create while one is running, and the failure paths reset it.
 */
using System;
using System.Windows.Input;
using Prism.Navigation;
using Prism.Services;
using jalvoVan.Core;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Globalization;
using jalvoVan.FoodAndEntertainment.Models.VoucherModels;
using jalvoVan.FoodAndEntertainment.Services;
using jalvoVan.Core.ViewModels;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Resources;
using jalvoVan.Core.Popups;
using jalvoVan.Core.DateConstants;
using jalvoVan.Core.Models;
using jalvoVan.FoodAndEntertainment.Views.VoucherTabs;

namespace jalvoVan.FoodAndEntertainment.ViewModels.VoucherTabs
{
    public class GuestVoucherFormViewModel : ViewModelBase
    {

        #region variables

        /// <summary>
        /// Used only by CreateVoucherAction to post the voucher request.
        /// </summary>
        private readonly IFoodAndDiningServices _FoodAndDiningServices;

        /// <summary>
        /// Set to true when a picker opens and back to false when its result is written.
        /// </summary>
        bool _IsDatePicker;
        bool _IsTimePicker;


        //Binding Date picke &Time picker Values
        string _DatePickerLabel, _TimePickerLabel;

        bool _IsCreateVoucher = true;

        /// <summary>
        /// The public _VoucherDate and _VoucherTime properties wrap these fields; together they
        /// form the request's Date value.
        /// </summary>
        string _GuestName, _GuestEmailID, VoucherDate, VoucherTime;
        /// <summary>
        /// Stays null until the guest-type popup sends a value; ValidateGuestType rejects the
        /// request while it is null.
        /// </summary>
        private string SelectedGuestType;
        string _SelectedGuestTypeLabel;

        bool _IsNameVisible, _IsEmailVisible;
        string _GuestNamePlaceholder, _GuestEmailPlaceholder;
        /// <summary>
        /// Matches an empty name; the GuestName setter recomputes it on every change.
        /// </summary>
        string _guestNameCount = "0 / 50";

        /// <summary>
        /// Lower bound of both date pickers; the upper bound is this date plus one month.
        /// </summary>
        DateTime calendarDate;

        /// <summary>
        /// Guard against double submission: set when a create starts, and cleared by OnNavigatedTo
        /// and by each failure branch.
        /// </summary>
        bool _isNavigated;
        #endregion

        #region properties
        public bool IsDatePicker { 
            get { 
                return _IsDatePicker; 
            } 
            set { 
                _IsDatePicker = value; 
                RaisePropertyChanged(nameof(IsDatePicker)); 
            } 
        }
        public string _VoucherDate
        {
            get { return VoucherDate; }
            set { VoucherDate = value; RaisePropertyChanged(nameof(_VoucherDate)); }
        }
        public string _VoucherTime { get { return VoucherTime; } set { VoucherTime = value; RaisePropertyChanged(nameof(_VoucherTime)); } }
        public DateTime _calendarDate
        {
            get
            {
                return calendarDate;
            }
            set
            {
                calendarDate = value;
                RaisePropertyChanged("_calendarDate");
            }
        }
        public bool IsTimePicker { get { return _IsTimePicker; } set { _IsTimePicker = value; RaisePropertyChanged(nameof(IsTimePicker)); } }

        public string TimePickerLabel { get { return _TimePickerLabel; } set { _TimePickerLabel = value; RaisePropertyChanged(nameof(TimePickerLabel)); } }
        public string DatePickerLabel { get { return _DatePickerLabel; } set { _DatePickerLabel = value; RaisePropertyChanged(nameof(DatePickerLabel)); } }


        public bool IsCreateVoucher { get { return _IsCreateVoucher; } set { _IsCreateVoucher = value; RaisePropertyChanged(nameof(IsCreateVoucher)); } }
        /// <summary>
        /// Setting a null value would throw in the count update, which is why the constructor
        /// starts it as string.Empty.
        /// </summary>
        public string GuestName { 
            get { return _GuestName; } 
            set { 
                _GuestName = value; 
                RaisePropertyChanged(nameof(GuestName));
                // Derives the counter label, e.g. "Anna" gives "4 / 50".
                GuestNameCount = _GuestName.Length + " / 50";
            } 
        }
        public string GuestEmailID { get { return _GuestEmailID; } set { _GuestEmailID = value.Trim(); RaisePropertyChanged(nameof(GuestEmailID)); } }
        public string SelectedGuestTypeLabel
        {
            get { return _SelectedGuestTypeLabel; }
            set
            {
                _SelectedGuestTypeLabel = value;
                RaisePropertyChanged(nameof(SelectedGuestTypeLabel));
            }
        }

        public bool IsNameVisible
        {
            get { return _IsNameVisible; }
            set
            {
                _IsNameVisible = value;
                RaisePropertyChanged(nameof(IsNameVisible));
            }
        }

        public bool IsEmailVisible
        {
            get { return _IsEmailVisible; }
            set
            {
                _IsEmailVisible = value;
                RaisePropertyChanged(nameof(IsEmailVisible));
            }
        }

        public string GuestNamePlaceholder
        {
            get { return _GuestNamePlaceholder; }
            set
            {
                _GuestNamePlaceholder = value;
                RaisePropertyChanged(nameof(GuestNamePlaceholder));
            }
        }

        public string GuestEmailPlaceholder
        {
            get { return _GuestEmailPlaceholder; }
            set
            {
                _GuestEmailPlaceholder = value;
                RaisePropertyChanged(nameof(GuestEmailPlaceholder));
            }
        }

        public string GuestNameCount
        {
            get { return _guestNameCount; }
            set
            {
                _guestNameCount = value;
                RaisePropertyChanged(nameof(GuestNameCount));
            }
        }

        /// <summary>
        /// Do not wipe out. This will be used in all delegate bindings
        /// </summary>
        public ICommand DateAndTimePickerCommand {get;set;}

        public ICommand CreateVoucherCommand { get; set; }

        public ICommand GuestSelectCommand { get; set; }

        public ICommand NameEntryFocused { get; set; }

        public ICommand NameEntryUnfocused { get; set; }

        public ICommand EmailEntryFocused { get; set; }

        public ICommand EmailEntryUnfocused { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// The date label and _VoucherDate are not set here; they wait for OnNavigatedTo, which
        /// knows which date window applies.
        /// </summary>
        public GuestVoucherFormViewModel(INavigationService navigationService, IPageDialogService dialogService,
                                   IFoodAndDiningServices foodAndDiningServices)
           : base(navigationService)

        {
            //Service initialization
            _FoodAndDiningServices = foodAndDiningServices;

            IsDatePicker = false;
            IsTimePicker = false;
            IsCreateVoucher = true;
            // Goes through the setter, so GuestNameCount is also refreshed to "0 / 50".
            GuestName = string.Empty;
            GuestEmailID = string.Empty;


            // The time defaults to the moment the view model is built; the label and the request
            // string use different formats.
            TimePickerLabel = DateTime.Now.ToString(DateFormats.TimeStringFormatWithSeconds);
            _VoucherTime = DateTime.Now.ToString(DateFormats.hhmmssString);

            IsNameVisible = false;
            IsEmailVisible = false;

            GuestNamePlaceholder = AppResources.GMVGuestName;
            GuestEmailPlaceholder = AppResources.GMVGuestEmail;

            // Only the label is defaulted; SelectedGuestType stays null, so the default label
            // alone does not pass validation.
            SelectedGuestTypeLabel = FoodAndDiningAppData.DefaultGuestLabel;


            CreateVoucherCommand = new Command(async () => await CreateVoucherAction());
            // On UWP the parameter is ignored and the calendar popup opens; on other platforms the
            // parameter must be the TimePicker or DatePicker control that was tapped.
            DateAndTimePickerCommand = new Command<Object>(async (x) =>
            { 
                //UWP
                if (Device.RuntimePlatform == "UWP")
                {
                    await UWPDatePicker();
                }
                else
                {
                    DateAndTimePickerAction(x);
                }
            });

            GuestSelectCommand = new Command(GuestSelectAction);
            NameEntryFocused = new Command(NameEntryFocusedAction);
            NameEntryUnfocused = new Command(NameEntryUnfocusedAction);
            EmailEntryFocused = new Command(EmailEntryFocusedAction);
            EmailEntryUnfocused = new Command(EmailEntryUnfocusedAction);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Parses the number sent by the popup as a GuestType. Only BusinessMeeting gets the
        /// business label, and every other value gets the private label. The enum name becomes the
        /// TypeOfGuest sent to the service.
        /// </summary>
        void GuestSelection(int who)
        {
            GuestType g;
            Enum.TryParse(who.ToString(), out g);
            SelectedGuestType = g.ToString();
            if (g == GuestType.BusinessMeeting)
            {
                SelectedGuestTypeLabel = FoodAndDiningAppData.BusinessGuestLabel;
            }
            else
            {
                SelectedGuestTypeLabel = FoodAndDiningAppData.PrivateGuestLabel;
            }
        }

        /// <summary>
        /// Does nothing while CoreAppData.RgPluginWait is true. Otherwise it subscribes for the
        /// popup's reply and then shows the popup with the current label.
        /// </summary>
        private void GuestSelectAction()
        {
            if (!CoreAppData.RgPluginWait)
            {
                // Unsubscribing first keeps repeated opens from stacking handlers; stacked
                // handlers would run GuestSelection once per earlier open.
                MessagingCenter.Unsubscribe<GuestSelectionPopUp, int>(this, "SelectedGuestTypeFlag");
                MessagingCenter.Subscribe<GuestSelectionPopUp, int>(this, "SelectedGuestTypeFlag", (sender, arg) =>
                {
                    GuestSelection(arg);
                });

                //Changes of private business
                GuestSelectionPopUp guestSelectionPopUp = new GuestSelectionPopUp(SelectedGuestTypeLabel);
                // The push is not awaited, so the method returns before the popup is shown.
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(guestSelectionPopUp);
            }
        }

        /// <summary>
        /// Uses exact type matches, so a subclass of TimePicker or DatePicker matches neither
        /// branch. Exceptions are logged to analytics and not rethrown.
        /// </summary>
        private void DateAndTimePickerAction(object obj)
        {
            try
            {
                //Time_Picker
                if (obj.GetType() == typeof(TimePicker))
                {
                    TimePicker picker = (TimePicker)obj;
                    IsTimePicker = true;
                    // Unfocusing before Focus makes the native picker reopen even if the control
                    // still held focus.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (picker.IsFocused)
                        {
                            picker.Unfocus();
                        }
                        picker.Focus();
                    });

                    // DateAndTimePickerCommand sends UWP to UWPDatePicker, so from that command
                    // this check passes.
                    if (Device.RuntimePlatform != Device.UWP)
                    {
                        // Seeds the picker with the time shown in the label; if the label does not
                        // parse, the picker keeps its own time.
                        if (DateTime.TryParseExact(TimePickerLabel, DateFormats.TimeStringFormatWithSeconds, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime validFromTime))
                        {
                            var time = validFromTime.TimeOfDay;
                            picker.Time = time;
                        }

                        // A one-shot handler: it detaches itself after the first Unfocused event,
                        // so each open leaves exactly one handler attached.
                        EventHandler<FocusEventArgs> handler = null;
                        handler = (E, S) =>
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                TimeSpan time = picker.Time;
                                // Adds the TimeSpan to today's date only so DateTime format
                                // strings can be used; the date part is not kept.
                                var result = DateTime.Today + time;
                                TimePickerLabel = result.ToString(DateFormats.TimeStringFormatWithSeconds);
                                _VoucherTime = result.ToString(DateFormats.hhmmssString);
                                IsTimePicker = false;
                            });
                            picker.Unfocused -= handler;
                        };

                        picker.Unfocused += handler;
                    }
                }
                
                //Date Picker
                if (obj.GetType() == typeof(DatePicker))
                {
                    DatePickerAction(obj);
                }

            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Opens the date picker the same way the time picker is opened. On close it writes the
        /// display label and _VoucherDate, and then clears IsDatePicker.
        /// </summary>
        private void DatePickerAction(object obj) {
            DatePicker picker = (DatePicker)obj;
            IsDatePicker = true;
            Device.BeginInvokeOnMainThread(() =>
            {
                if (picker.IsFocused)
                {
                    picker.Unfocus();
                }
                picker.Focus();
            });

            if (Device.RuntimePlatform != Device.UWP)
            {
                // Bounds are set only when the current label parses; e.g. _calendarDate D gives a
                // range from D to D plus one month.
                if (DateTime.TryParseExact(DatePickerLabel, DateFormats.ddmmyyyyString, CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.None, out DateTime validFromDate))
                {
                    picker.Date = validFromDate;
                    picker.MinimumDate = _calendarDate;
                    picker.MaximumDate = _calendarDate.AddMonths(1);
                }
                EventHandler<FocusEventArgs> handler = null;
                handler = (E, S) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // The label replaces any '-' with '/', and _VoucherDate uses a separate
                        // format for the request.
                        DatePickerLabel = picker.Date.ToString(DateFormats.ddmmyyyyString).Replace("-", "/");
                        _VoucherDate = picker.Date.ToString(DateFormats.yyyymmddString);
                        IsDatePicker = false;
                    });
                    picker.Unfocused -= handler;
                };
                picker.Unfocused += handler;
            }
        }

        //uwp calendar
        private async Task UWPDatePicker()
        {
            try
            {
                if (DateTime.TryParseExact(DatePickerLabel, DateFormats.ddmmyyyyString, CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.None, out DateTime selectedDate))
                {
                    RgCalendarModel rgCalendarModels = await CoreAppData.GetInstance.RgCalendar(_calendarDate, _calendarDate.AddMonths(1), selectedDate);
                    if (rgCalendarModels.IsOK)
                    {
                        SetVisitDate(rgCalendarModels.SelectedDate);
                    }
                }
            }
            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
        }

        /// <summary>
        /// Shared result path for the UWP calendar; it writes the same label and request formats as
        /// the date picker's unfocus handler.
        /// </summary>
        private void SetVisitDate(DateTime dateResult) {
            DatePickerLabel = dateResult.Date.ToString(DateFormats.ddmmyyyyString).Replace("-", "/");
            _VoucherDate = dateResult.Date.ToString(DateFormats.yyyymmddString);
            IsDatePicker = false;
        }

        /// <summary>
        /// The name is required after trimming, so a name of only spaces fails; the email is
        /// checked only once the name passes. Only the first failure shows a toast.
        /// </summary>
        bool CreateVoucherValidation()
        {
            bool valid = false;

            if (GuestName.Trim() != string.Empty)
            {
                valid = EmailVerification(GuestEmailID);
            }
            else
            {
                valid = false;
                CoreAppData.GetInstance.InvokeToast(AppResources.GuestNameCannotBeEmpty);
            }
            return valid;
        }

        /// <summary>
        /// Email is optional: an empty string returns true without a check, and a non-empty value
        /// must pass CoreAppData.VerifyEmail.
        /// </summary>
        bool EmailVerification(string emailID)
        {
            if (emailID != string.Empty)
            {
                if (CoreAppData.GetInstance.VerifyEmail(emailID))
                {
                    return true;
                }
                else
                {
                    CoreAppData.GetInstance.InvokeToast(AppResources.EnterValidEmailID);
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks only that a guest type was chosen, not which one.
        /// </summary>
        private bool ValidateGuestType() {
            bool isValid = false;
            if (SelectedGuestType != null)
            {
                isValid = true;
            }
            else {
                CoreAppData.GetInstance.InvokeToast(AppResources.PleaseSelectGuestType);
            }
            return isValid;
        }

        /// <summary>
        /// Runs only when _isNavigated is clear. Checks name and email, then guest type, then
        /// connectivity, and only then posts. On the success path _isNavigated stays set until the
        /// next OnNavigatedTo.
        /// </summary>
        async Task CreateVoucherAction()
        {
            if(!_isNavigated)
            {
                _isNavigated = true;
                // The && short-circuits, so the guest-type toast appears only after name and email
                // pass.
                if (CreateVoucherValidation() && ValidateGuestType())
                {
                    if (Xamarin.Essentials.Connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet) {
                        try
                        {
                            IsBusy = true;
                           //Service part
                           GenerateVoucherPostModel result = new GenerateVoucherPostModel
                            {
                                Date = _VoucherDate + " " + _VoucherTime,
                                TypeOfGuest = SelectedGuestType,
                                GuestName = GuestName,
                                GuestEmailID = GuestEmailID
                            };
                            GenerateVoucherPostModel response = await _FoodAndDiningServices.CreateGuestVoucher(result);
                            await CreateVoucherResponse(response);
                        }
                        catch (Exception ex)
                        {
                            // Clearing the flag lets the user tap create again after an exception.
                            _isNavigated = false;
                            AnalyticsSingleton.GetInstance.Analyze(ex);
                        }
                        finally
                        {
                            IsBusy = false;
                        }
                    }
                    else
                    {
                        _isNavigated = false;
                        CoreAppData.GetInstance.NoConnectivityAlert();
                    }
                }
                else {
                    _isNavigated = false;
                }
            }
        }

        /// <summary>
        /// On success it shows a toast and navigates to today's list if the voucher date is the
        /// current day, or to the upcoming list otherwise. On failure it clears the guard and shows
        /// the server's message.
        /// </summary>
        async Task CreateVoucherResponse(GenerateVoucherPostModel response)
        {
            if (response.Code == HttpResponseCode.Instance.Success)
            {
                CoreAppData.GetInstance.InvokeToast(AppResources.VoucherCreated);

                // If _VoucherDate does not parse, no navigation happens even after a successful
                // create.
                if (DateTime.TryParseExact(_VoucherDate, DateFormats.yyyymmddString, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime startDate))
                {
                    if (startDate.Date == DateTime.Now.Date)
                    {
                        await NavigationService.NavigateAsync(NavigationData.MyTodayVouchersPagePath);
                    }
                    else
                    {
                        await NavigationService.NavigateAsync(NavigationData.MyUcomingVouchersPagePath);
                    }
                }
            }
            else
            {
                _isNavigated = false;
                CoreAppData.GetInstance.InvokeToast(response.Message);
            }
        }

        /// <summary>
        /// Hides the placeholder and shows the floating label while the name entry has focus; the
        /// change is dispatched to the main thread.
        /// </summary>
        void NameEntryFocusedAction()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                IsNameVisible = true;
                GuestNamePlaceholder = string.Empty;
            });
        }

        /// <summary>
        /// Restores the placeholder only when the name is empty; a typed name keeps the label
        /// visible.
        /// </summary>
        void NameEntryUnfocusedAction()
        {
            if (GuestName == string.Empty)
            {
                IsNameVisible = false;
                GuestNamePlaceholder = AppResources.GMVGuestName;
            }
            else
            {
                IsNameVisible = true;
                GuestNamePlaceholder = string.Empty;
            }
        }

        /// <summary>
        /// Same focus behaviour as the name entry, for the email field.
        /// </summary>
        void EmailEntryFocusedAction()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                IsEmailVisible = true;
                GuestEmailPlaceholder = string.Empty;
            });
        }

        /// <summary>
        /// Restores the email placeholder only when the email is empty.
        /// </summary>
        void EmailEntryUnfocusedAction()
        {
            if (GuestEmailID == string.Empty)
            {
                IsEmailVisible = false;
                GuestEmailPlaceholder = AppResources.GMVGuestEmail;
            }
            else
            {
                IsEmailVisible = true;
                GuestEmailPlaceholder = string.Empty;
            }
        }

        /// <summary>
        /// Clears the create guard on every arrival. Sets the window start to now when
        /// CanCreateMealVoucher is true, or to now plus one day when it is false, and preselects
        /// that start date. When the key is absent, none of the date fields are set.
        /// </summary>
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            _isNavigated = false;
            if (parameters.ContainsKey("CanCreateMealVoucher"))
            {
                if ((bool)parameters["CanCreateMealVoucher"])
                {
                    _calendarDate = DateTime.Now;
                    DatePickerLabel = DateTime.Now.ToString(DateFormats.ddmmyyyyString).Replace("-", "/");
                    _VoucherDate = DateTime.Now.ToString(DateFormats.yyyymmddString);
                }
                else
                {
                    _calendarDate = DateTime.Now.AddDays(1);
                    DatePickerLabel = _calendarDate.ToString(DateFormats.ddmmyyyyString).Replace("-", "/");
                    _VoucherDate = _calendarDate.ToString(DateFormats.yyyymmddString);
                }
            }
        }

        #endregion

    }
}
