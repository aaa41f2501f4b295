/*
 * Backs a meal preferences screen: it loads the user's food preference groups plus two reminders
 * (lunch and restaurant preference) from IFoodAndDiningServices, posts each preference switch
 * back, and saves or disables reminder times. The constructor first fills Grouped with shimmer
 * placeholder rows, then starts the three loads together without awaiting them, so they finish
 * later and overwrite bound properties as they arrive. Each reminder keeps three strings: a
 * display label with leading zeros trimmed, an actual value in the full format, and a proxy value
 * holding the last time confirmed by the server. A picker close posts only when actual differs
 * from proxy. Turning a switch off goes through a confirmation popup and a MessagingCenter message
 * before the server call, and HasReminderMethodSet is one gate shared by both reminder saves.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using jalvoVan.Core;
using jalvoVan.Core.Controls;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Models;
using jalvoVan.Core.Resources;
using jalvoVan.Core.ViewModels;
using jalvoVan.FoodAndEntertainment.Models;
using jalvoVan.FoodAndEntertainment.Popups;
using jalvoVan.FoodAndEntertainment.Services;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace jalvoVan.FoodAndEntertainment.ViewModels
{
    public class MealPreferencesViewModel : ViewModelBase
    {
        #region PRIVATE MEMBERS

        /// <summary>
        /// Single service used for every load, save and disable call; the user is always identified
        /// by CoreAppData.UserID.
        /// </summary>
        private readonly IFoodAndDiningServices _servicesListFoodandDining;
        /// <summary>
        /// Holds the placeholder groups first, then the groups built by GetPreferenecesList.
        /// </summary>
        private ObservableCollection<GroupedListDetails> _grouped;
        private string _timeLabel;       
        private bool _enableTimePicker;
        private bool _ReminderToggled;
        /// <summary>
        /// Gate that is true when no reminder save is running; CreateReminderAction and
        /// CreatePreferenceReminderAction both check and clear it, so while either save is in
        /// flight a call to either one returns at once without posting.
        /// </summary>
        private bool HasReminderMethodSet;
        /// <summary>
        /// True only when the server is known to hold a lunch reminder; ToggleLunchReminderAction
        /// offers the disable popup only in that state.
        /// </summary>
        private bool _isLunchReminderSet;
        private string _preferenceTimeLabel;
        private bool _setPreferenceToggled;
        private bool _enablePreferenceTimePicker;
        /// <summary>
        /// Same role as _isLunchReminderSet, for the restaurant preference reminder and
        /// ToggleSetPreferenceAction.
        /// </summary>
        private bool _isPreferenceReminderSet;

        #endregion PRIVATE MEMBERS

        #region PUBLIC MEMBERS

        /// <summary>
        /// Lunch time in TimeStringFormatWithSeconds; it seeds the picker and is parsed again when
        /// posting, while TimeLabel is only a trimmed display copy.
        /// </summary>
        public string ActualTimeLabel { get; set; }
        /// <summary>
        /// Last lunch time known to be stored on the server; TimeChecker posts only when
        /// ActualTimeLabel differs from it.
        /// </summary>
        public string _ProxyTimeLabel { get; set; }
        /// <summary>
        /// Restaurant preference time in full format, used like ActualTimeLabel.
        /// </summary>
        public string ActualPreferenceTimeLabel { get; set; }
        /// <summary>
        /// Last restaurant preference time confirmed by the server, compared in
        /// PreferenceTimeChecker.
        /// </summary>
        public string _preferenceProxyTimeLabel { get; set; }
        /// <summary>
        /// When true, SavePreferenceAction posts nothing.
        /// </summary>
        public bool _isNavigated { get; set; }

        #endregion PUBLIC MEMBERS

        #region PUBLIC PROPERTIES

        public ObservableCollection<GroupedListDetails> Grouped
        {
            get => _grouped;
            set
            {
                SetProperty(ref _grouped, value);
            }
        }

        /// <summary>
        /// Display text for the lunch time, always stored with any leading '0' characters removed
        /// by the callers.
        /// </summary>
        public string TimeLabel
        {
            get => _timeLabel;
            set
            {
                SetProperty(ref _timeLabel, value);
                RaisePropertyChanged("TimeLabel");
            }
        }

        public string PreferenceTimeLabel
        {
            get => _preferenceTimeLabel;
            set
            {
                SetProperty(ref _preferenceTimeLabel, value);
                RaisePropertyChanged("PreferenceTimeLabel");
            }
        }

        /// <summary>
        /// Set true when the picker opens and false again in TimeChecker once it loses focus.
        /// </summary>
        public bool EnableTimePicker
        {
            get => _enableTimePicker;
            set
            {
                 _enableTimePicker = value;
                RaisePropertyChanged("EnableTimePicker");
            }
        }

        public bool EnablePreferenceTimePicker
        {
            get => _enablePreferenceTimePicker;
            set
            {
                _enablePreferenceTimePicker = value;
                RaisePropertyChanged("EnablePreferenceTimePicker");
            }
        }

        /// <summary>
        /// Bound switch state; ToggleLunchReminderAction and the disable path set it back to true
        /// until the server confirms the disable.
        /// </summary>
        public bool ReminderToggled
        {
            get => _ReminderToggled;
            set
            {
                _ReminderToggled = value;
                RaisePropertyChanged("ReminderToggled");
            }
        }

        public bool SetPreferenceToggled
        {
            get => _setPreferenceToggled;
            set
            {
                _setPreferenceToggled = value;
                RaisePropertyChanged("SetPreferenceToggled");
            }
        }

        /// <summary>
        /// Takes the row's GroupPreferencesDetails as its parameter and posts that row through
        /// SavePreferenceAction.
        /// </summary>
        public ICommand TogglePreferenceSwitchCommand { private set; get; }
        public ICommand ToggleSwitchCommand { private set; get; }
        public ICommand ToggleSetPreferenceCommand { private set; get; }
        /// <summary>
        /// The expression body creates a new DelegateCommand each time the property is read.
        /// </summary>
        public DelegateCommand<object> OnTimePickerCommand => new DelegateCommand<object>(OnTimePicker);
        public DelegateCommand<object> OnPreferenceTimePickerCommand => new DelegateCommand<object>(OnPreferenceTimePicker);

        #endregion PUBLIC PROPERTIES

        #region CONSTRUCTOR

        public MealPreferencesViewModel(INavigationService navigationService, IPageDialogService dialogService, IFoodAndDiningServices servicesListFoodandDining) : base(navigationService)
        {
            try
            {
                _isLunchReminderSet = false;
                _isPreferenceReminderSet = false;
                // Opens the reminder-save gate; no save can run until it is true.
                HasReminderMethodSet = true;
                _servicesListFoodandDining = servicesListFoodandDining;

                ToggleSwitchCommand = new Command(ToggleLunchReminderAction);
                ToggleSetPreferenceCommand = new Command(ToggleSetPreferenceAction);

                _servicesListFoodandDining = servicesListFoodandDining;
                TogglePreferenceSwitchCommand = new Command<GroupPreferencesDetails>(async (x) => 
                { 
                    await SavePreferenceAction(x);
                }); 
                // Placeholder rows must exist before the loads start, because GetPreferenecesList
                // clears this same collection.
                LoadPlaceHolderdata();

                // Not awaited, so the three loads run at the same time. The continuation runs only
                // on fault and logs the first inner exception. The two reminder loads catch their
                // own errors, so in practice only GetPreferenecesList failures reach it.
                Task.WhenAll(GetPreferenecesList(), GetLunchReminder(), GetRestaurantPreferenceReminder())
                    .ContinueWith(t => AnalyticsSingleton.GetInstance.Analyze(t.Exception.InnerException), TaskContinuationOptions.OnlyOnFaulted);
                
            }
            catch (Exception ex)
            {
                // Catches only failures thrown synchronously while the constructor body runs, not
                // later task faults.
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        #endregion CONSTRUCTOR

        #region PUBLIC METHODS

        /// <summary>
        /// Reads the list with a query string "wwid=&lt;UserID&gt;". Preferences[0] supplies the
        /// dietary entries and Preferences[1] the kitchen entries. Index 0 of the loop adds the
        /// dietary group, and every later index adds a kitchen group built from Preferences[1].
        /// Offline, only an alert is shown.
        /// </summary>
        public async Task GetPreferenecesList()
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                MealPreferenceList response = await _servicesListFoodandDining.GetPreferenecsListAsync(string.Format("wwid={0}", CoreAppData.UserID), "");
                // Clears the placeholder rows in place before the new collection is built; offline
                // this is skipped, so the shimmer rows stay.
                Grouped.Clear();
                // Both indexes are read without checking Count, so a response with fewer than two
                // entries throws here and the fault goes to the constructor's continuation.
                var dietaryPreference = new ObservableCollection<DietaryPreferences>(response.Preferences[0].DietaryPreferenceList);
                var kitchenPreference = new ObservableCollection<KitchenPreferences>(response.Preferences[1].KitchenPreferenceList);

                var GroupedList = new ObservableCollection<GroupedListDetails>();

                for (int groupIndex = 0; groupIndex < response.Preferences.Count; groupIndex++)
                {
                    if(groupIndex == 0)
                    {
                        EmptyPreferenceList(dietaryPreference, GroupedList);
                    }
                    else
                    {
                        // An empty kitchen list adds no group at all, so no empty header is shown.
                        if (kitchenPreference.Count != 0)
                        {
                            // Kitchen entries are grouped under the FavoriteCuisines header and
                            // copied field by field into GroupPreferencesDetails rows.
                            var kitchenGroup = new GroupedListDetails { GroupName = AppResources.FavoriteCuisines };

                            for (int index = 0; index < kitchenPreference.Count; index++)
                            {
                                var kitchen = kitchenPreference[index];
                                kitchenGroup.Add(new GroupPreferencesDetails()
                                {
                                    FoodCategoryName = kitchen.KitchenTypeName,
                                    FoodCategoryDesc = kitchen.KitchenTypeDesc,
                                    FoodPrefId = kitchen.PrefId,
                                    FoodCategoryId = kitchen.FoodCategoryId,
                                    FoodStatus = kitchen.Status,
                                    FoodTypeId = kitchen.FoodTypeId
                                });
                            }
                            GroupedList.Add(kitchenGroup);
                        }
                    }
                }
                // Assigning a new collection through SetProperty raises one change notification
                // instead of one per added group.
                Grouped = GroupedList;
                
            }
            else
            {
                CoreAppData.GetInstance.NoConnectivityAlert();
            }
        }

        /// <summary>
        /// Appends a FavoriteRestaurants group built from the dietary entries. An empty input list
        /// returns early and appends nothing. The FoodDesc value is mapped to FoodCategoryDesc.
        /// </summary>
        private void EmptyPreferenceList(ObservableCollection<DietaryPreferences> dietaryPreference, ObservableCollection<GroupedListDetails> GroupedList)
        {
            if (dietaryPreference.Count == 0)
            {
                return;
            }

            var dietaryGroup = new GroupedListDetails { GroupName = AppResources.FavoriteRestaurants };

            for (int index = 0; index < dietaryPreference.Count; index++)
            {
                var dietary = dietaryPreference[index];

                dietaryGroup.Add(new GroupPreferencesDetails()
                {
                    FoodCategoryName = dietary.FoodCategoryName,
                    FoodCategoryDesc = dietary.FoodDesc,
                    FoodPrefId = dietary.PrefId,
                    FoodCategoryId = dietary.FoodCategoryId,
                    FoodStatus = dietary.Status,
                    FoodTypeId = dietary.FoodTypeId
                });
            }

            GroupedList.Add(dietaryGroup);
        }

        /// <summary>
        /// Any returned entry means a lunch reminder exists, and the first entry's time is used.
        /// Otherwise the fixed "12:00:00" is parsed with hhmmssString and reformatted into the
        /// display format. All three labels get the same value, so loading never makes proxy differ
        /// from actual, and nothing is posted.
        /// </summary>
        private async Task GetLunchReminder()
        {
            try
            {
                var lunchReminder = await _servicesListFoodandDining.GetLunchReminder(CoreAppData.UserID);

                if (lunchReminder.Data.Count > 0)
                {
                    ReminderToggled = _isLunchReminderSet = true;
                    TimeLabel = ActualTimeLabel = _ProxyTimeLabel = lunchReminder.Data[0].ReminderTime;
                    // The trim affects only the display copy; ActualTimeLabel and _ProxyTimeLabel
                    // keep the full string.
                    TimeLabel = TimeLabel.TrimStart('0');
                }
                else
                {
                    ReminderToggled = _isLunchReminderSet = false;
                    CoreAppData.GetInstance.ExtractDateTimeFromString("12:00:00", DateConstants.DateFormats.hhmmssString, out DateTime specifiedtime);
                    TimeLabel = ActualTimeLabel = _ProxyTimeLabel = specifiedtime.ToString(DateConstants.DateFormats.TimeStringFormatWithSeconds);
                    TimeLabel = TimeLabel.TrimStart('0');
                }
            }
            catch (Exception ex)
            {
                // On failure the flag is cleared, so the disable popup is not offered; the labels
                // keep whatever they held before.
                _isLunchReminderSet = false;
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Mirrors GetLunchReminder for the restaurant preference reminder, with the same 12:00:00
        /// default and the same label handling.
        /// </summary>
        private async Task GetRestaurantPreferenceReminder()
        {
            try
            {
                var restaurantPreferenceReminder = await _servicesListFoodandDining.GetRestaurantPreferenceReminder(CoreAppData.UserID);

                if (restaurantPreferenceReminder.Data.Count > 0)
                {
                    SetPreferenceToggled = _isPreferenceReminderSet = true;
                    PreferenceTimeLabel = ActualPreferenceTimeLabel = _preferenceProxyTimeLabel = restaurantPreferenceReminder.Data[0].ReminderTime;
                    PreferenceTimeLabel = PreferenceTimeLabel.TrimStart('0');
                }
                else
                {
                    SetPreferenceToggled = _isPreferenceReminderSet = false;
                    CoreAppData.GetInstance.ExtractDateTimeFromString("12:00:00", DateConstants.DateFormats.hhmmssString, out DateTime specifiedtime);
                    PreferenceTimeLabel = ActualPreferenceTimeLabel = _preferenceProxyTimeLabel = specifiedtime.ToString(DateConstants.DateFormats.TimeStringFormatWithSeconds);
                    PreferenceTimeLabel = PreferenceTimeLabel.TrimStart('0');
                }
            }
            catch (Exception ex)
            {
                _isPreferenceReminderSet = false;
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Builds a SavePreferences request from the switched row and posts it. A null row or a
        /// true _isNavigated makes it a no-op. IsBusy is also reset in finally, so an exception
        /// thrown during the post cannot leave the screen busy.
        /// </summary>
        public async Task SavePreferenceAction(GroupPreferencesDetails data)
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    if (!_isNavigated && data != null)
                    {
                        SavePreferences savePrefRequest = new SavePreferences()
                        {
                            prefId = data.FoodPrefId,
                            CategoryId = data.FoodCategoryId,
                            FoodTypeId = data.FoodTypeId,
                            Wwid = CoreAppData.UserID,
                            Status = data.FoodStatus
                        };

                        IsBusy = true;

                        var response = await _servicesListFoodandDining.PostSavePreferenceAsync(savePrefRequest, string.Empty);
                        if (response != null)
                        {
                            // Writes the server-assigned prefId back into the row, so the next
                            // toggle of the same row sends that id; a null response keeps the old
                            // id.
                            data.FoodPrefId = response.prefId;
                        }

                        IsBusy = false;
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
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Acts only when the command parameter is exactly an ExtendedTimePicker. Focus is set on
        /// the main thread, unfocusing first when the picker is already focused. On platforms other
        /// than UWP, it seeds the picker from ActualTimeLabel, limits it to 11:30–14:00, and
        /// attaches a one-shot Unfocused handler that runs TimeChecker.
        /// </summary>
        private void OnTimePicker(object obj)
        {
            if (obj.GetType() == typeof(ExtendedTimePicker))
            {
                EnableTimePicker = true;
                var timePicker = (ExtendedTimePicker)obj;

                Device.BeginInvokeOnMainThread(() =>
                {
                    if (timePicker.IsFocused)
                    {
                        timePicker.Unfocus();
                    }
                    timePicker.Focus();
                });
                if (Device.RuntimePlatform != Device.UWP)
                {
                    // When ActualTimeLabel does not parse, the picker keeps its current time and
                    // limits.
                    if (DateTime.TryParseExact(ActualTimeLabel, DateConstants.DateFormats.TimeStringFormatWithSeconds, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime mealTime))
                    {
                        TimeSpan time = mealTime.TimeOfDay;
                        timePicker.Time = time;
                        timePicker.MinimumTime = new TimeSpan(11, 30, 0);
                        timePicker.MaximumTime = new TimeSpan(14, 00, 0);
                    }

                    // The handler is declared as null first so the lambda can refer to itself and
                    // detach after one run; without that, each opening would stack another
                    // TimeChecker call.
                    EventHandler<FocusEventArgs> unfocusedHandler = null;
                    unfocusedHandler = (sender, args) =>
                    {
                        TimeChecker(timePicker);
                        timePicker.Unfocused -= unfocusedHandler;
                    };
                    timePicker.Unfocused += unfocusedHandler;
                }
            }
        }

        /// <summary>
        /// Adds the picked TimeSpan to today's date and checks it against 11:30–14:00, both ends
        /// inclusive. For example, 14:00 is accepted, while 14:01 only shows the
        /// LunchReminderTimeFrame toast and leaves every label unchanged. EnableTimePicker is
        /// cleared in either case.
        /// </summary>
        private void TimeChecker(ExtendedTimePicker timePicker)
        {

            TimeSpan time = timePicker.Time;
            var x = DateTime.Today + time;
            EnableTimePicker = false;

            // Both bounds must parse with hhmmssString for any check, label update or save to run.
            if (DateTime.TryParseExact("11:30:00", DateConstants.DateFormats.hhmmssString, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime mealStartTime) && DateTime.TryParseExact("14:00:00", DateConstants.DateFormats.hhmmssString, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime mealEndTime))
            {
                if (x.TimeOfDay >= mealStartTime.TimeOfDay && x.TimeOfDay <= mealEndTime.TimeOfDay)
                {                    
                    ActualTimeLabel = TimeLabel = x.ToString(DateConstants.DateFormats.TimeStringFormatWithSeconds);
                    TimeLabel = TimeLabel.TrimStart('0');

                    // Posts only a real change. Picking the same time as the last confirmed one,
                    // for example keeping 12:00 after a fresh load, sends nothing. Task.Run makes
                    // the save fire-and-forget on a background thread.
                    if (_ProxyTimeLabel != ActualTimeLabel)
                    {
                        Task.Run(async () =>
                        {
                            await CreateReminderAction();
                        });
                    }
                }
                else
                {
                    CoreAppData.GetInstance.InvokeToast(AppResources.LunchReminderTimeFrame);
                }
            }
        }

        /// <summary>
        /// Same flow as OnTimePicker, but for the restaurant preference picker, limited to
        /// 08:00–14:00 and finished by PreferenceTimeChecker.
        /// </summary>
        private void OnPreferenceTimePicker(object obj)
        {
            if (obj.GetType() == typeof(ExtendedTimePicker))
            {
                EnablePreferenceTimePicker = true;
                var timePicker = (ExtendedTimePicker)obj;

                Device.BeginInvokeOnMainThread(() =>
                {
                    if (timePicker.IsFocused)
                    {
                        timePicker.Unfocus();
                    }
                    timePicker.Focus();
                });
                if (Device.RuntimePlatform != Device.UWP)
                {
                    if (DateTime.TryParseExact(ActualPreferenceTimeLabel, DateConstants.DateFormats.TimeStringFormatWithSeconds, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime mealTime))
                    {
                        TimeSpan time = mealTime.TimeOfDay;
                        timePicker.Time = time;
                        timePicker.MinimumTime = new TimeSpan(8, 00, 0);
                        timePicker.MaximumTime = new TimeSpan(14, 00, 0);
                    }

                    EventHandler<FocusEventArgs> unfocusedHandler = null;
                    unfocusedHandler = (sender, args) =>
                    {
                        PreferenceTimeChecker(timePicker);
                        timePicker.Unfocused -= unfocusedHandler;
                    };
                    timePicker.Unfocused += unfocusedHandler;
                }
            }
        }

        /// <summary>
        /// Same checks as TimeChecker with an inclusive 08:00–14:00 window. For example, 07:59
        /// shows the RestaurantPreferenceReminderTimeFrame toast, and 08:00 is accepted and saved
        /// when it differs from _preferenceProxyTimeLabel.
        /// </summary>
        private void PreferenceTimeChecker(ExtendedTimePicker timePicker)
        {

            TimeSpan time = timePicker.Time;
            var x = DateTime.Today + time;
            EnablePreferenceTimePicker = false;

            if (DateTime.TryParseExact("08:00:00", DateConstants.DateFormats.hhmmssString, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime mealStartTime) && DateTime.TryParseExact("14:00:00", DateConstants.DateFormats.hhmmssString, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime mealEndTime))
            {
                if (x.TimeOfDay >= mealStartTime.TimeOfDay && x.TimeOfDay <= mealEndTime.TimeOfDay)
                {
                    ActualPreferenceTimeLabel = PreferenceTimeLabel = x.ToString(DateConstants.DateFormats.TimeStringFormatWithSeconds);
                    PreferenceTimeLabel = PreferenceTimeLabel.TrimStart('0');

                    if (_preferenceProxyTimeLabel != ActualPreferenceTimeLabel)
                    {
                        Task.Run(async () =>
                        {
                            await CreatePreferenceReminderAction();
                        });
                    }
                }
                else
                {
                    CoreAppData.GetInstance.InvokeToast(AppResources.RestaurantPreferenceReminderTimeFrame);
                }
            }
        }               

        /// <summary>
        /// Runs only when the shared gate is open and closes it for the whole call; finally reopens
        /// it and clears IsBusy. Offline, only an alert is shown. ActualTimeLabel is reparsed and
        /// sent in hhmmssString form.
        /// </summary>
        public async Task CreateReminderAction()
        {
            if (HasReminderMethodSet)
            {
                HasReminderMethodSet = false;
                try
                {
                    if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                    {
                        IsBusy = true;

                        CoreAppData.GetInstance.ExtractDateTimeFromString(ActualTimeLabel, DateConstants.DateFormats.TimeStringFormatWithSeconds, out DateTime time);

                        SaveLunchReminder req = new SaveLunchReminder
                        {
                            Wwid = CoreAppData.UserID,
                            LunchTime = time.ToString(DateConstants.DateFormats.hhmmssString)
                        };

                        var response = await _servicesListFoodandDining.PostLunchReminder(req, string.Empty);

                        // Success is a case-insensitive match of the response message against
                        // AppResources.Success; any other message counts as failure.
                        if (response.Message.ToLower() == AppResources.Success.ToLower())
                        {
                            _isLunchReminderSet = true;
                            // Recording the confirmed time as the proxy stops the same time from
                            // being posted again on the next picker close.
                            _ProxyTimeLabel = ActualTimeLabel;
                            Device.BeginInvokeOnMainThread(() => { CoreAppData.GetInstance.InvokeToast(AppResources.LunchTimeReminderSet); });
                        }
                        else
                        {
                            _isLunchReminderSet = false;
                            Device.BeginInvokeOnMainThread(() => { CoreAppData.GetInstance.InvokeToast(AppResources.LunchTimeReminderNotSet); });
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
                    _isLunchReminderSet = false;
                    CoreAppData.GetInstance.InvokeToast(AppResources.LunchTimeReminderNotSet);
                }
                finally
                {
                    HasReminderMethodSet = true;
                    IsBusy = false;
                }
            }
        }

        /// <summary>
        /// Shares the gate with CreateReminderAction and has no connectivity check. Success is
        /// judged by result.Code matching HttpResponseCode.Instance.Success, and the server's own
        /// message is shown as a toast either way.
        /// </summary>
        public async Task CreatePreferenceReminderAction()
        {
            if (HasReminderMethodSet)
            {
                HasReminderMethodSet = false;
                try
                {
                    IsBusy = true;

                    CoreAppData.GetInstance.ExtractDateTimeFromString(ActualPreferenceTimeLabel, DateConstants.DateFormats.TimeStringFormatWithSeconds, out DateTime time);

                    PreferenceReminderPost preferenceReminder = new PreferenceReminderPost
                    {
                        WWID = CoreAppData.UserID,
                        Time = time.ToString(DateConstants.DateFormats.hhmmssString)
                    };

                    var result = await _servicesListFoodandDining.SaveRestaurantPreferenceReminder(preferenceReminder);

                    if (result.Code == HttpResponseCode.Instance.Success)
                    {
                        _isPreferenceReminderSet = true;
                        // After a confirmed save, the proxy matches the actual value, so
                        // PreferenceTimeChecker skips reposting that time.
                        _preferenceProxyTimeLabel = ActualPreferenceTimeLabel;
                    }
                    else
                    {
                        _isPreferenceReminderSet = false;
                    }

                    Device.BeginInvokeOnMainThread(() => { CoreAppData.GetInstance.InvokeToast(result.Message); });
                }
                catch (Exception ex)
                {
                    _isPreferenceReminderSet = false;
                    AnalyticsSingleton.GetInstance.Analyze(ex);
                    Device.BeginInvokeOnMainThread(() => { CoreAppData.GetInstance.InvokeToast(AppResources.RestaurantPreferenceReminderNotSet); });
                }
                finally
                {
                    HasReminderMethodSet = true;
                    IsBusy = false;
                }
            }
        }

        /// <summary>
        /// Acts only when the switch reads off while a lunch reminder is known to be set. The
        /// switch is put back on, and the server disable waits for the popup's
        /// "DisableLunchReminder" message. Turning the switch on does nothing here; a reminder is
        /// created only by picking a time.
        /// </summary>
        public void ToggleLunchReminderAction()
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                try
                {
                    if (ReminderToggled == false && _isLunchReminderSet)
                    {
                        ReminderToggled = true;

                        // Unsubscribing first keeps a second toggle before confirmation from
                        // registering a duplicate handler.
                        MessagingCenter.Unsubscribe<DisableReminderPopUp>(this, "DisableLunchReminder");
                        MessagingCenter.Subscribe<DisableReminderPopUp>(this, "DisableLunchReminder", (sender) =>
                        {
                            // The handler removes itself before starting the disable, so one
                            // confirmation triggers one server call. If the popup closes without
                            // sending the message, the switch simply stays on.
                            MessagingCenter.Unsubscribe<DisableReminderPopUp>(this, "DisableLunchReminder");
                            Task.Run(async () =>
                            {
                                await DisableLunchReminderTask();
                            });
                        });

                        var disableLunchReminder = new DisableReminderPopUp(ReminderType.LunchReminder);
                        _ = PopupNavigation.Instance.PushAsync(disableLunchReminder);
                    }
                }
                catch (Exception ex)
                {
                    // Any failure while subscribing or showing the popup leaves the switch on,
                    // matching the still-set reminder.
                    ReminderToggled = true;
                    AnalyticsSingleton.GetInstance.Analyze(ex);
                }
            }
            else
            {
                CoreAppData.GetInstance.NoConnectivityAlert();
            }
        }

        /// <summary>
        /// Same confirmation flow as ToggleLunchReminderAction, keyed on
        /// "DisableRestaurantPreferenceReminder" and _isPreferenceReminderSet.
        /// </summary>
        public void ToggleSetPreferenceAction()
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                try
                {
                    if (SetPreferenceToggled == false && _isPreferenceReminderSet)
                    {
                        SetPreferenceToggled = true;

                        MessagingCenter.Unsubscribe<DisableReminderPopUp>(this, "DisableRestaurantPreferenceReminder");
                        MessagingCenter.Subscribe<DisableReminderPopUp>(this, "DisableRestaurantPreferenceReminder", (sender) =>
                        {
                            MessagingCenter.Unsubscribe<DisableReminderPopUp>(this, "DisableRestaurantPreferenceReminder");
                            Task.Run(async () =>
                            {
                                await DisableRestaurantPreferenceReminder();
                            });
                        });

                        var disableLunchReminder = new DisableReminderPopUp(ReminderType.RestaurantPreferenceReminder);
                        _ = PopupNavigation.Instance.PushAsync(disableLunchReminder);
                    }
                }
                catch (Exception ex)
                {
                    SetPreferenceToggled = true;
                    AnalyticsSingleton.GetInstance.Analyze(ex);
                }
            }
            else
            {
                CoreAppData.GetInstance.NoConnectivityAlert();
            }
        }

        /// <summary>
        /// On a success code, resets all three lunch labels to the 12:00:00 default and turns the
        /// switch and flag off. Any other code, or an exception, keeps the switch on, and the
        /// exception also shows a toast.
        /// </summary>
        private async Task DisableLunchReminderTask()
        {
            try
            {
                IsBusy = true;

                var response = await _servicesListFoodandDining.DisableReminder(CoreAppData.UserID, ReminderType.LunchReminder);

                if (response.Code == HttpResponseCode.Instance.Success)
                {
                    CoreAppData.GetInstance.ExtractDateTimeFromString("12:00:00", DateConstants.DateFormats.hhmmssString, out DateTime specifiedtime);
                    // Setting proxy equal to actual keeps the reset default from counting as a
                    // change that TimeChecker would post.
                    TimeLabel = ActualTimeLabel = _ProxyTimeLabel = specifiedtime.ToString(DateConstants.DateFormats.TimeStringFormatWithSeconds);
                    TimeLabel = TimeLabel.TrimStart('0');
                    ReminderToggled = false;
                    _isLunchReminderSet = false;
                }
                else
                {
                    ReminderToggled = true;
                }
            }
            catch (Exception ex)
            {
                ReminderToggled = true;
                AnalyticsSingleton.GetInstance.Analyze(ex);
                CoreAppData.GetInstance.InvokeToast(AppResources.CouldntDisableLunchReminder);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Mirrors DisableLunchReminderTask for the restaurant preference reminder, resetting its
        /// labels to 12:00:00 on success.
        /// </summary>
        private async Task DisableRestaurantPreferenceReminder()
        {
            try
            {
                IsBusy = true;

                var response = await _servicesListFoodandDining.DisableReminder(CoreAppData.UserID, ReminderType.RestaurantPreferenceReminder);

                if (response.Code == HttpResponseCode.Instance.Success)
                {
                    CoreAppData.GetInstance.ExtractDateTimeFromString("12:00:00", DateConstants.DateFormats.hhmmssString, out DateTime specifiedtime);
                    PreferenceTimeLabel = ActualPreferenceTimeLabel = _preferenceProxyTimeLabel = specifiedtime.ToString(DateConstants.DateFormats.TimeStringFormatWithSeconds);
                    PreferenceTimeLabel = PreferenceTimeLabel.TrimStart('0');
                    SetPreferenceToggled = false;
                    _isPreferenceReminderSet = false;
                }
                else
                {
                    SetPreferenceToggled = true;
                }
            }
            catch (Exception ex)
            {
                SetPreferenceToggled = true;
                AnalyticsSingleton.GetInstance.Analyze(ex);
                CoreAppData.GetInstance.InvokeToast(AppResources.CouldntDisablePreferenceReminder);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Goes to the food and entertainment home when FoodAndDiningAppData.SetPref is true, and
        /// to the main home otherwise. The flag is cleared after that navigation starts, so the
        /// next back press uses the main home.
        /// </summary>
        public void GoBack()
        {
            if (FoodAndDiningAppData.SetPref)
            {
                _ = NavigationService.NavigateAsync(NavigationData.FoodAndEntertainmentHomePagePath);
                FoodAndDiningAppData.SetPref = false;
            }
            else
            {
                _ = NavigationService.NavigateAsync(NavigationData.HomePagePath);
            }
        }

        /// <summary>
        /// Builds 2 groups of 4 rows, each flagged ShowShimmer, with fixed filler text so rows have
        /// width while loading. GetPreferenecesList clears this collection once data arrives.
        /// </summary>
        private void LoadPlaceHolderdata()
        {

            var text = "xxxxxxxxxxxxx";

            Grouped = new ObservableCollection<GroupedListDetails>();
            for (int i = 0; i < 2; i++)
            {
                var details = new GroupedListDetails { GroupName = "", ShowShimmer = true };

                for (int index = 0; index < 4; index++)
                {
                    var temp = new GroupPreferencesDetails
                    {

                        FoodCategoryName = text,
                        ShowShimmer = true
                    };
                    details.Add(temp);
                }

                Grouped.Add(details);
            }
        }



        #endregion PUBLIC METHODS
    }

}
