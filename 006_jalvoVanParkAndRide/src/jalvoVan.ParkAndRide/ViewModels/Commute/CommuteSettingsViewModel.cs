/*
 * Drives a screen that lists the signed-in user's saved commutes. Each navigation to the page
 * first fills the list with shimmer placeholder rows, then fetches the user's commutes from the
 * park-and-ride service on the main thread. It rebuilds the list with trimmed display times and
 * joined day names, and sets an empty-state flag. Edit opens the create-commute page with the
 * chosen commute. Delete asks for confirmation in a popup, posts the deletion, then reruns Init to
 * reload the list. Failures go to the analytics singleton, and fetch and delete failures also show
 * a generic alert.
 */
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Resources;
using jalvoVan.Core.ViewModels;
using jalvoVan.ParkAndRide.Models.Commute;
using jalvoVan.ParkAndRide.Popups;
using jalvoVan.ParkAndRide.Services;
using jalvoVan.ParkAndRide.Views.Commute;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace jalvoVan.ParkAndRide.ViewModels.Commute
{
    /// <summary>
    /// Defines the <see cref="CommuteSettingsViewModel" />.
    /// </summary>
    public class CommuteSettingsViewModel : ViewModelBase
    {
        #region Private Members

        /// <summary>
        /// Defines the _parkAndRideServices.
        /// </summary>
        private readonly IParkAndRideServices _parkAndRideServices;

        /// <summary>
        /// Defines the _isMenuVisible.
        /// </summary>
        private bool _isMenuVisible;

        /// <summary>
        /// Defines the _noDataTextVisibility.
        /// </summary>
        private bool _noDataTextVisibility;

        /// <summary>
        /// Defines the _mainView.
        /// </summary>
        private bool _mainView;

        #endregion Private Members

        #region Public Properties

        /// <summary>
        /// Gets or sets a value indicating whether IsMenuVisible.
        /// </summary>
        public bool IsMenuVisible
        {
            // Backing field for the menu flag; SetProperty raises a change notification only when
            // the new value differs from the stored one.
            get { return _isMenuVisible; }

            set
            {
                SetProperty(ref _isMenuVisible, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether NoDataTextVisibility.
        /// </summary>
        public bool NoDataTextVisibility
        {
            get
            {
                return _noDataTextVisibility;
            }
            set
            {
                // Unlike IsMenuVisible, this setter raises PropertyChanged on every assignment,
                // even when the value is unchanged.
                _noDataTextVisibility = value;
                RaisePropertyChanged(nameof(NoDataTextVisibility));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether MainView.
        /// </summary>
        public bool MainView
        {
            get
            {
                return _mainView;
            }
            set
            {
                // Copied from Helper.CommuteMainView on each Init, so the page's layout choice
                // follows that shared flag.
                _mainView = value;
                RaisePropertyChanged(nameof(MainView));
            }
        }

        /// <summary>
        /// Starts as an empty collection so bindings see a non-null list before Init runs.
        /// </summary>
        private ObservableCollection<CommuteSettingsListModel> _commuteSettingsList = new ObservableCollection<CommuteSettingsListModel>();

        public ObservableCollection<CommuteSettingsListModel> CommuteSettingsList
        {
            get
            {
                return _commuteSettingsList;
            }
            set
            {
                // Replacing the whole collection needs this notification so the bound list view
                // switches to the new instance; LoadPlaceHolderData relies on it.
                _commuteSettingsList = value;
                RaisePropertyChanged(nameof(CommuteSettingsList));
            }
        }



        /// <summary>
        /// Gets the OnCommuteEditCommand.
        /// </summary>
        public ICommand OnCommuteEditCommand { get; private set; }

        /// <summary>
        /// Gets the OnCommuteDeleteCommand.
        /// </summary>
        public ICommand OnCommuteDeleteCommand { get; private set; }

        /// <summary>
        /// Gets the CreateCommuteCommand.
        /// </summary>
        public ICommand CreateCommuteCommand { get; private set; }

        /// <summary>
        /// Gets the BackCommand.
        /// </summary>
        public ICommand BackCommand { get; private set; }

        #endregion Public Properties

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CommuteSettingsViewModel"/> class.
        /// </summary>
        /// <param name="navigationService">The navigationService<see cref="INavigationService"/>.</param>
        /// <param name="parkAndRideServices">The parkAndRideServices<see cref="IParkAndRideServices"/>.</param>
        /// <param name="pageDialogService">The pageDialogService<see cref="IPageDialogService"/>.</param>
        public CommuteSettingsViewModel(INavigationService navigationService, IParkAndRideServices parkAndRideServices, IPageDialogService pageDialogService) : base(navigationService)
        {
            //Services
            _parkAndRideServices = parkAndRideServices;

            //Command Init
            OnCommuteEditCommand = new Command<UserCommuteModel>(async (x) => await OnCommuteEditCommandAction(x));
            // The command parameter is the bound UserCommuteModel row; the delete action uses its
            // ID.
            OnCommuteDeleteCommand = new Command<UserCommuteModel>(async (x) => await OnCommuteDeleteCommandAction(x));
            CreateCommuteCommand = new Command(async () => await CreateCommuteCommandAction());
            // Both parameterless commands wrap their async actions in lambdas, so callers of
            // Execute do not wait for them to finish.
            BackCommand = new Command(async () => await OnBackCommandAction());
        }

        #endregion Constructor


        #region Public Methods

        /// <summary>
        /// The OnBackCommandAction.
        /// </summary>
        /// <returns>The <see cref="Task"/>.</returns>
        public async Task OnBackCommandAction()
        {
            try
            {
                // Pops every page above the root of the navigation stack; a failure is only
                // logged, and the user stays on this page.
                await NavigationService.GoBackToRootAsync();
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// The Init.
        /// </summary>
        public void Init()
        {
            try
            {
                // Placeholders go in first so the list shows shimmer rows while the real fetch is
                // still pending.
                LoadPlaceHolderData();

                MainView = Helper.CommuteMainView;


                // On UWP the fetch goes through GetCommuteSettingsForWindows; both branches queue
                // CommuteSettingsMethodd on the main thread, so Init returns before any data
                // arrives. Exceptions thrown inside the queued fetch are handled there, not by
                // this catch.
                if (Device.RuntimePlatform == "UWP")
                {
                    GetCommuteSettingsForWindows();
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () => await GetCommuteSettings());
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// The OnCommuteEditCommandAction.
        /// </summary>
        /// <param name="obj">The obj<see cref="UserCommuteModel"/>.</param>
        /// <returns>The <see cref="Task"/>.</returns>
        public async Task OnCommuteEditCommandAction(UserCommuteModel obj)
        {
            {
                try
                {
                    // Taps that arrive while IsBusy is true are ignored, which keeps a quick
                    // double tap from opening the edit page twice.
                    if (!IsBusy)
                    {
                        IsBusy = true;

                        var navParams = new NavigationParameters();

                        // The "Edit" key carries the selected commute, and "NavParams" carries
                        // this page's path so the edit page knows where it was opened from.
                        navParams.Add("Edit", obj);

                        navParams.Add("NavParams", NavData.CommuteSettingsPagePath);

                        var navPath = navParams;
                        // UWP navigates with the full page path; other platforms use the page name
                        // alone.
                        if (Device.RuntimePlatform == "UWP")
                        {
                            await NavigationService.NavigateAsync(NavData.CreateCommutePagePath, navPath);
                        }
                        else
                        {
                            await NavigationService.NavigateAsync(NavData.CreateCommutePage, navPath);
                        }

                        IsBusy = false;
                    }
                }
                catch (Exception ex)
                {
                    AnalyticsSingleton.GetInstance.Analyze(ex);
                }
            }
        }

        /// <summary>
        /// The OnCommuteDeleteCommandAction.
        /// </summary>
        /// <param name="obj">The obj<see cref="UserCommuteModel"/>.</param>
        /// <returns>The <see cref="Task"/>.</returns>
        public async Task OnCommuteDeleteCommandAction(UserCommuteModel obj)
        {
            // Builds a confirmation popup from resource strings for the title, the question and
            // the button text.
            CustomDialogPopup confirmationPopup = new CustomDialogPopup(
                   AppResources.DeleteCommute,
                   AppResources.AreYouSureText,
                   AppResources.DeleteText,
                   false);

            await PopupNavigation.Instance.PushAsync(confirmationPopup);
            // The popup is pushed first, then Show is awaited; deletion runs only when it yields
            // true.
            if (await confirmationPopup.Show())
            {
                // Deletes by the row's ID; the list is refreshed inside DeleteCommuteSetting on
                // success.
                await DeleteCommuteSetting(obj.ID);
            }
        }

        /// <summary>
        /// The GetCommuteSettingsForWindows.
        /// </summary>
        public void GetCommuteSettingsForWindows()
        {
            // Queues the shared fetch on the main thread and returns at once, without waiting for
            // it.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await CommuteSettingsMethodd();
            });
        }

        public async Task CommuteSettingsMethodd()
        {
            {
                try
                {
                    // IsBusy is set here and cleared after the try/catch at the end of the method,
                    // so every path, including failures, resets it.
                    IsBusy = true;

                    // Fetches only with full internet access; otherwise the placeholders are
                    // cleared and a no-connectivity alert is shown.
                    if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                    {
                        var res = await _parkAndRideServices.GetAllCommuteSettings(CoreAppData.UserID);
                        // The placeholder rows are cleared before the null check, so a null
                        // response leaves an empty list and NoDataTextVisibility unchanged.
                        CommuteSettingsList.Clear();

                        if (res != null)
                        {
                            if (res.Message == AppResources.Success)
                            {
                                foreach (var item in res.Data)
                                {
                                    var homeTime = item.FromHomeCommuteTime;
                                    // TrimStart removes every leading '0' character, so "08:30 AM"
                                    // becomes "8:30 AM" for display; a time such as "00:15"
                                    // becomes ":15". The untrimmed value is still stored in
                                    // FromHomeCommuteTime.
                                    homeTime = homeTime.TrimStart('0');

                                    var officeTime = item.FromOfficeCommuteTime;
                                    officeTime = officeTime.TrimStart('0');

                                    var title = item.CommuteFromLabel;

                                    // Any "from" label that contains the office label text is
                                    // shown as just the office label; other labels are kept as
                                    // they are.
                                    if (item.CommuteFromLabel.Contains(AppResources.OfficeLabel))
                                        title = AppResources.OfficeLabel;

                                    // Copies each field of the response item into a new list row,
                                    // together with the adjusted title and the trimmed display
                                    // times.
                                    CommuteSettingsList.Add(new CommuteSettingsListModel()
                                    {
                                        // Common values assigned
                                        Address = item.Address,
                                        CommuteFromLabel = title,
                                        CommuteModeID = item.CommuteModeID,
                                        CommuteToLabel = item.CommuteToLabel,
                                        DayFridayActive = item.DayFridayActive,
                                        DayMondayActive = item.DayMondayActive,
                                        DaySaturdayActive = item.DaySaturdayActive,
                                        DaySundayActive = item.DaySundayActive,
                                        DayThursdayActive = item.DayThursdayActive,
                                        DayTuesdayActive = item.DayTuesdayActive,
                                        DayWednesdayActive = item.DayWednesdayActive,
                                        FromHomeCommuteTime = item.FromHomeCommuteTime,
                                        FromHomeCommuteType = item.FromHomeCommuteType,
                                        FromOfficeCommuteTime = item.FromOfficeCommuteTime,
                                        FromOfficeCommuteType = item.FromOfficeCommuteType,
                                        Title = item.Title,
                                        ID = item.ID,
                                        Wwid = item.Wwid,
                                        IsRoundTripOpted=item.IsRoundTripOpted,
                                        HomeLocationId=item.HomeLocationId,
                                        HomeLocationName=item.HomeLocationName,
                                        CommuteModeName = item.CommuteModeName,
                                        FromHomeCommuteTimeUIDisplay = homeTime,
                                        FromOfficeCommuteTimeUIDisplay = officeTime,
                                        OfficeLocationName = item.OfficeLocationName,
                                        OfficeLocationId = item.OfficeLocationId
                                    });
                                }

                                // Day strings are built only when rows exist; with zero rows the
                                // empty-state text is shown instead.
                                if (CommuteSettingsList.Count > 0)
                                {
                                    SetDays();

                                    NoDataTextVisibility = false;
                                }
                                else
                                {
                                    NoDataTextVisibility = true;
                                }
                            }
                            else
                                CoreAppData.GetInstance.GenericAlert(string.Empty, res.Message.ToString());
                        }
                    }
                    else
                    {
                        CommuteSettingsList.Clear();
                        CoreAppData.GetInstance.NoConnectivityAlert();
                    }
                }
                catch (Exception e)
                {
                    AnalyticsSingleton.GetInstance.Analyze(e);

                    // The failure alert is dispatched to the main thread because this method may
                    // be running off it.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.FailedToFetchCommuteDetails);
                    });
                }

                IsBusy = false;
            }
        }

        /// <summary>
        /// The GetCommuteSettings.
        /// </summary>
        /// <returns>The <see cref="Task"/>.</returns>
        public async Task GetCommuteSettings()
        {

            // Same fetch as the UWP path, but awaited directly by the caller that queued it from
            // Init.
            await CommuteSettingsMethodd();
        }

        /// <summary>
        /// The DeleteCommuteSetting.
        /// </summary>
        /// <param name="id">The id<see cref="int"/>.</param>
        /// <returns>The <see cref="Task"/>.</returns>
        public async Task DeleteCommuteSetting(int id)
        {
            try
            {
                // The connectivity check happens before IsBusy is set; without internet the user
                // only sees the no-connectivity alert.
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    IsBusy = true;

                    // The service call takes a body object that wraps just the commute setting's
                    // ID.
                    var settingToDelete = new DeleteCommuteSettingModel()
                    {
                        CommuteSettingId = id
                    };

                    var res = await _parkAndRideServices.PostDeleteCommuteSetting(settingToDelete);

                    if (res != null)
                    {
                        if (res.Message == AppResources.Success)
                        {
                            CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.DeletionSuccessful);
                            // After a successful delete, Init reloads placeholders and queues a
                            // fresh fetch, so the deleted row disappears once that fetch finishes.
                            Init();

                        }
                        else
                            CoreAppData.GetInstance.GenericAlert(string.Empty, res.Message.ToString());
                    }
                }
                else
                    CoreAppData.GetInstance.NoConnectivityAlert();
            }

            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);

                Device.BeginInvokeOnMainThread(() =>
                {
                    CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.DeleteFailedTryLater);
                });
            }

            // Runs on every path. Because Init only queues the refetch, this reset happens before
            // the queued fetch sets IsBusy true again.
            IsBusy = false;
        }

        /// <summary>
        /// The SetDays.
        /// </summary>
        public void SetDays()
        {
            try
            {
                // Iterates a ToList snapshot of the collection and updates each row's Days in
                // place.
                foreach (var item in CommuteSettingsList.ToList())
                {
                    StringBuilder _sb = new StringBuilder();

                    // The builder starts from the row's current Days text, so any existing value
                    // is kept as a prefix ahead of the new day names.
                    _sb.Append(item.Days);

                    var check = false;

                    // A day counts only when its flag equals exactly 1; any other value leaves
                    // that day out. Days are appended in order from Sunday to Saturday.
                    if (item.DaySundayActive == 1)
                    {
                        _sb.Append($"{AppResources.Sun}, ");
                        check = true;
                    }

                    if (item.DayMondayActive == 1)
                    {
                        _sb.Append($"{AppResources.Mon}, ");
                        check = true;
                    }

                    if (item.DayTuesdayActive == 1)
                    {
                        _sb.Append($"{AppResources.Tue}, ");
                        check = true;
                    }

                    if (item.DayWednesdayActive == 1)
                    {
                        _sb.Append($"{AppResources.Wed}, ");
                        check = true;
                    }

                    if (item.DayThursdayActive == 1)
                    {
                        _sb.Append($"{AppResources.Thu}, ");
                        check = true;
                    }

                    if (item.DayFridayActive == 1)
                    {
                        _sb.Append($"{AppResources.Fri}, ");
                        check = true;
                    }

                    if (item.DaySaturdayActive == 1)
                    {
                        _sb.Append($"{AppResources.Sat}, ");

                        check = true;
                    }

                    // Days is replaced only when at least one day flag is set; otherwise its old
                    // value is kept.
                    if (check)
                        item.Days = _sb.ToString();

                    // Removes the last two characters, the trailing ", ". For example, Monday and
                    // Wednesday active give "Mon, Wed, " and then "Mon, Wed". With no active days,
                    // the last two characters of any existing non-empty Days text are still cut
                    // off.
                    if (!string.IsNullOrEmpty(item.Days))
                        item.Days = item.Days.Remove(item.Days.Length - 2);
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// The CreateCommuteCommandAction.
        /// </summary>
        private async Task CreateCommuteCommandAction()
        {
            try
            {
                // While CoreAppData.RgPluginWait is true, the tap is ignored and no popup opens.
                if (!CoreAppData.RgPluginWait)
                {
                    // The floating layout gets the navigation service and this page's path, so it
                    // can navigate onward and know where it was opened from.
                    CommuteFloatingLayout floatingLayout = new CommuteFloatingLayout(
                        NavigationService, NavData.CommuteSettingsPagePath);

                    await PopupNavigation.Instance.PushAsync(floatingLayout);

                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// The LoadPlaceHolderData.
        /// </summary>
        private void LoadPlaceHolderData()
        {
            // Filler text for each visible field of a placeholder row, shown while the rows
            // shimmer.
            string x = "xxxxxxxxxx";
            // A fresh collection replaces the current one, which drops any rows from an earlier
            // load before the placeholders are added.
            CommuteSettingsList = new ObservableCollection<CommuteSettingsListModel>();
            // Adds eight placeholder rows, each with ShowShimmer set so the view shows them in a
            // loading state.
            for (int i = 0; i < 8; i++)
            {
                var cmsm = new CommuteSettingsListModel()
                {
                    Title = x,
                    Days = x,
                    FromHomeCommuteTimeUIDisplay = x,
                    FromOfficeCommuteTimeUIDisplay = x,
                    ShowShimmer = true,
                };

                CommuteSettingsList.Add(cmsm);
            }
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Init runs on every navigation to this page, including returns from the edit page, so
            // the list is always reloaded.
            Init();
        }

        public void GoBack()
        {
            // The navigation task is not awaited, so GoBack returns before the main commute page
            // is shown, and errors from the navigation are not observed here.
            NavigationService.NavigateAsync(NavData.CommuteMainPagePath);
        }

        #endregion Private Methods
    }
}
