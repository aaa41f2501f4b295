/*
 * Holds the shared state and handlers for a screen that creates a commute. The commute has an
 * origin and a destination, a one-way or both-legs mode, leave times for the home and office legs,
 * a start and end date, and a row of weekday chips. Init runs from the constructor and seeds
 * today's dates, a home time of now, an office time one hour later, and the seven chips. Date
 * pickers are native controls on most platforms and a popup calendar on UWP. They keep the end
 * date from falling before the start date, then call RecurringDataUpdate, which turns the date
 * span into weekday abbreviations through GetDatesBetween and selects or disables chips to match.
 * Time pickers write an untrimmed Actual label, used to parse the time back, and a display label
 * with leading zeros removed. CommuteValidation is the read-out step: it copies the chip selection
 * into the 0/1 day fields and reports which legs use the leave-by type.
 */
using Prism.Navigation;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.ParkAndRide.Popups;
using Prism.Mvvm;
using jalvoVan.Core.Resources;
using Xamarin.Forms.Xaml;
using System.Linq;
using System.Collections.Generic;
using Xamarin.Essentials;
using jalvoVan.Core.ViewModels;
using Prism.Commands;
using jalvoVan.ParkAndRide.Models.Commute;
using Prism.Services;

namespace jalvoVan.ParkAndRide.ViewModels
{
    /// <summary>
    /// Most handlers catch every exception and pass it to the analytics singleton rather than
    /// rethrowing. The UWP picker methods, SetStartDatePicker, SetEndDatePicker,
    /// RecurringDataUpdate, GetDatesBetween and CommuteValidation have no such catch, so their
    /// exceptions reach the caller.
    /// </summary>
    public class BaseCreateViewModel : ViewModelBase
    {
        /// <summary>
        /// Set once in the constructor; being readonly, it cannot be replaced afterwards.
        /// </summary>
        public readonly IPageDialogService _pageDialogService;

        public BaseCreateViewModel(INavigationService navigationService, Services.IParkAndRideServices parkAndRideServices, IPageDialogService pageDialogService) : base(navigationService)
        {
            _pageDialogService = pageDialogService;
            // DaysList must be created before Init runs, because Init adds the seven day chips to
            // it. With the order reversed, Init would hit a null collection, its catch would
            // swallow the error, and the later label setup in Init would be skipped.
            DaysList = new ObservableCollection<DaysModel>();
            Init();
        }

        #region Private Varaible
        string _commutetitle;
        /// <summary>
        /// Backing store for TimeHomeLabel, declared as an auto-property rather than a field; it
        /// holds the display text after leading zeros are trimmed.
        /// </summary>
        string _timeHomeLabel { get; set; }
        /// <summary>
        /// Backing store for TimeOfficeLabel; it is public, so code that writes it directly
        /// bypasses the change notification raised by TimeOfficeLabel.
        /// </summary>
        public string _timeOfficeLabel { get; set; }
        string _fromLocationString;
        string _toLocationString;
        string _buildingDetails;
        string _location;
        bool _isSelectedCommuteSwitch;
        bool _isHomeOptionVisibility;
        bool _isOfficeOptionVisibility;
        bool _enableTimePickerHomeCommand;
        bool _startDatePickerOffice;
        bool _endDatePickerOffice;
        string _startDateHomeLabel;
        string _endDateHomeLabel;
        bool _enableTimePickerOfficeCommand;
        bool _isEnableNotification;
        bool _isSelectedCarpoolSuggestionsSwitch;
        bool _isSelectedRecurringSwitch;
        bool _isRecurringDays;
        string _notificationTitle;
        double _notificationOpacity;
        string _routeTitleLength;
        string _homeAddressLength;
        ObservableCollection<DaysModel> _daysList;
        string _commuteTitlePlaceholder;
        bool _isNameVisible = false;
        bool _isHomeNameVisible = false;
        string _homeTitlePlaceholder;
        /// <summary>
        /// Both minimum dates stay at default(DateTime) until assigned. StartRideMinimumDate is
        /// never assigned in this class, so the UWP start calendar receives that default as its
        /// lower bound.
        /// </summary>
        DateTime _startRideMinimumDate;
        DateTime _endRideMinimumDate;
        DateTime _startDate;
        DateTime _endDate;
        #endregion

        #region Setter | Getter

        /// <summary>
        /// Untrimmed time text in the TimeStringFormatWithSeconds format. The time pickers parse
        /// this value back with TryParseExact, because the trimmed display label may no longer
        /// match the format.
        /// </summary>
        public string ActualTimeHomeLabel { get; set; }
        public string ActualTimeOfficeLabel { get; set; }
        /// <summary>
        /// Each day flag is 1 when that day's chip is selected and 0 otherwise. CommuteValidation
        /// fills them from DaysList; until it runs they are all 0.
        /// </summary>
        public int DaySundayActive { get; set; }
        public int DayMondayActive { get; set; }
        public int DayTuesdayActive { get; set; }
        public int DayWednesdayActive { get; set; }
        public int DayThursdayActive { get; set; }
        public int DayFridayActive { get; set; }
        public int DaySaturdayActive { get; set; }

        /// <summary>
        /// Chooses the branch in RecurringDataUpdate. When false, a date change replaces the chip
        /// selection outright; when true, existing selections inside the new range are kept,
        /// subject to isFromPicker.
        /// </summary>
        public bool IsEdit { get; set; }

