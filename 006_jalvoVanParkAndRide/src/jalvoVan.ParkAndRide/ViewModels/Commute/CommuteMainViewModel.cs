/*
 * Drives a commute planning screen. The user picks a from place and a to place (home, office, or
 * an address chosen from place-prediction lookups) and a departure date and time. The view model
 * then loads today's commute settings and a list of suggested rides from IParkAndRideServices. The
 * setters of the location strings and focus flags start lookups and reset the autocomplete panel,
 * so assigning them has side effects. Init runs on each navigation: it sets defaults and loads the
 * stored home location before the first CommuteVisibilityValidation, and every later change of
 * date, time, direction or place also ends in CommuteVisibilityValidation. Shared state lives in
 * the ParkAndRideAppData and CoreAppData singletons, and most UI work is queued with
 * Device.BeginInvokeOnMainThread.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.DateConstants;
using jalvoVan.Core.Interfaces;
using jalvoVan.Core.Resources;
using jalvoVan.ParkAndRide.Models.Carpool;
using jalvoVan.ParkAndRide.Models.Commute;
using jalvoVan.ParkAndRide.Models.Google;
using jalvoVan.ParkAndRide.Services;
using jalvoVan.ParkAndRide.ViewModels.Carpool;
using jalvoVan.ParkAndRide.Views.Commute;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace jalvoVan.ParkAndRide.ViewModels.Commute
{
    /// <summary>
    /// View model for the commute main page. Most handlers catch exceptions and pass them to
    /// AnalyticsSingleton instead of rethrowing, so a failure usually shows only as an alert or as
    /// state left unchanged.
    /// </summary>
    [SuppressMessage("ReSharper", "UnusedParameter.Local")]
    public class CommuteMainViewModel : BaseMainViewModel
    {
        /// <summary>
        /// Holds the departure time text with its leading zeros kept. OnDepartTimePicker parses it
        /// back with TimeStringFormatWithSeconds to preset the picker, while DepartTimeLabel is the
        /// trimmed copy that is shown and sent in the rides request.
        /// </summary>
        public string ActualDepartTimeLabel { get; set; }
        /// <summary>
        /// Top margin of the prediction list. FetchGoogeLocations sets 50 for the from field and
        /// 100 for the to field, and the SelectedLocation setter reads the value back to decide
        /// which field receives the chosen address.
        /// </summary>
        Thickness _autoCompleteMargin;
        public Thickness AutoCompleteMargin
        {
            get => _autoCompleteMargin;
            set
            {
                _autoCompleteMargin = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Margin of the header details block: -8 while the header is shown and 16 after
        /// HearderDetailsCommandAction has slid the header away.
        /// </summary>
        Thickness _headerDetailsMargin;
        public Thickness HeaderDetailsMargin
        {
            get => _headerDetailsMargin;
            set
            {
                _headerDetailsMargin = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Starts as the bare home title. SetHomeLocationValidation replaces it with the bracketed
        /// home label once the user's home location is known.
        /// </summary>
        string _fromLocationString = AppResources.HomeTitle;
        public string FromLocationString
        {
            get => _fromLocationString;
            set
            {
                _fromLocationString = value;
                RaisePropertyChanged();
                // Predictions are fetched only while autocomplete is enabled by focusing the
                // field, and never for the bracketed home label itself, so writing that label back
                // doesn't start a lookup of it.
                if (_isAutoCompleteEnable && !string.IsNullOrEmpty(_fromLocationString) &&
                    _fromLocationString != AppResources.HomeOpenBracket + ParkAndRideAppData.GetInstance.Location + AppResources.CloseBracket)
                {
                    FetchGoogeLocations(50, _fromLocationString, true);
                }

                // Emptying the field offers the two fixed choices, office and the bracketed home
                // label, in place of predictions.
                if (string.IsNullOrEmpty(_fromLocationString))
                {
                    GoogleLocationList = new ObservableCollection<AddressInfo>
                    {
                        new AddressInfo { Address = CoreAppData.BuildingName + AppResources.OfficeText},
                        new AddressInfo { Address = AppResources.HomeOpenBracket + ParkAndRideAppData.GetInstance.Location + AppResources.CloseBracket}
                    };
                }
            }
        }

        string _toLocationString = CoreAppData.BuildingName + AppResources.OfficeText;
        /// <summary>
        /// Fixed office label, used only to skip a prediction lookup while the to field holds it.
        /// </summary>
        readonly string _toLocation = CoreAppData.BuildingName + AppResources.OfficeText;
        public string ToLocationString
        {
            get => _toLocationString;
            set
            {
                _toLocationString = value;
                RaisePropertyChanged();
                // Same gate as the from field, except that the office label is excluded and the
                // list is placed at top margin 100, which marks it as belonging to the to field.
                if (_isAutoCompleteEnable && !string.IsNullOrEmpty(_toLocationString) && _toLocationString != _toLocation)
                {
                    FetchGoogeLocations(100, _toLocationString, false);
                }

                if (string.IsNullOrEmpty(_toLocationString))
                {
                    GoogleLocationList = new ObservableCollection<AddressInfo>
                    {
                        new AddressInfo { Address = CoreAppData.BuildingName + AppResources.OfficeText},
                        new AddressInfo { Address = AppResources.HomeOpenBracket + ParkAndRideAppData.GetInstance.Location + AppResources.CloseBracket}
                    };
                }
            }
        }

        string _prefLocText;
        public string PrefLocText
        {
            get => _prefLocText;
            set
            {
                _prefLocText = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Initialised with the construction time. Init overwrites it with the current time and
        /// trims leading zeros.
        /// </summary>
        string _departTimeLabel {get;set;} = DateTime.Now.ToString(DateFormats.TimeStringFormatWithSeconds);
        public string DepartTimeLabel
        {
            get => _departTimeLabel;
            set
            {
                _departTimeLabel = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Pixel height of the commute settings list, computed by CommuteListHeightValidation from
        /// each item's mode and title length.
        /// </summary>
        int _commuteListHeight = 0;
        public int CommuteListHeight
        {
            get => _commuteListHeight;
            set
            {
                _commuteListHeight = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Pixel height of the suggested rides list, set by GetSuggestedRides from the number of
        /// rides.
        /// </summary>
        int _suggestedRidesListHeight = 0;
        public int SuggestedRidesListHeight
        {
            get => _suggestedRidesListHeight;
            set
            {
                _suggestedRidesListHeight = value;
                RaisePropertyChanged();
            }
        }

        bool _commuteVisibility = false;
        public bool CommuteVisibility
        {
            get => _commuteVisibility;
            set
            {
                _commuteVisibility = value;
                RaisePropertyChanged();
            }
        }

        bool _suggestedRidesVisibility = false;
        public bool SuggestedRidesVisibility
        {
            get => _suggestedRidesVisibility;
            set
            {
                _suggestedRidesVisibility = value;
                RaisePropertyChanged();
            }
        }

        bool _headerVisibility = false;
        public bool HeaderVisibility
        {
            get => _headerVisibility;
            set
            {
                _headerVisibility = value;
                RaisePropertyChanged();
            }
        }

        bool _headerIconVisibility = false;
        public bool HeaderIconVisibility
        {
            get => _headerIconVisibility;
            set
            {
                _headerIconVisibility = value;
                RaisePropertyChanged();
            }
        }

        bool _isMenuVisible;
        public bool IsMenuVisible
        {
            get => _isMenuVisible;
            set => SetProperty(ref _isMenuVisible, value);
        }

        /// <summary>
        /// True when SetHomeLocationValidation finds no stored home location, and false once one is
        /// known. ProceedAction clears it before navigating to the location page.
        /// </summary>
        bool _isLocationPreferencePage;
        public bool LocationPreferencePage
        {
            get => _isLocationPreferencePage;
            set => SetProperty(ref _isLocationPreferencePage, value);
        }

        /// <summary>
        /// Set while the native time picker is open by OnDepartTimePicker, and cleared by
        /// DeaprtTimeAction once a time is accepted.
        /// </summary>
        bool _enableDepartTimePickerCommand;
        public bool EnableDepartTimePickerCommand
        {
            get => _enableDepartTimePickerCommand;
            set
            {
                _enableDepartTimePickerCommand = value;
                RaisePropertyChanged();
            }
        }

        bool _isAutoCompleteVisibility;
        public bool IsAutoCompleteVisibility
        {
            get => _isAutoCompleteVisibility;
            set
            {
                _isAutoCompleteVisibility = value;
                RaisePropertyChanged();
            }
        }

        bool _mainView = false;
        public bool MainView
        {
            get => _mainView;
            set
            {
                _mainView = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Gates whether edits to the location strings start prediction lookups. The focus setters
        /// turn it on; code that writes the strings itself turns it off first, so those writes
        /// don't start lookups.
        /// </summary>
        bool _isAutoCompleteEnable;
        /// <summary>
        /// Departure time in hhmmss form. GetSuggestedRides appends it after APIDepartDate with a
        /// space to build the request's TravelDate.
        /// </summary>
        string APIDepartTime;

        ObservableCollection<GetSuggestedRides> _suggestedRides = new ObservableCollection<GetSuggestedRides>();
        public ObservableCollection<GetSuggestedRides> SuggestedRides
        {
            get => _suggestedRides;
            set
            {
                SetProperty(ref _suggestedRides, value);
                RaisePropertyChanged();
            }
        }

        ObservableCollection<GetUserTravelData> _commuteList = new ObservableCollection<GetUserTravelData>();
        public ObservableCollection<GetUserTravelData> CommuteList
        {
            get => _commuteList;
            set
            {
                SetProperty(ref _commuteList, value);
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Replaced wholesale by prediction results, or by the two default entries when a field is
        /// emptied. It is cleared once a choice is made.
        /// </summary>
        ObservableCollection<AddressInfo> _googleLocationList = new ObservableCollection<AddressInfo>();
        public ObservableCollection<AddressInfo> GoogleLocationList
        {
            get => _googleLocationList;
            set
            {
                _googleLocationList = value;
                RaisePropertyChanged();
            }
        }

        AddressInfo _selectedLocation;
        public AddressInfo SelectedLocation
        {
            // The first read creates an empty AddressInfo, so code such as
            // AutocompletePanelCommandAction can read Address before anything has been chosen.
            get => _selectedLocation ?? (_selectedLocation = new AddressInfo());
            set
            {
                _selectedLocation = value;
                RaisePropertyChanged("SelectedAddress");
                try
                {
                    // Only an entry with an address is applied; a selection without one changes
                    // nothing else.
                    if (!string.IsNullOrEmpty(_selectedLocation.Address))
                    {
                        // Clearing a focus flag runs AutocompletePanelCommandAction, which turns
                        // lookups off and writes the home and office pair back before the chosen
                        // address overwrites one side below.
                        if (IsFromFocused)
                        {
                            IsFromFocused = false;
                        }
                        if (IsToFocused)
                        {
                            IsToFocused = false;
                        }
                        // A margin of 50 is set only by the from field's lookup, so it tells which
                        // field the open list belongs to. The place id is kept for
                        // GetSuggestedRides.
                        if (AutoCompleteMargin == new Thickness(0, 50, 0, 0))
                        {
                            FromLocationString = _selectedLocation.Address;
                            _fromLocationPlaceID = _selectedLocation.PlaceID;
                        }
                        else
                        {
                            ToLocationString = _selectedLocation.Address;
                            _toLocationPlaceID = _selectedLocation.PlaceID;
                        }
                        // Once the address is placed, the list is cleared, both panels are hidden
                        // and lookups are turned off, and then settings and rides are reloaded for
                        // the new route.
                        GoogleLocationList.Clear();
                        AutocompletePanel = IsAutoCompleteVisibility = _isAutoCompleteEnable = false;
                        AutocompletePanel2 = false;
                        CommuteVisibilityValidation();
                    }

                }
                catch (Exception ex)
                {
                    AnalyticsSingleton.GetInstance.Analyze(ex);
                }

            }
        }

        /// <summary>
        /// Gaining focus opens the panel and enables lookups. Losing focus runs
        /// AutocompletePanelCommandAction, which closes the panel and restores the default pair.
        /// </summary>
        bool _isFromFocused;
        public bool IsFromFocused
        {
            get => _isFromFocused;
            set
            {
                _isFromFocused = value;
                RaisePropertyChanged();
                if (_isFromFocused)
                {
                    AutocompletePanel = _isAutoCompleteEnable = true;
                }
                else
                {
                    AutocompletePanelCommandAction();
                }
            }
        }
        /// <summary>
        /// Same as IsFromFocused, but gaining focus also opens the second panel used by the to
        /// field.
        /// </summary>
        bool _isToFocused;
        public bool IsToFocused
        {
            get => _isToFocused;
            set
            {
                _isToFocused = value;
                RaisePropertyChanged();
                if (_isToFocused)
                {
                    AutocompletePanel = _isAutoCompleteEnable = true;
                    AutocompletePanel2 = true;
                }
                else
                {
                    AutocompletePanelCommandAction();
                }
            }
        }
        bool _autocompletePanel;
        public bool AutocompletePanel
        {
            get => _autocompletePanel;
            set
            {
                _autocompletePanel = value;
                RaisePropertyChanged();
            }
        }
        bool _autocompletePanel2;
        public bool AutocompletePanel2
        {
            get => _autocompletePanel2;
            set
            {
                _autocompletePanel2 = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Place ids of addresses picked from predictions. SuggestedRidesFromAndToPlaceIdValidation
        /// sends them only for a side that is not the home title or the office label.
        /// </summary>
        private string _fromLocationPlaceID = string.Empty;
        private string _toLocationPlaceID = string.Empty;
        private readonly IParkAndRideServices _parkAndRideServices;

        public ICommand ProceedCommand { private set; get; }
        public ICommand HeaderDetailsCommand { private set; get; }
        public ICommand MyPostsPopUpCommand { set; get; }
        public ICommand OnSwitchCommand { private set; get; }
        public ICommand SuggestedRidesFooterCommand { private set; get; }
        /// <summary>
        /// Returns a new DelegateCommand on every read; the parameter is expected to be the page's
        /// TimePicker.
        /// </summary>
        public DelegateCommand<object> OnDepartTimePickerCommand => new DelegateCommand<object>(OnDepartTimePicker);
        public ICommand CreateCommuteCommand { private set; get; }

        /// <summary>
        /// On UWP the popup calendar in UWPDepartDatePicker is used; on other platforms the native
        /// DatePicker passed as the parameter is opened.
        /// </summary>
        public DelegateCommand<object> OnDepartDatePickerCommand
        {
            get
            {
                return new DelegateCommand<object>(async (x) =>
                {
                    if (Device.RuntimePlatform == "UWP")
                    {
                        await UWPDepartDatePicker();
                    }
                    else
                    {
                        OnDepartDatePicker(x);
                    }
                });
            }
        }
        public ICommand LaterCommand { set; get; }
        public ICommand AutocompletePanelCommand { set; get; }

        /// <summary>
        /// Builds the commands, shows the header at its default margin, and starts loading travel
        /// modes on a background task without awaiting it. The screen data itself loads later in
        /// OnNavigatedTo.
        /// </summary>
        public CommuteMainViewModel(INavigationService navigationService, IParkAndRideServices parkAndRideServices, IPageDialogService pageDialogService) : base(navigationService, parkAndRideServices, pageDialogService)
        {
            _parkAndRideServices = parkAndRideServices;
            CommandInit();
            HeaderVisibility = true;
            HeaderDetailsMargin = new Thickness(0, -8, 0, 0);
            Task.Run(async () => { await GetCommuteUserTravelMode(); });
        }

        public void CommandInit()
        {
            // Each async action is wrapped in a Command lambda, so exceptions are handled inside
            // the action methods rather than by the command.
            ProceedCommand = new Command(async () => await ProceedAction());
            OnSwitchCommand = new Command<object>(OnSwitch);
            SuggestedRidesFooterCommand = new Command(async () => await SuggestedRideFooterCommandAction());
            CreateCommuteCommand = new Command(async () => await CreateCommuteCommandAction());
            HeaderDetailsCommand = new Command<object>(async (x) => await HearderDetailsCommandAction(x));
            MyPostsPopUpCommand = new Command(async () => await ShowMyPostsPopUp());
            LaterCommand = new Command(async () => await LaterCommandAction());
            AutocompletePanelCommand = new Command(AutocompletePanelCommandAction);
        }

        /// <summary>
        /// Closes both autocomplete panels, turns lookups off and rewrites the route to the
        /// home/office pair while keeping the direction. If from mentions the office label the
        /// route stays office to home; otherwise it becomes home to office. For example, typed text
        /// "abc" in from becomes the bracketed home label, and to becomes the office label.
        /// </summary>
        void AutocompletePanelCommandAction()
        {
            try
            {
                AutocompletePanel = IsAutoCompleteVisibility = false;
                AutocompletePanel2 = _isAutoCompleteEnable = false;
                // On iOS the keyboard is closed through the platform's
                // IForceKeyboardDismissalService.
                if (Device.RuntimePlatform == "iOS")
                {
                    DependencyService.Get<IForceKeyboardDismissalService>().DismissKeyboard();
                }

                // On UWP the pair is restored only while no address has been chosen from
                // predictions, so a picked address survives losing focus.
                if (Device.RuntimePlatform == "UWP")
                {
                    if (SelectedLocation.Address == null)
                    {
                        if (FromLocationString.Contains(CoreAppData.BuildingName + AppResources.OfficeText))
                        {
                            ToLocationString = AppResources.HomeOpenBracket + ParkAndRideAppData.GetInstance.Location + AppResources.CloseBracket;
                            FromLocationString = CoreAppData.BuildingName + AppResources.OfficeText;
                        }
                        else
                        {
                            FromLocationString = AppResources.HomeOpenBracket + ParkAndRideAppData.GetInstance.Location + AppResources.CloseBracket;
                            ToLocationString = CoreAppData.BuildingName + AppResources.OfficeText;
                        }
                    }
                }
                else
                {
                    if (FromLocationString.Contains(CoreAppData.BuildingName + AppResources.OfficeText))
                    {
                        ToLocationString = AppResources.HomeOpenBracket + ParkAndRideAppData.GetInstance.Location + AppResources.CloseBracket;
                        FromLocationString = CoreAppData.BuildingName + AppResources.OfficeText;
                    }
                    else
                    {
                        FromLocationString = AppResources.HomeOpenBracket + ParkAndRideAppData.GetInstance.Location + AppResources.CloseBracket;
                        ToLocationString = CoreAppData.BuildingName + AppResources.OfficeText;
                    }
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        ///   <summary>
        ///  Init
        ///   </summary>
        public void Init()
        {
            // All setup runs on the main thread, because it writes bound properties and awaits
            // service calls in sequence.
            Device.BeginInvokeOnMainThread(async () =>
           {
               try
               {
                   // Keeps two date forms: a display label with slashes, and the yyyymmdd form
                   // later combined with APIDepartTime for the request.
                   DepartDateLabel = DateTime.Now.ToString(DateFormats.ddmmyyyyString).Replace("-", "/");
                   APIDepartDate = DateTime.Now.ToString(DateFormats.yyyymmddString);
                   ActualDepartTimeLabel = DepartTimeLabel = DateTime.Now.ToString(DateFormats.TimeStringFormatWithSeconds);
                   // Leading zeros are trimmed for display only; for instance a label starting
                   // "09" becomes "9", while ActualDepartTimeLabel keeps the full form.
                   DepartTimeLabel = DepartTimeLabel.TrimStart(new char[] { '0' });
                   APIDepartTime = DateTime.Now.ToString(DateFormats.hhmmssString);
                   GoogleLocationList.Clear();
                   // Lookups are disabled before the location strings are reset below, so those
                   // setter calls don't fetch predictions.
                   MainView = _isAutoCompleteEnable = _isAutoCompleteVisibility = false;

                   // Sets the default direction. Before 14:00 local time the route is home to
                   // office; from 14:00 on it is office to home. At 09:15, for example, from gets
                   // the home title and to gets the office label.
                   var time = DateTime.Now.TimeOfDay;
                   var timeAtTwelve = new TimeSpan(14, 0, 0);
                   if (time < timeAtTwelve)
                   {
                       FromLocationString = AppResources.HomeTitle;
                       ToLocationString = CoreAppData.BuildingName + AppResources.OfficeText;
                   }
                   else
                   {
                       FromLocationString = CoreAppData.BuildingName + AppResources.OfficeText;
                       ToLocationString = AppResources.HomeTitle;
                   }


                   PrefLocText = Helper.UserName + AppResources.ExclamationMark;
                   // GetCommuteUserHomeLocation catches its own exceptions, so the continuation
                   // normally takes the first branch and reloads settings and rides after the home
                   // label has been filled in.
                   await Task.Run(() => { return GetCommuteUserHomeLocation(); }).ContinueWith((t1) =>
                   {
                       if (t1.Exception == null)
                       {
                           CommuteVisibilityValidation();
                       }
                       else
                       {
                           CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.FetchDataFailed);
                       }

                   });

                   // The active carpool rides load afterwards under the busy indicator.
                   IsBusy = true;
                   await Task.Run(() => { GetCarpoolActiveRides(); });
                   IsBusy = false;
               }
               catch (Exception ex)
               {
                   AnalyticsSingleton.GetInstance.Analyze(ex);
               }
           });
        }

        /// <summary>
        /// If the from side resolves to home or office, loads the commute settings for that origin
        /// and then the suggested rides. Otherwise it hides the settings list and loads the rides
        /// only. IsBusy stays set for the whole run.
        /// </summary>
        public void CommuteVisibilityValidation()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    IsBusy = true;
                    var result = DestinationValidation();
                    if (result.Item2)
                    {
                        // GetSuggestedRides queues its own work on the main thread, so it can be
                        // called from this continuation.
                        await GetCommuteSettings(result.Item1).ContinueWith((t1) =>
                        {
                            if (t1.Exception == null)
                            {
                                GetSuggestedRides();
                            }
                            else
                            {
                                CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.FetchDataFailed);
                            }

                        });
                    }
                    else
                    {
                        CommuteVisibility = false;
                        GetSuggestedRides();
                    }
                    IsBusy = false;
                }
                catch (Exception ex)
                {
                    AnalyticsSingleton.GetInstance.Analyze(ex);
                }
            });
        }

        /// <summary>
        /// Acts only when the parameter is a TimePicker. It marks the picker as open and refocuses
        /// it on the main thread so it opens even if it already has focus. Outside UWP it presets
        /// the time from ActualDepartTimeLabel and attaches a one-shot Unfocused handler that
        /// checks the picked time.
        /// </summary>
        private void OnDepartTimePicker(object obj)
        {
            try
            {
                if (obj.GetType() == typeof(TimePicker))
                {
                    var picker = (TimePicker)obj;
                    EnableDepartTimePickerCommand = true;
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
                        if (DateTime.TryParseExact(ActualDepartTimeLabel, DateFormats.TimeStringFormatWithSeconds, CultureInfo.InvariantCulture, DateTimeStyles.None, out var testDate))
                        {
                            var timeSpan = testDate.TimeOfDay;
                            picker.Time = timeSpan;
                        }

                        // The handler is declared as null first so the lambda can refer to itself
                        // and detach after the first unfocus; each opening attaches one handler.
                        EventHandler<FocusEventArgs> unfocused = null;
                        unfocused = (sender, args) =>
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                var timeSpan = picker.Time;
                                // The picked time is put on today's date and moved 3 minutes
                                // later, and DeaprtTimeAction takes the 3 minutes off again.
                                // Because of this, the check below accepts a time up to three
                                // minutes before now. Example: at 10:05:40, picking 10:03 gives
                                // 10:06:00, which is not earlier than 10:05:00, so it is accepted
                                // and stored as 10:03:00; picking 10:01 gives 10:04:00, which
                                // raises the future-time alert.
                                var dateTime = DateTime.Today + timeSpan;
                                dateTime = dateTime.AddMinutes(3);
                                DateTime currentTime = DateTime.Now;
                                var isCurrentDateCheck = false;
                                // If the date label doesn't parse, ddmmyyy stays
                                // DateTime.MinValue, so the later-date branch is skipped and the
                                // time is accepted without comparing it to now.
                                if (DateTime.TryParseExact(DepartDateLabel, DateFormats.ddmmyyyyString, CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.None, out DateTime ddmmyyy))
                                {
                                    isCurrentDateCheck = true;
                                }
                                else
                                {
                                    isCurrentDateCheck = false;
                                }
                                // For a departure date after today, any time is accepted.
                                if (ddmmyyy.Date > DateTime.Now.Date)
                                {
                                    DeaprtTimeAction(dateTime);
                                }
                                else
                                {
                                    if (isCurrentDateCheck)
                                    {
                                        // Seconds are removed from both sides, so the comparison
                                        // is in whole minutes.
                                        if (dateTime.AddSeconds(-dateTime.Second) >= currentTime.AddSeconds(-currentTime.Second))
                                        {
                                            DeaprtTimeAction(dateTime);
                                        }
                                        else
                                        {
                                            CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.SelectFutureTime);
                                        }
                                    }
                                    else
                                    {
                                        DeaprtTimeAction(dateTime);
                                    }
                                }
                            });

                            picker.Unfocused -= unfocused;
                        };


                        picker.Unfocused += unfocused;
                    }
                }

            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Removes the 3-minute offset added in the picker handler, stores the display, full and
        /// API forms of the time, closes the picker state and reloads settings and rides.
        /// </summary>
        public void DeaprtTimeAction(DateTime timenew)
        {
            timenew = timenew.AddMinutes(-3);
            ActualDepartTimeLabel = DepartTimeLabel = timenew.ToString(DateFormats.TimeStringFormatWithSeconds);
            DepartTimeLabel = DepartTimeLabel.TrimStart(new char[] { '0' });
            APIDepartTime = timenew.ToString(DateFormats.hhmmssString);
            EnableDepartTimePickerCommand = false;
            CommuteVisibilityValidation();
        }

        private void OnDepartDatePicker(object obj)
        {
            // UWP returns here because the command uses UWPDepartDatePicker there, so the UWP
            // check further down is always true.
            if (Device.RuntimePlatform == "UWP")
            {
                return;
            }
            try
            {
                if (obj.GetType() == typeof(DatePicker))
                {
                    var picker = (DatePicker)obj;
                    EnableDepartDatePickerCommand = true;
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
                        // Presets the picker from the current label. If the label doesn't parse,
                        // the picker keeps its own date.
                        if (DateTime.TryParseExact(DepartDateLabel, DateFormats.ddmmyyyyString, CultureInfo.InvariantCulture, DateTimeStyles.None,
                            out var testDate))
                        {
                            picker.Date = testDate;
                        }

                        EventHandler<FocusEventArgs> unfocused = null;
                        unfocused = (sender, args) =>
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                // Choosing today resets the departure time to the current time;
                                // other dates keep the time already chosen.
                                if (picker.Date.Date == DateTime.Today.Date)
                                {
                                    DepartTimeLabel = DateTime.Now.ToString(DateFormats.TimeStringFormatWithSeconds);
                                    APIDepartTime = DateTime.Now.ToString(DateFormats.hhmmssString);
                                }
                                DepartDateLabel = picker.Date.ToString(DateFormats.ddmmyyyyString).Replace("-", "/");
                                APIDepartDate = picker.Date.ToString(DateFormats.yyyymmddString);
                                EnableDepartDatePickerCommand = false;
                                CommuteVisibilityValidation();
                            });

                            picker.Unfocused -= unfocused;
                        };

                        picker.Unfocused += unfocused;
                    }
                }

            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Opens the calendar popup, limited to the range from now to one month ahead and starting
        /// at the current label date. Nothing opens if the label doesn't parse, and a cancelled
        /// popup changes nothing.
        /// </summary>
        private async Task UWPDepartDatePicker()
        {
            if (DateTime.TryParseExact(DepartDateLabel, DateFormats.ddmmyyyyString, CultureInfo.InvariantCulture, DateTimeStyles.None,
                       out var testDate))
            {
                var result = await CoreAppData.GetInstance.RgCalendar(DateTime.Now, DateTime.Now.AddMonths(1), testDate);
                if (result.IsOK)
                {
                    SetDate(result.SelectedDate);
                }
            }
        }

        /// <summary>
        /// Applies a date chosen in the UWP calendar in the same way as the native picker's
        /// handler, also trimming leading zeros from the reset time.
        /// </summary>
        private void SetDate(DateTime dateResult)
        {
            if (dateResult.Date == DateTime.Today.Date)
            {
                APIDepartTime = DateTime.Now.ToString(DateFormats.hhmmssString);
                DepartTimeLabel = DateTime.Now.ToString(DateFormats.TimeStringFormatWithSeconds);
                DepartTimeLabel = DepartTimeLabel.TrimStart(new char[] { '0' });
            }
            DepartDateLabel = dateResult.ToString(DateFormats.ddmmyyyyString).Replace("-", "/");
            APIDepartDate = dateResult.ToString(DateFormats.yyyymmddString);
            EnableDepartDatePickerCommand = false;
            CommuteVisibilityValidation();
        }

        /// <summary>
        /// Opens the create-commute floating layout only while the main view is shown and
        /// RgPluginWait is false.
        /// </summary>
        private async Task CreateCommuteCommandAction()
        {
            try
            {
                if (MainView && !CoreAppData.RgPluginWait)
                {
                    CommuteFloatingLayout frm = new CommuteFloatingLayout(NavigationService, NavData.CommuteMainPagePath);
                    await PopupNavigation.Instance.PushAsync(frm);
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }

        }
        ///   <summary>
        ///  Proceed Action
        ///   </summary>
        public async Task ProceedAction()
        {
            try
            {
                LocationPreferencePage = false;
                await NavigationService.NavigateAsync(NavData.CommuteLocationPage);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        /// <summary>
        /// Positions the prediction list, using 50 for from and 100 for to, and then starts the
        /// lookup. The margin later tells SelectedLocation which field to fill.
        /// </summary>
        void FetchGoogeLocations(int margin, string locationString, bool isFromString)
        {
            try
            {
                AutoCompleteMargin = new Thickness(0, margin, 0, 0);
                GetPlacesPredictionsAsync(locationString, isFromString);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Pushes MorePopupPage as a popup over the current page.
        /// </summary>
        public async Task ShowMyPostsPopUp()
        {
            try
            {
                MorePopupPage frm = new MorePopupPage(NavigationService);
                await PopupNavigation.Instance.PushAsync(frm);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// IsBusy also works as a re-entry guard, so a tap during the 500 ms animation is ignored.
        /// The parameter must be a Grid, and only a grid with ClassId "2" is animated.
        /// </summary>
        public async Task HearderDetailsCommandAction(object obj)
        {
            try
            {
                if (IsBusy)
                {
                    return;
                }
                else
                {
                    IsBusy = true;
                    var grid = (Grid)obj;
                    if (grid.ClassId == "2")
                    {
                        if (HeaderVisibility)
                        {
                            // When hiding, the grid slides up 150 units over 500 ms before the
                            // header is hidden. When showing, the header is made visible before
                            // the grid slides back down, so its content is visible during the
                            // animation.
                            await grid.TranslateTo(grid.TranslationX, grid.TranslationY - 150, 500, Easing.Linear).ConfigureAwait(true);
                            HeaderVisibility = false;
                            HeaderIconVisibility = true;
                            HeaderDetailsMargin = new Thickness(0, 16, 0, 0);
                        }
                        else
                        {
                            HeaderVisibility = true;
                            HeaderIconVisibility = false;
                            await grid.TranslateTo(grid.TranslationX, grid.TranslationY + 150, 500, Easing.Linear).ConfigureAwait(true);
                            HeaderDetailsMargin = new Thickness(0, -8, 0, 0);
                        }
                    }
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Swaps the from and to sides and reloads. It does nothing while IsBusy is set, for
        /// example during the header animation.
        /// </summary>
        public void OnSwitch(object obj)
        {
            try
            {
                var grid = (Grid)obj;
                if (grid != null && !IsBusy)
                {
                    // If the prediction list is open, the pair is first reset to home and office
                    // as AutocompletePanelCommandAction does, which discards any typed text before
                    // the swap.
                    if (IsAutoCompleteVisibility)
                    {
                        AutocompletePanel = IsAutoCompleteVisibility = AutocompletePanel2 = _isAutoCompleteEnable = false;
                        if (FromLocationString.Contains(CoreAppData.BuildingName + AppResources.OfficeText))
                        {
                            ToLocationString = AppResources.HomeOpenBracket + ParkAndRideAppData.GetInstance.Location + AppResources.CloseBracket;
                            FromLocationString = CoreAppData.BuildingName + AppResources.OfficeText;
                        }
                        else
                        {
                            FromLocationString = AppResources.HomeOpenBracket + ParkAndRideAppData.GetInstance.Location + AppResources.CloseBracket;
                            ToLocationString = CoreAppData.BuildingName + AppResources.OfficeText;
                        }
                    }
                    // Lookups are turned off before the swap, so the two setter calls don't fetch
                    // predictions. Example: from the home label and to the office label become
                    // from the office label and to the home label.
                    _isAutoCompleteEnable = false;
                    string tempString = FromLocationString;
                    FromLocationString = ToLocationString;
                    ToLocationString = tempString;
                    CommuteVisibilityValidation();
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Opens an external transit app chosen by platform. iOS and UWP open a store page through
        /// Launcher on the main thread without awaiting it. Android launches an installed app by
        /// package name through IOpenAppService. Other platforms do nothing.
        /// </summary>
        public async Task SuggestedRideFooterCommandAction()
        {
            try
            {
                switch (Device.RuntimePlatform)
                {
                    case "iOS":
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                Launcher.OpenAsync(new Uri("itms-apps://itunes.apple.com/in/app/moovit-train-bus-times/id498477945?mt=8"));
                            });
                            return;
                        }
                    case "Android":
                        {
                            await DependencyService.Get<IOpenAppService>().Launch("com.tranzmate");
                            return;
                        }
                    case "UWP":
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                Launcher.OpenAsync(new Uri("https://www.microsoft.com/en-us/p/moovit/9wzdncrfhzk0?activetab=pivot:overviewtab"));
                            });
                            return;
                        }
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Gives the origin key for GetCommuteSettings. The home title is checked first, then the
        /// office label, and either returns true. Any other text, or an empty or null from, returns
        /// an empty string with false, which skips loading settings.
        /// </summary>
        public Tuple<string, bool> DestinationValidation()
        {
            if (!string.IsNullOrEmpty(FromLocationString))
            {
                if (FromLocationString.Contains(AppResources.HomeTitle))
                {
                    return Tuple.Create(AppResources.HomeTitle, true);
                }
                else if (FromLocationString.Contains(CoreAppData.BuildingName + AppResources.OfficeText))
                {
                    return Tuple.Create(CoreAppData.BuildingName + AppResources.OfficeText, true);
                }
                else
                {
                    return Tuple.Create(string.Empty, false);
                }
            }
            else
            {
                return Tuple.Create(string.Empty, false);
            }
        }

        /// <summary>
        /// Home and office are sent without a place id. Any other side takes the id stored when its
        /// address was picked from predictions.
        /// </summary>
        private void SuggestedRidesFromAndToPlaceIdValidation(string from, string to, out string fromPlaceId, out string toPlaceId)
        {
            if (from == AppResources.HomeTitle || from == CoreAppData.BuildingName + AppResources.OfficeText)
            {
                fromPlaceId = string.Empty;
            }
            else
            {
                fromPlaceId = _fromLocationPlaceID;
            }

            if (to == AppResources.HomeTitle || to == CoreAppData.BuildingName + AppResources.OfficeText)
            {
                toPlaceId = string.Empty;
            }
            else
            {
                toPlaceId = _toLocationPlaceID;
            }
        }

        /// <summary>
        /// Reduces each side to its canonical label when the text contains one. The office check
        /// runs after the home check, so text containing both ends as office. Text containing
        /// neither keeps the value passed in.
        /// </summary>
        private void SuggestedRidesFromAndToValidation(ref string from, ref string to)
        {
            if (FromLocationString.Contains(AppResources.HomeTitle))
            {
                from = AppResources.HomeTitle;
            }
            if (ToLocationString.Contains(AppResources.HomeTitle))
            {
                to = AppResources.HomeTitle;
            }
            if (FromLocationString.Contains(CoreAppData.BuildingName + AppResources.OfficeText))
            {
                from = CoreAppData.BuildingName + AppResources.OfficeText;
            }
            if (ToLocationString.Contains(CoreAppData.BuildingName + AppResources.OfficeText))
            {
                to = CoreAppData.BuildingName + AppResources.OfficeText;
            }
        }

        /// <summary>
        /// Navigates to the home page through a path relative to the current page.
        /// </summary>
        private async Task LaterCommandAction()
        {
            try
            {
                await NavigationService.NavigateAsync("../HamburgerMenuPage/NavigationPage/HomePage");
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }

        }

        #region Google Location Autocomplete
        /// <summary>
        /// Despite its name it returns nothing; the lookup is queued on the main thread and its
        /// result applied there.
        /// </summary>
        public void GetPlacesPredictionsAsync(string autoCompleteText, bool isFromString)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    var list = ParkAndRideAppData.GetInstance.GetPlacesPredictionsAsync(autoCompleteText);
                    await list.ContinueWith(t1 =>
                    {
                        // A faulted lookup or a null result leaves the list unchanged and shows no
                        // alert. The catch below sees only failures thrown while starting the
                        // lookup.
                        if (t1.Exception == null && list.Result != null)
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                IsAutoCompleteVisibility = true;
                                GoogleLocationList = list.Result;
                            });
                        }
                    });
                }
                catch (Exception ex)
                {
                    AnalyticsSingleton.GetInstance.Analyze(ex);
                    CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.LocationFetchFailed);
                }
            });
        }
        #endregion

        /// <summary>
        /// Loads the user's stored home location into the shared ParkAndRideAppData and then
        /// decides between the main view and the location preference page. Without internet it
        /// shows the connectivity alert and changes no view flags.
        /// </summary>
        public async Task GetCommuteUserHomeLocation()
        {
            try
            {
                IsBusy = true;
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    var userLocationsModel = await _parkAndRideServices.GetCommuteUserLocations(CoreAppData.UserID);
                    if (userLocationsModel != null && userLocationsModel.Message == AppResources.Success)
                    {
                        // Each entry overwrites the singleton's fields, so with several entries
                        // the last one wins. Empty data leaves the earlier values, and
                        // SetHomeLocationValidation then decides from those.
                        foreach (var res in userLocationsModel.Data)
                        {
                            ParkAndRideAppData.GetInstance.Location = res.LocationName;
                            ParkAndRideAppData.GetInstance.UserHomeAddress = res.Address;
                            ParkAndRideAppData.GetInstance.LocationID = res.ID;
                        }
                        SetHomeLocationValidation();
                    }
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
                Device.BeginInvokeOnMainThread(() => {
                    CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.FailedToFetchLocationDetails);
                });
            }
            IsBusy = false;
        }

        /// <summary>
        /// Replaces the bare home title in from, or otherwise in to, with the bracketed home label;
        /// only one side is rewritten. Helper.CommuteMainView is kept equal to MainView.
        /// </summary>
        private void SetHomeLocationValidation()
        {
            if (!string.IsNullOrEmpty(ParkAndRideAppData.GetInstance.Location))
            {
                IsAutoCompleteVisibility = false;
                if (FromLocationString.Contains(AppResources.HomeTitle))
                {
                    FromLocationString = AppResources.HomeOpenBracket + ParkAndRideAppData.GetInstance.Location + AppResources.CloseBracket;
                }
                else if (ToLocationString.Contains(AppResources.HomeTitle))
                {
                    ToLocationString = AppResources.HomeOpenBracket + ParkAndRideAppData.GetInstance.Location + AppResources.CloseBracket;
                }
                LocationPreferencePage = false;
                Helper.CommuteMainView = MainView = true;
            }
            else
            {
                LocationPreferencePage = true;
                Helper.CommuteMainView = MainView = false;
            }
        }

        /// <summary>
        /// Shows shimmer placeholder rows, builds the request from the normalised route, place ids,
        /// date and time, and then replaces the rows with the results, shortest TravelDurationInMin
        /// first.
        /// </summary>
        public void GetSuggestedRides()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                    {
                        LoadPlaceholder();
                        #region From to To Selection Validation
                        var from = FromLocationString;
                        var to = ToLocationString;
                        SuggestedRidesFromAndToValidation(ref from, ref to);
                        SuggestedRidesFromAndToPlaceIdValidation(from, to, out var fromPlaceId, out var toPlaceId);

                        var toPlace = to;
                        var fromPlace = from;

                        // Any side containing OfficeLabel is sent as the bare OfficeLabel.
                        if (to.Contains(AppResources.OfficeLabel))
                        {
                            toPlace = AppResources.OfficeLabel;
                        }

                        if (from.Contains(AppResources.OfficeLabel))
                        {
                            fromPlace = AppResources.OfficeLabel;
                        }

                        #endregion

                        var suggestedRidesModel = new SuggestedRidesModel()
                        {
                            Wwid = CoreAppData.UserID,
                            CommuteFrom = fromPlace,
                            CommuteTo = toPlace,
                            DepartAt = DepartTimeLabel,
                            FromPlaceID = fromPlaceId,
                            ToPlaceID = toPlaceId,
                            TravelDate = APIDepartDate + " " + APIDepartTime,
                            OfficeLocationId = CoreAppData.CarpoolOfficeLocationId
                        };

                        var suggestedRideModel = await _parkAndRideServices.GetCommuteSuggestedRides(suggestedRidesModel);
                        // The list is replaced before the response is read, so a failed or
                        // unsuccessful response leaves it empty and hidden, which also removes the
                        // placeholders.
                        SuggestedRides = new ObservableCollection<GetSuggestedRides>();

                        if (suggestedRideModel != null && suggestedRideModel.Message == AppResources.Success)
                        {
                            foreach (var item in suggestedRideModel.Data.OrderBy(x => x.TravelDurationInMin).ToList())
                            {
                                SuggestedRides.Add(new GetSuggestedRides
                                {
                                    CommuteModeID = item.CommuteModeID,
                                    CommuteModeName = item.CommuteModeName,
                                    GeneralInfo = item.GeneralInfo,
                                    Title = item.Title,
                                    TravelDuration = item.TravelDuration,
                                    TimeInfo = item.TimeInfo,
                                    TravelDetailsData = item.TravelDetailsData,
                                    TravelDurationInMin = item.TravelDurationInMin
                                });
                            }
                        }
                        // Height is 200 per ride, plus 100 outside UWP. Three rides give 700, or
                        // 600 on UWP.
                        if (SuggestedRides.Count > 0)
                        {
                            SuggestedRidesVisibility = true;
                            SuggestedRidesListHeight = (200 * SuggestedRides.Count);
                            if (Device.RuntimePlatform != "UWP")
                            {
                                SuggestedRidesListHeight += 100;
                            }
                        }
                        else
                        {
                            SuggestedRidesVisibility = false;
                        }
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
            });
        }

        /// <summary>
        /// Maps any destination containing "Office" to "Office" and requests today's settings with
        /// it as CommuteFrom. On success it replaces CommuteList and recomputes its height; on
        /// failure the previous list stays.
        /// </summary>
        public async Task GetCommuteSettings(string destination)
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    if (destination.Contains("Office"))
                    {
                        destination = "Office";
                    }
                    UserTravelDataModel userTravelDataModel = new UserTravelDataModel
                    {
                        CommuteFrom = destination
                    };
                    var commuteUserTravelModel = await _parkAndRideServices.GetCommuteSettingsForToday(userTravelDataModel);
                    if (commuteUserTravelModel != null && commuteUserTravelModel.Message == "Success")
                    {
                        CommuteList = commuteUserTravelModel.Data;
                        CommuteListHeightValidation();
                    }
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
        /// Sums a height per item. Modes 1 and 2 add 160 for titles of up to 7 characters and 180
        /// for longer ones; modes 3 and 4 add 300; UWP adds 10 more per item and 10 overall; other
        /// modes add nothing. Example: a mode 1 item titled "Car" plus a mode 3 item gives 460, or
        /// 170 + 310 + 10 = 490 on UWP.
        /// </summary>
        private void CommuteListHeightValidation()
        {
            int heightTotal = 0;
            foreach (var item in CommuteList)
            {
                // Copies the first Data entry's duration into TravelTime, so every item needs at
                // least one Data entry.
                item.TravelTime = item.Data[0].TravelDuration;
                switch (item.CommuteModeID)
                {
                    case 1:
                        if (item.Title.Length <= 7)
                        {
                            if (Device.RuntimePlatform == "UWP")
                            {
                                heightTotal += 170;
                            }
                            else
                            {
                                heightTotal += 160;
                            }
                        }
                        else
                        {
                            if (Device.RuntimePlatform == "UWP")
                            {
                                heightTotal += 190;
                            }
                            else
                            {
                                heightTotal += 180;
                            }
                        }
                        break;
                    case 3:
                        if (Device.RuntimePlatform == "UWP")
                        {
                            heightTotal += 310;
                        }
                        else
                        {
                            heightTotal += 300;
                        }

                        break;
                    case 4:
                        if (Device.RuntimePlatform == "UWP")
                        {
                            heightTotal += 310;
                        }
                        else
                        {
                            heightTotal += 300;
                        }
                        break;

                    case 2:
                        if (item.Title.Length <= 7)
                        {
                            if (Device.RuntimePlatform == "UWP")
                            {
                                heightTotal += 170;
                            }
                            else
                            {
                                heightTotal += 160;
                            }
                        }
                        else
                        {
                            if (Device.RuntimePlatform == "UWP")
                            {
                                heightTotal += 190;
                            }
                            else
                            {
                                heightTotal += 180;
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            if (CommuteList.Count > 0)
            {
                CommuteVisibility = true;
                if (Device.RuntimePlatform == "UWP")
                {
                    CommuteListHeight = heightTotal+ 10;
                }
                else
                {
                    CommuteListHeight = heightTotal;
                }
            }
            else
            {
                CommuteVisibility = false;
            }
        }

        /// <summary>
        /// Refills the shared CommuteOptions with the Name/ID pairs of the travel modes. The list
        /// is cleared only on a successful response, so a failure keeps the earlier entries.
        /// </summary>
        public async Task GetCommuteUserTravelMode()
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    var response = await _parkAndRideServices.GetCommuteUserTravelData();
                    if (response != null && response.Message == AppResources.Success)
                    {
                        ParkAndRideAppData.GetInstance.CommuteOptions.Clear();
                        foreach (var res in response.Data)
                        {
                            ParkAndRideAppData.GetInstance.CommuteOptions.Add(new GetUserTravelModes { Name = res.Name, ID = res.ID });
                        }
                    }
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
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            try
            {
                // Placeholders are loaded before Init so the rides list shows shimmer rows while
                // data loads.
                LoadPlaceholder();
                Init();
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        /// <summary>
        /// Fills SuggestedRides with five dummy mode 2 rows flagged ShowShimmer; GetSuggestedRides
        /// replaces them once a response arrives.
        /// </summary>
        private void LoadPlaceholder()
        {
            SuggestedRides = new ObservableCollection<GetSuggestedRides>();
            var placeholderText = "xxxxxxxxxxxxx";
            for (int i = 0; i < 5; i++)
            {
                SuggestedRides.Add(new GetSuggestedRides
                {
                    CommuteModeID = 2,
                    CommuteModeName = "Car",
                    GeneralInfo = placeholderText,
                    Title = placeholderText,
                    TravelDuration = placeholderText,
                    TimeInfo = placeholderText,
                    ShowShimmer = true
                });
            }
        }
    }
}