        /// <summary>
        /// These plain setters raise PropertyChanged on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        public string CommuteTitlePlaceholder
        {
            get => this._commuteTitlePlaceholder;
            set
            {
                this._commuteTitlePlaceholder = value;
                RaisePropertyChanged("CommuteTitlePlaceholder");
            }
        }
        public bool IsNameVisible
        {
            get => this._isNameVisible;
            set
            {
                this._isNameVisible = value;
                RaisePropertyChanged("IsNameVisible");
            }
        }
        public bool IsHomeNameVisible
        {
            get => this._isHomeNameVisible;
            set
            {
                this._isHomeNameVisible = value;
                RaisePropertyChanged("IsHomeNameVisible");
            }
        }

        public string HomeTitlePlaceholder
        {
            get => this._homeTitlePlaceholder;
            set
            {
                this._homeTitlePlaceholder = value;
                RaisePropertyChanged("HomeTitlePlaceholder");
            }
        }

        /// <summary>
        /// SetProperty already notifies when the value changes. The explicit RaisePropertyChanged
        /// after it means listeners hear this name on every set, changed or not, and twice when it
        /// changed.
        /// </summary>
        public string NotificationTitle
        {
            get => this._notificationTitle;
            set
            {
                SetProperty(ref _notificationTitle, value);
                RaisePropertyChanged("NotificationTitle");
            }
        }

        public string RouteTitleLength
        {
            get => this._routeTitleLength;
            set
            {
                SetProperty(ref _routeTitleLength, value);
                RaisePropertyChanged("RouteTitleLength");
            }
        }

        public string HomeAddressLength
        {
            get => this._homeAddressLength;
            set
            {
                SetProperty(ref _homeAddressLength, value);
                RaisePropertyChanged("HomeAddressLength");
            }
        }



        /// <summary>
        /// Setting the title also refreshes the character counter; a null title leaves the counter
        /// at its previous text.
        /// </summary>
        public string CommuteTitle
        {
            get => this._commutetitle;
            set
            {
                SetProperty(ref _commutetitle, value);
                if (CommuteTitle != null)
                {
                    // The counter shows the length against a fixed 50, for example "Morning" gives
                    // "7 / 50".
                    RouteTitleLength = _commutetitle.Length.ToString() + " / " + 50;
                }
                RaisePropertyChanged("CommuteTitle");
            }
        }
        public string FromLocationString
        {
            get => this._fromLocationString;
            set
            {
                _fromLocationString = value;
                RaisePropertyChanged("FromLocationString");
            }
        }

        public string ToLocationString
        {
            get => this._toLocationString;
            set
            {
                _toLocationString = value;
                RaisePropertyChanged("ToLocationString");
            }
        }

        public string BuildingDetails
        {
            get => this._buildingDetails;
            set
            {
                this._buildingDetails = value;
                // Same counter pattern as CommuteTitle with a limit of 100, for example a
                // 12-character address gives "12 / 100"; null leaves the counter unchanged.
                if (BuildingDetails != null)
                {
                    HomeAddressLength = _buildingDetails.Length.ToString() + " / " + 100;
                }

                RaisePropertyChanged("BuildingDetails");
            }
        }

        public string Location
        {
            get => this._location;
            set
            {
                _location = value;
                RaisePropertyChanged("Location");
            }
        }

        /// <summary>
        /// Display text for the home leave time, with leading zeros trimmed; ActualTimeHomeLabel
        /// keeps the full formatted value.
        /// </summary>
        public string TimeHomeLabel
        {
            get
            {
                return this._timeHomeLabel;
            }
            set
            {
                this._timeHomeLabel = value;
                RaisePropertyChanged("TimeHomeLabel");
            }
        }

        public string TimeOfficeLabel
        {
            get
            {
                return this._timeOfficeLabel;
            }
            set
            {
                this._timeOfficeLabel = value;
                RaisePropertyChanged("TimeOfficeLabel");
            }
        }

        public string StartDateHomeLabel
        {
            get
            {
                return this._startDateHomeLabel;
            }
            set
            {
                this._startDateHomeLabel = value;
                RaisePropertyChanged("StartDateHomeLabel");
            }
        }

        public string EndDateHomeLabel
        {
            get
            {
                return this._endDateHomeLabel;
            }
            set
            {
                this._endDateHomeLabel = value;
                RaisePropertyChanged("EndDateHomeLabel");
            }
        }

        /// <summary>
        /// Despite the name, this is a bool flag rather than a command. OnTimePickerHomeAction sets
        /// it true when the picker opens, and SetHomeTime sets it false once a time is written
        /// back.
        /// </summary>
        public bool EnableTimePickerHomeCommand
        {
            get
            {
                return this._enableTimePickerHomeCommand;
            }
            set
            {
                this._enableTimePickerHomeCommand = value;
                RaisePropertyChanged("EnableTimePickerHomeCommand");
            }
        }

        /// <summary>
        /// Set true when the native start date picker opens; nothing in this class sets it back to
        /// false.
        /// </summary>
        public bool StartDatePickerOffice
        {
            get
            {
                return this._startDatePickerOffice;
            }
            set
            {
                this._startDatePickerOffice = value;
                RaisePropertyChanged("StartDatePickerOffice");
            }
        }

        /// <summary>
        /// Set true when the native end date picker opens; like the start flag, it is never reset
        /// here.
        /// </summary>
        public bool EndDatePickerOffice
        {
            get
            {
                return this._endDatePickerOffice;
            }
            set
            {
                this._endDatePickerOffice = value;
                RaisePropertyChanged("EndDatePickerOffice");
            }
        }

        public bool EnableTimePickerOfficeCommand
        {
            get
            {
                return this._enableTimePickerOfficeCommand;
            }
            set
            {
                this._enableTimePickerOfficeCommand = value;
                RaisePropertyChanged("EnableTimePickerOfficeCommand");
            }
        }

        public bool IsEnableNotification
        {
            get => this._isEnableNotification;
            set
            {
                SetProperty(ref _isEnableNotification, value);
                RaisePropertyChanged("IsEnableNotification");
            }
        }
        /// <summary>
        /// True means both the home and office legs are used. OnSwitch, CommuteSwitchAction and
        /// CommuteValidation all branch on it to decide which time options are shown and which legs
        /// get a commute type.
        /// </summary>
        public bool IsSelectedCommuteSwitch
        {
            get => this._isSelectedCommuteSwitch;
            set
            {
                SetProperty(ref _isSelectedCommuteSwitch, value);
                RaisePropertyChanged("IsSelectedPublicSwitch");
            }
        }

        public bool HomeOptionVisibility
        {
            get => this._isHomeOptionVisibility;
            set
            {
                SetProperty(ref _isHomeOptionVisibility, value);
                RaisePropertyChanged("HomeOptionVisibility");
            }
        }

        public bool OfficeOptionVisibility
        {
            get => this._isOfficeOptionVisibility;
            set
            {
                SetProperty(ref _isOfficeOptionVisibility, value);
                RaisePropertyChanged("HomeOptionVisibility");
            }
        }
        public bool IsSelectedCarpoolSuggestionsSwitch
        {
            get => this._isSelectedCarpoolSuggestionsSwitch;
            set
            {
                SetProperty(ref _isSelectedCarpoolSuggestionsSwitch, value);
                RaisePropertyChanged("IsSelectedCarpoolSuggestionsSwitch");
            }
        }

        public bool IsRecurringDays
        {
            get => this._isRecurringDays;
            set
            {
                SetProperty(ref _isRecurringDays, value);
                RaisePropertyChanged("IsRecurringDays");
            }
        }

        public bool IsSelectedRecurringSwitch
        {
            get => this._isSelectedRecurringSwitch;
            set
            {
                SetProperty(ref _isSelectedRecurringSwitch, value);
                RaisePropertyChanged("ISelectedRecurringSwitch");
            }
        }


        /// <summary>
        /// Unlike the other setters, this one raises PropertyChanged only when the value actually
        /// changes.
        /// </summary>
        public double NotificationOpacity
        {
            get => this._notificationOpacity;
            set
            {
                if (_notificationOpacity != value)
                {
                    this._notificationOpacity = value;
                    RaisePropertyChanged("NotificationOpacity");
                }
            }
        }

        /// <summary>
        /// Filled by Init with seven chips, Sunday first. RecurringDataUpdate, SelectDayAction and
        /// CommuteValidation read or restyle these chips but never add or remove them.
        /// </summary>
        public ObservableCollection<DaysModel> DaysList
        {
            get => this._daysList;
            set
            {
                this._daysList = value;
                RaisePropertyChanged("DaysList");
            }
        }

        /// <summary>
        /// On UWP no change notification is raised, so a bound control is not told of the new
        /// value. The UWP path instead reads the minimum dates directly when it opens the popup
        /// calendar.
        /// </summary>
        public DateTime StartRideMinimumDate
        {
            get => this._startRideMinimumDate;
            set
            {
                this._startRideMinimumDate = value;
                if (Device.RuntimePlatform != "UWP")
                {
                    RaisePropertyChanged("StartRideMinimumDate");
                }
            }
        }

        public DateTime EndRideMinimumDate
        {
            get => this._endRideMinimumDate;
            set
            {
                this._endRideMinimumDate = value;
                if (Device.RuntimePlatform != "UWP")
                {
                    RaisePropertyChanged("EndRideMinimumDate");
                }
            }
        }

        /// <summary>
        /// SetProperty raises PropertyChanged with the caller's name, but only when the date
        /// actually changes.
        /// </summary>
        public DateTime StartRideDate
        {
            get => this._startDate;
            set
            {
                SetProperty(ref _startDate, value);
            }
        }

        public DateTime EndRideDate
        {
            get => this._endDate;
            set
            {
                SetProperty(ref _endDate, value);
            }
        }

        #endregion

        #region ICommand
        /// <summary>
        /// These three commands are assigned in Init; their private setters keep them from being
        /// replaced outside this class.
        /// </summary>
        public ICommand NotificationCancelCommand { get; private set; }
        public ICommand CommuteSwitchCommand { get; private set; }
        public ICommand SelectDayCommand { get; private set; }

        /// <summary>
        /// Expression-bodied, so every read of these properties builds a new DelegateCommand
        /// instance.
        /// </summary>
        public DelegateCommand OnSwitchCommand => new DelegateCommand(OnSwitch);
        public DelegateCommand<object> OnTimePickerHomeCommand => new DelegateCommand<object>(OnTimePickerHomeAction);
        /// <summary>
        /// UWP opens the popup calendar, with no use for the parameter. Other platforms expect the
        /// parameter to be the DatePicker control itself.
        /// </summary>
        public DelegateCommand<object> OnStartDatePickerCommand => new DelegateCommand<object>(async x =>
        {
            if (Device.RuntimePlatform == "UWP")
            {
                await UWP_StartDatePickerAction();
            }
            else
            {
                OnStartDatePickerAction(x);
            }
        });

        public DelegateCommand<object> OnEndDatePickerCommand => new DelegateCommand<object>(async x =>
        {
            if (Device.RuntimePlatform == "UWP")
            {
                await UWP_EndDatePickerAction();
            }
            else
            {
                OnEndDatePickerAction(x);
            }
        });
        public DelegateCommand<object> OnTimePickerOfficeCommand => new DelegateCommand<object>(OnTimePickerOfficeAction);
        public ICommand RecurringSwitchEnableCommand { get; private set; }
        #endregion

        #region Initialization
        public void Init()
        {
            try
            {
                // Both date labels start as today's date in the ddmmyyyyString format, with any
                // dashes replaced by slashes.
                StartDateHomeLabel = DateTime.Now.ToString(DateConstants.DateFormats.ddmmyyyyString).Replace("-", "/");
                EndDateHomeLabel = DateTime.Now.ToString(DateConstants.DateFormats.ddmmyyyyString).Replace("-", "/");
                // Calls NotificationCancelAction with its default empty navUri, so confirming the
                // dialog always goes back, including on UWP.
                NotificationCancelCommand = new Command<object>((x) =>
                {
                    NotificationCancelAction(x);
                });

                CommuteSwitchCommand = new Command(CommuteSwitchAction);
                SelectDayCommand = new Command<DaysModel>(SelectDayAction);
                // Initial form state: the notification is fully opaque and enabled, and both legs
                // are selected, so both time options are visible.
                NotificationOpacity = 1;
                IsEnableNotification = true;
                HomeOptionVisibility = OfficeOptionVisibility = true;
                IsSelectedCommuteSwitch = true;
                if (FromLocationString == AppResources.HomeTitle)
                {
                    HomeOptionVisibility = true;
                }
                else
                {
                    HomeOptionVisibility = true;
                    OfficeOptionVisibility = true;
                }
                // Chip names must match the three-letter uppercase abbreviations from
                // GetDatesBetween; otherwise RecurringDataUpdate and CommuteValidation cannot find
                // the chips. Every chip starts unselected.
                DaysList.Add(new DaysModel { Name = "SUN", BackgroundColor = Color.White, BorderColor = Color.FromHex("555555"), TextColor = Color.FromHex("252525") });
                DaysList.Add(new DaysModel { Name = "MON", BackgroundColor = Color.White, BorderColor = Color.FromHex("555555"), TextColor = Color.FromHex("252525") });
                DaysList.Add(new DaysModel { Name = "TUE", BackgroundColor = Color.White, BorderColor = Color.FromHex("555555"), TextColor = Color.FromHex("252525") });
                DaysList.Add(new DaysModel { Name = "WED", BackgroundColor = Color.White, BorderColor = Color.FromHex("555555"), TextColor = Color.FromHex("252525") });
                DaysList.Add(new DaysModel { Name = "THU", BackgroundColor = Color.White, BorderColor = Color.FromHex("555555"), TextColor = Color.FromHex("252525") });
                DaysList.Add(new DaysModel { Name = "FRI", BackgroundColor = Color.White, BorderColor = Color.FromHex("555555"), TextColor = Color.FromHex("252525") });
                DaysList.Add(new DaysModel { Name = "SAT", BackgroundColor = Color.White, BorderColor = Color.FromHex("555555"), TextColor = Color.FromHex("252525") });


                // The home time defaults to now and the office time to one hour later. The Actual
                // labels keep the full formatted text, while the display labels lose any leading
                // '0' characters; TrimStart removes every leading zero, not just the first.
                ActualTimeHomeLabel= TimeHomeLabel = DateTime.Now.ToString(DateConstants.DateFormats.TimeStringFormatWithSeconds);
                TimeHomeLabel = TimeHomeLabel.TrimStart(new Char[] { '0' });
                ActualTimeOfficeLabel= TimeOfficeLabel = DateTime.Now.AddHours(1).ToString(DateConstants.DateFormats.TimeStringFormatWithSeconds);
                TimeOfficeLabel = TimeOfficeLabel.TrimStart(new Char[] { '0' });
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        #endregion

        /// <summary>
        /// Copies the recurring switch state into IsRecurringDays, which controls whether the day
        /// chips are shown as active.
        /// </summary>
        void RecurringSwitchEnableAction()
        {
            try
            {
                IsRecurringDays = IsSelectedRecurringSwitch;
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        #region private Methods
        /// <summary>
        /// Swaps the origin and destination, then sets which time options are visible and, when
        /// both legs are used, resets both times. The leg that starts at the new origin gets now,
        /// and the other leg gets now plus one hour.
        /// </summary>
        public void OnSwitch()
        {
            try
            {
                string fromString = FromLocationString;
                FromLocationString = ToLocationString;
                ToLocationString = fromString;

                // A destination of home means the trip now starts at the office. With both legs
                // selected, the office time becomes now and the home time becomes one hour later.
                if (ToLocationString == AppResources.HomeTitle)
                {
                    if (IsSelectedCommuteSwitch)
                    {
                        HomeOptionVisibility = true;
                        OfficeOptionVisibility = true;
                        TimeOfficeLabel = ActualTimeOfficeLabel = DateTime.Now.ToString(DateConstants.DateFormats.TimeStringFormatWithSeconds);
                        TimeOfficeLabel = TimeOfficeLabel.TrimStart(new Char[] { '0' });
                        TimeHomeLabel = ActualTimeHomeLabel = DateTime.Now.AddHours(1).ToString(DateConstants.DateFormats.TimeStringFormatWithSeconds);
                        TimeHomeLabel = TimeHomeLabel.TrimStart(new Char[] { '0' });
                    }
                    else
                    {
                        // For a one-way trip toward home, only the office leave-time option is
                        // shown.
                        OfficeOptionVisibility = true;
                        HomeOptionVisibility = false;
                    }

                }

                else
                {
                    // Any other destination is treated as starting from home, so the home time
                    // becomes now and the office time becomes now plus one hour.
                    if (IsSelectedCommuteSwitch)
                    {
                        HomeOptionVisibility = true;
                        OfficeOptionVisibility = true;
                        TimeOfficeLabel = ActualTimeOfficeLabel = DateTime.Now.AddHours(1).ToString(DateConstants.DateFormats.TimeStringFormatWithSeconds);
                        TimeOfficeLabel = TimeOfficeLabel.TrimStart(new Char[] { '0' });
                        TimeHomeLabel = ActualTimeHomeLabel = DateTime.Now.ToString(DateConstants.DateFormats.TimeStringFormatWithSeconds);
                        TimeHomeLabel = TimeHomeLabel.TrimStart(new Char[] { '0' });
                    }
                    else
                    {
                        HomeOptionVisibility = true;
                        OfficeOptionVisibility = false;
                    }

                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Responds to the one-way or both-legs switch. The parameter is ignored; the method reads
        /// IsSelectedCommuteSwitch, which binding has already updated.
        /// </summary>
        public void CommuteSwitchAction(object obj)
        {
            try
            {
                if (IsSelectedCommuteSwitch)
                {
                    HomeOptionVisibility = true;
                    OfficeOptionVisibility = true;
                    // Times are filled only when empty, so a time the user already chose survives
                    // toggling the switch off and on. Unlike Init, both empty labels get the
                    // current time here.
                    if (string.IsNullOrEmpty(TimeHomeLabel))
                    {
                        TimeHomeLabel = ActualTimeHomeLabel = DateTime.Now.ToString(DateConstants.DateFormats.TimeStringFormatWithSeconds);
                        TimeHomeLabel = TimeHomeLabel.TrimStart(new Char[] { '0' });
                    }
                    if (string.IsNullOrEmpty(TimeOfficeLabel))
                    {
                        TimeOfficeLabel = ActualTimeOfficeLabel = DateTime.Now.ToString(DateConstants.DateFormats.TimeStringFormatWithSeconds);
                        TimeOfficeLabel = TimeOfficeLabel.TrimStart(new Char[] { '0' });
                    }
                }
                else
                {
                    // For a one-way trip, only the leg that starts at FromLocationString keeps its
                    // time option.
                    HomeOptionVisibility = false;
                    OfficeOptionVisibility = false;
                    if (FromLocationString == AppResources.HomeTitle)
                    {
                        OfficeOptionVisibility = false;
                        HomeOptionVisibility = true;
                    }
                    else
                    {
                        HomeOptionVisibility = false;
                        OfficeOptionVisibility = true;
                    }
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        /// <summary>
        /// Native date-picker path. It opens the passed DatePicker, seeds it from
        /// StartDateHomeLabel, and applies the choice when the picker loses focus.
        /// </summary>
        public void OnStartDatePickerAction(object obj)
        {
            try
            {
                // The exact type test means a DatePicker subclass is ignored. A null parameter
                // throws at GetType, and the catch below logs it.
                if (obj.GetType() == typeof(DatePicker))
                {
                    DatePicker picker = (DatePicker)obj;
                    StartDatePickerOffice = true;
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        picker.Focus();
                    });


                    // If the label does not parse in the ddmmyyyyString format, for example after
                    // the dashes were replaced with slashes, the picker keeps its current date.
                    if (DateTime.TryParseExact(StartDateHomeLabel, DateConstants.DateFormats.ddmmyyyyString, System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat, System.Globalization.DateTimeStyles.None, out DateTime parsedDate))
                    {
                        picker.Date = parsedDate;
                    }
                    // The handler is declared as null first so the lambda can refer to itself and
                    // unsubscribe after one run. Because of this, repeated taps do not stack
                    // handlers.
                    EventHandler<FocusEventArgs> handler = null;
                    handler = (sender, args) =>
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // For example, picking the 10th while the end date is the 8th sets
                            // start to the 10th, raises the end minimum to the 10th, and moves the
                            // end date to the 10th as well.
                            StartRideDate = EndRideMinimumDate = picker.Date;
                            StartDateHomeLabel = picker.Date.ToString(DateConstants.DateFormats.ddmmyyyyString).Replace("-", "/");
                            if (EndRideDate < StartRideDate)
                            {
                                EndRideDate = picker.Date;
                                EndDateHomeLabel = picker.Date.ToString(DateConstants.DateFormats.ddmmyyyyString).Replace("-", "/");
                            }
                            // If the picked start is before today, the end minimum, the end date
                            // and the end label are all reset to today. The start date itself is
                            // not clamped.
                            if (EndRideMinimumDate.Date < DateTime.Now.Date)
                            {
                                EndRideMinimumDate = DateTime.Now;
                                EndRideDate = DateTime.Now;
                                EndDateHomeLabel = DateTime.Now.ToString(DateConstants.DateFormats.ddmmyyyyString).Replace("-", "/");
                            }
                            // Refreshes the chips for the new range, treating the change as coming
                            // from a picker so chips in range become selected.
                            RecurringDataUpdate(true);
                        });
                        picker.Unfocused -= handler;
                    }; 
                    picker.Unfocused += handler;
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }

        }
        /// <summary>
        /// UWP path. The popup calendar offers dates from StartRideMinimumDate up to three months
        /// from now, starting at the parsed label date. If the label fails to parse, no calendar
        /// opens, and there is no catch here.
        /// </summary>
        public async Task UWP_StartDatePickerAction()
        {
            if (DateTime.TryParseExact(StartDateHomeLabel, DateConstants.DateFormats.ddmmyyyyString, System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat, System.Globalization.DateTimeStyles.None, out DateTime parsedDate))
            {
                var isSuccess = await CoreAppData.GetInstance.RgCalendar(StartRideMinimumDate, DateTime.Now.AddMonths(3), parsedDate);
                if(isSuccess.IsOK)
                {
                    SetStartDatePicker(isSuccess.SelectedDate);
                }

            }
        }

        /// <summary>
        /// Applies a start date with the same rules as the native Unfocused handler. The time part
        /// is stripped with .Date, and the work runs on the main thread.
        /// </summary>
        public void SetStartDatePicker(DateTime dateSelected)
        {
            Device.BeginInvokeOnMainThread(() =>
                         {
                             StartRideDate = EndRideMinimumDate = dateSelected.Date;
                             StartDateHomeLabel = dateSelected.Date.ToString(DateConstants.DateFormats.ddmmyyyyString).Replace("-", "/");
                             if (EndRideDate < StartRideDate)
                             {
                                 EndRideDate = dateSelected.Date;
                                 EndDateHomeLabel = dateSelected.Date.ToString(DateConstants.DateFormats.ddmmyyyyString).Replace("-", "/");
                             }
                             if (EndRideMinimumDate.Date < DateTime.Now.Date)
                             {
                                 EndRideMinimumDate = DateTime.Now;
                                 EndRideDate = DateTime.Now;
                                 EndDateHomeLabel = DateTime.Now.ToString(DateConstants.DateFormats.ddmmyyyyString).Replace("-", "/");
                             }
                             RecurringDataUpdate(true);
                         });
        }

        /// <summary>
        /// Native end date path. It follows the same one-shot focus-handler pattern as the start
        /// picker, but applies no comparison with the start date; the picked date is used as is.
        /// </summary>
        public void OnEndDatePickerAction(object obj)
        {
            try
            {
                if (obj.GetType() == typeof(DatePicker))
                {
                    DatePicker picker = (DatePicker)obj;
                    EndDatePickerOffice = true;
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        picker.Focus();
                    });
                    if (DateTime.TryParseExact(EndDateHomeLabel, DateConstants.DateFormats.ddmmyyyyString, System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat, System.Globalization.DateTimeStyles.None, out DateTime parsedDate))
                    {
                        picker.Date = parsedDate;
                    }
                    EventHandler<FocusEventArgs> handler = null;
                    handler = (sender, args) =>
                      {
                          Device.BeginInvokeOnMainThread(() =>
                          {
                              EndRideDate = picker.Date;
                              EndDateHomeLabel = picker.Date.ToString(DateConstants.DateFormats.ddmmyyyyString).Replace("-", "/");
                              RecurringDataUpdate(true);
                          });
                          picker.Unfocused -= handler;
                      };
                    picker.Unfocused += handler;
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        /// <summary>
        /// The lower bound is EndRideMinimumDate, which the start handlers raise to the chosen
        /// start date, so the UWP calendar cannot offer an end date before the start.
        /// </summary>
        public async Task UWP_EndDatePickerAction()
        {
            if (DateTime.TryParseExact(EndDateHomeLabel, DateConstants.DateFormats.ddmmyyyyString, System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat, System.Globalization.DateTimeStyles.None, out DateTime parsedDate))
            {
                var isSuccess = await CoreAppData.GetInstance.RgCalendar(EndRideMinimumDate, DateTime.Now.AddMonths(3), parsedDate);
                if (isSuccess.IsOK)
                {
                    SetEndDatePicker(isSuccess.SelectedDate);
                }
            }
        }

        /// <summary>
        /// Sets the end date and label without checking them against the start date, then refreshes
        /// the chips as a picker change.
        /// </summary>
        public void SetEndDatePicker(DateTime dateSelected)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                EndRideDate = dateSelected.Date;
                EndDateHomeLabel = dateSelected.Date.ToString(DateConstants.DateFormats.ddmmyyyyString).Replace("-", "/");
                RecurringDataUpdate(true);
            });
        }
        /// <summary>
        /// Recomputes recurrence and chip state from StartRideDate and EndRideDate. Every call in
        /// this class passes isFromPicker as true.
        /// </summary>
        public void RecurringDataUpdate(bool isFromPicker)
        {
            List<string> datesCollection = GetDatesBetween(StartRideDate, EndRideDate);
            // More than two dates turns recurrence on. For example, Monday to Wednesday gives MON,
            // TUE, WED, so the count is 3 and recurrence is on; a same-day or two-day range turns
            // it off.
            if (datesCollection.Count > 2)
            {
                IsRecurringDays = true;
                IsSelectedRecurringSwitch = true;
            }
            else
            {
                IsRecurringDays = false;
                IsSelectedRecurringSwitch = false;
            }
            if (!IsEdit)
            {
                // New commute: every chip is reset to the disabled look, then exactly the weekdays
                // inside the range are enabled and selected.
                foreach (DaysModel item in DaysList)
                {
                    item.IsSelected = false;
                    item.BackgroundColor = Color.White;
                    item.BorderColor = Color.FromHex("B3B3B3");
                    item.TextColor = Color.FromHex("555555");
                    item.DayEnabled = false;
                    if (datesCollection.Contains(item.Name))
                    {
                        item.IsSelected = true;
                        item.BackgroundColor = Color.FromHex("6699FF");
                        item.BorderColor = Color.FromHex("6699FF");
                        item.TextColor = Color.White;
                        item.DayEnabled = true;
                    }
                }
            }
            else
            {
                // Edit mode: chips inside the range are enabled, and chips outside it are disabled
                // and deselected.
                foreach (DaysModel item in DaysList)
                {
                    if (datesCollection.Contains(item.Name))
                    {
                        item.DayEnabled = true;
                        // From a picker, every in-range chip becomes selected. Otherwise each chip
                        // keeps its IsSelected value and only its colours are refreshed to match.
                        if (isFromPicker)
                        {
                            item.BackgroundColor = Color.FromHex("6699FF");
                            item.BorderColor = Color.FromHex("6699FF");
                            item.TextColor = Color.White;
                            item.IsSelected = true;
                        }
                        else
                        {
                            if (item.IsSelected)
                            {
                                item.BackgroundColor = Color.FromHex("6699FF");
                                item.BorderColor = Color.FromHex("6699FF");
                                item.TextColor = Color.White;
                            }
                            else
                            {
                                item.BackgroundColor = Color.White;
                                item.BorderColor = Color.FromHex("555555");
                                item.TextColor = Color.FromHex("252525");
                            }
                        }
                    }
                    else
                    {
                        item.BackgroundColor = Color.White;
                        item.BorderColor = Color.FromHex("B3B3B3");
                        item.TextColor = Color.FromHex("555555");
                        item.DayEnabled = false;
                        item.IsSelected = false;
                    }
                }
            }
        }
        /// <summary>
        /// Returns one three-letter uppercase weekday name per calendar day from start to end
        /// inclusive. The list is empty when start is after end, and repeats names when the range
        /// is longer than seven days.
        /// </summary>
        public List<string> GetDatesBetween(DateTime startDate, DateTime endDate)
        {
            List<string> days = new List<string>();

            // The loop compares only the .Date parts, so the time of day on either argument does
            // not change the number of entries.
            for (DateTime date = startDate; date.Date <= endDate.Date; date = date.AddDays(1))
            {
                string day = date.DayOfWeek.ToString();
                // DayOfWeek.ToString gives English names, so Wednesday becomes "WED", matching the
                // chip names.
                days.Add(day.Substring(0, 3).ToUpper());
            }

            return days;
        }

        /// <summary>
        /// Opens the home time picker, even if it is already focused, by unfocusing and then
        /// focusing it again. On platforms other than UWP, it seeds the picker from the untrimmed
        /// Actual label and writes the result back on Unfocused.
        /// </summary>
        public void OnTimePickerHomeAction(object obj)
        {
            try
            {
                if (obj.GetType() == typeof(TimePicker))
                {
                    TimePicker picker = (TimePicker)obj;
                    EnableTimePickerHomeCommand = true;

                    Device.BeginInvokeOnMainThread(() =>
                                      {
                                          if (picker.IsFocused)
                                          {
                                              picker.Unfocus();

                                          }

                                          picker.Focus();
                                      });

                    // On UWP this method only opens the picker; nothing here writes the chosen
                    // time back.
                    if (Device.RuntimePlatform != "UWP")
                    {
                        if (DateTime.TryParseExact(ActualTimeHomeLabel, DateConstants.DateFormats.TimeStringFormatWithSeconds, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime parsedDate))
                        {
                            picker.Time = parsedDate.TimeOfDay;
                        }

                        // This handler is not removed after it runs, so each call adds a further
                        // subscription. Each subscription calls SetHomeTime when the picker loses
                        // focus.
                        picker.Unfocused += (sender, args) =>
                        {
                            SetHomeTime(picker);
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Adds the picker's TimeSpan to today's date so it can be formatted with the shared time
        /// format. It updates the Actual and display labels, then clears the picker flag.
        /// </summary>
        public void SetHomeTime(TimePicker picker)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    var datetime = DateTime.Today.Add(picker.Time);
                    ActualTimeHomeLabel = TimeHomeLabel = datetime.ToString(DateConstants.DateFormats.TimeStringFormatWithSeconds);
                    TimeHomeLabel = TimeHomeLabel.TrimStart(new Char[] { '0' });
                    EnableTimePickerHomeCommand = false;
                });
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// The office counterpart of OnTimePickerHomeAction, seeded from ActualTimeOfficeLabel and
        /// written back through SetOfficeTime.
        /// </summary>
        public void OnTimePickerOfficeAction(object obj)
        {
            try
            {
                if (obj.GetType() == typeof(TimePicker))
                {
                    TimePicker picker = (TimePicker)obj;
                    EnableTimePickerOfficeCommand = true;
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (picker.IsFocused)
                        {
                            picker.Unfocus();

                        }

                        picker.Focus();
                    });
                    if (Device.RuntimePlatform != "UWP")
                    {
                        if (DateTime.TryParseExact(ActualTimeOfficeLabel, DateConstants.DateFormats.TimeStringFormatWithSeconds, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime parsedDate))
                        {
                            picker.Time = parsedDate.TimeOfDay;
                        }

                        // As with the home picker, this subscription is not removed, so repeated
                        // taps add more handlers.
                        picker.Unfocused += (sender, args) =>
                        {
                            SetOfficeTime(picker);
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Writes the chosen office time to the Actual and display labels on the main thread, then
        /// clears the office picker flag.
        /// </summary>
        public void SetOfficeTime(TimePicker picker)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    var datetime = DateTime.Today.Add(picker.Time);
                    ActualTimeOfficeLabel = TimeOfficeLabel = datetime.ToString(DateConstants.DateFormats.TimeStringFormatWithSeconds);
                    TimeOfficeLabel = TimeOfficeLabel.TrimStart(new Char[] { '0' });
                    EnableTimePickerOfficeCommand = false;
                });
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }



        /// <summary>
        /// Toggles one day chip. Its selected state is judged from BackgroundColor rather than
        /// IsSelected, so those two must stay in step wherever chips are restyled. A white chip
        /// becomes selected; any other colour becomes unselected.
        /// </summary>
        public void SelectDayAction(DaysModel obj)
        {
            try
            {
                if (obj.GetType() == typeof(DaysModel))
                {
                    DaysModel item = (DaysModel)obj;
                    if (item.BackgroundColor == Color.White)
                    {
                        item.BackgroundColor = Color.FromHex("6699FF");
                        item.BorderColor = Color.FromHex("6699FF");
                        item.TextColor = Color.White;
                        item.IsSelected = true;
                    }
                    else
                    {
                        item.BackgroundColor = Color.White;
                        item.BorderColor = Color.FromHex("555555");
                        item.TextColor = Color.FromHex("252525");
                        item.IsSelected = false;
                    }
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Asks the user to confirm leaving. On confirmation, UWP navigates to navUri when one is
        /// given; every other case goes back.
        /// </summary>
        public void NotificationCancelAction(object obj, string navUri = "")
        {
            try
            {
                // The try/catch only covers queuing this work. Exceptions thrown inside the async
                // lambda, such as navigation failures, are not caught by it.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    var confirmationPopup = new CustomDialogPopup(AppResources.CancelText, AppResources.AreYouSureExit, null, false);
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(confirmationPopup);
                    // Navigation happens only when the popup's Show task returns true.
                    if (await confirmationPopup.Show())
                    {
                        if (Device.RuntimePlatform == "UWP" && !string.IsNullOrEmpty(navUri))
                        {
                            await NavigationService.NavigateAsync(navUri);
                        }
                        else
                        {
                            await NavigationService.GoBackAsync();
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Copies chip selection into the seven day flags and returns the commute type for each
        /// leg: LeaveBy for a leg in use, empty for a leg not used. Chip names outside the seven
        /// cases leave every flag unchanged.
        /// </summary>
        public void CommuteValidation(out string fromHomeCommuteType, out string fromOfficeCommuteType)
        {
            foreach (var item in DaysList)
            {
                switch (item.Name)
                {
                    case "SUN":
                        if (item.IsSelected)
                            DaySundayActive = 1;
                        else
                            DaySundayActive = 0;
                        break;
                    case "MON":
                        if (item.IsSelected)
                            DayMondayActive = 1;
                        else
                            DayMondayActive = 0;
                        break;
                    case "TUE":
                        if (item.IsSelected)
                            DayTuesdayActive = 1;
                        else
                            DayTuesdayActive = 0;
                        break;
                    case "WED":
                        if (item.IsSelected)
                            DayWednesdayActive = 1;
                        else
                            DayWednesdayActive = 0;
                        break;
                    case "THU":
                        if (item.IsSelected)
                            DayThursdayActive = 1;
                        else
                            DayThursdayActive = 0;
                        break;
                    case "FRI":
                        if (item.IsSelected)
                            DayFridayActive = 1;
                        else
                            DayFridayActive = 0;
                        break;
                    case "SAT":
                        if (item.IsSelected)
                            DaySaturdayActive = 1;
                        else
                            DaySaturdayActive = 0;
                        break;
                }
            }
            fromHomeCommuteType = string.Empty;
            fromOfficeCommuteType = string.Empty;
            // For a one-way trip, the leg that does not start at FromLocationString gets an empty
            // type. Its time labels are cleared as a side effect, so calling this changes the
            // visible form.
            if (!IsSelectedCommuteSwitch)
            {
                if (FromLocationString == AppResources.HomeTitle)
                {
                    fromHomeCommuteType = AppResources.LeaveBy;
                    fromOfficeCommuteType = TimeOfficeLabel = ActualTimeOfficeLabel = string.Empty;

                }
                else
                {
                    fromHomeCommuteType = TimeHomeLabel = ActualTimeHomeLabel = string.Empty;
                    fromOfficeCommuteType = AppResources.LeaveBy;

                }
            }
            else
            {

                // When both legs are used, both get LeaveBy and the time labels are left as they
                // are.
                fromHomeCommuteType = fromOfficeCommuteType = AppResources.LeaveBy;
            }
            

        }

        #endregion
    }
}
