/*
 * Drives a home screen. When the page is shown, it fills the card and widget collections with
 * shimmer placeholders and sends any pending widget or card preference changes. It then loads
 * dashboard data and the enabled widget list and rebuilds both collections on the main thread.
 * Each dashboard entry becomes at most one card, chosen by its Template string, and several
 * entries also write shared app-wide values such as release notes, a map image, bulletin limits
 * and live parking labels. Card, widget and message-board taps go through commands to page
 * navigation, and one _isNavigated flag blocks repeated taps until it is cleared again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.IdentityModel.Clients.ActiveDirectory;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Services;
using jalvoVan.Core;
using jalvoVan.Core.Constants;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Interfaces;
using jalvoVan.Core.Models;
using jalvoVan.Core.Popups;
using jalvoVan.Core.Resources;
using jalvoVan.Core.ViewModels;
using jalvoVan.Services;
using jalvoVan.Models;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Essentials;
using jalvoVan.Bulletin.Constants;
using jalvoVan.Bulletin;
using jalvoVan.Bulletin.Lockers.Models;
using SkiaSharp;
using jalvoVan.FoodAndEntertainment.Services;
using jalvoVan.Views;
using UltimateXF;
using UltimateXF.Widget.Charts.Models.BarChart;
using Microcharts;
using jalvoVan.FoodAndEntertainment.Models;

namespace jalvoVan.ViewModels
{
    /// <summary>
    /// View model bound to the home page. It keeps its UI flags, the card and widget collections
    /// and the commands, and reads and writes the static holders AppData, CoreAppData, SmartAppData
    /// and BulletinAppData as state that outlives this instance.
    /// </summary>
    public class HomeViewModel : ViewModelBase
    {
        private readonly IPageDialogService _dialogService;
        /// <summary>
        /// Source of dashboard data, widget preferences and card preferences. Every call to it in
        /// this class is made only after Connectivity.NetworkAccess reports Internet.
        /// </summary>
        private readonly IMainServices _MainServices;
        /// <summary>
        /// Used only to build the food order popup opened by widget id 5.
        /// </summary>
        private readonly IFoodAndDiningServices _foodAndDiningServices;
        private ObservableCollection<WidgetsModel> _widgetsList;
        private List<SpecialFoodForToday> _specialFoodForTodayList;
        private ObservableCollection<CardLayout> _cardsList;
        public bool _isUpdateVisible { get; set; } = false;
        /// <summary>
        /// Set true in OnNavigatedTo while placeholders are shown and set false once
        /// DisplayCardsData starts building real cards; while it is true, message-board value 3
        /// does nothing.
        /// </summary>
        private bool ShowShimmer { get; set; } = false;
        /// <summary>
        /// Static, so its value is shared by every instance and survives re-creation of the view
        /// model. It starts true, so the update check runs when no timestamp has been stored for
        /// the current user.
        /// </summary>
        public static bool _Getpopup { get; set; } = true;
        /// <summary>
        /// Bound pane height; it is set back to 110 both when the page is shown online and when
        /// dashboard data arrives.
        /// </summary>
        public double HeightOfWidgetPane { get => _heightOfWidgetPane; set => SetProperty(ref _heightOfWidgetPane, value); }

        private bool _isErrorMessageVisible;
        private bool _isParkingAvaliable = true;
        private bool _ismycaravail = true;
        private bool _isdatatemplate = true;
        private bool _isremovecardvisible;
        private bool _isEnableMoreIcon = true;
        private int _width;
        private double _heightOfWidgetPane = 110;
        private bool _isWidgetpanelVisible = false;
        private bool _CardSettingButton;
        /// <summary>
        /// Copied from the dashboard response and checked by widget id 5. It stays false until
        /// dashboard data has arrived, so the food order popup cannot open before then.
        /// </summary>
        private bool _canOrderFood;
        private bool _isframeVisible;
        private string userNameData;
        /// <summary>
        /// Read from the last UserDetails entry of the dashboard. While it is null or empty,
        /// CreatePostMethod takes its connection-alert branch even when online.
        /// </summary>
        string BulletinBlockedStatus;
        /// <summary>
        /// Compared with BulletinMaxPostCount in CreatePostMethod; a new post is allowed only while
        /// the active count is strictly lower.
        /// </summary>
        int BulletinActivePostCount;
        int BulletinMaxPostCount;

        public bool IsErrorMessageVisible
        {
            get
            {
                return _isErrorMessageVisible;
            }
            set
            {
                _isErrorMessageVisible = value;

                base.RaisePropertyChanged("IsErrorMessageVisible");
            }
        }

        public bool IsEnableMoreIcon
        {
            get { return _isEnableMoreIcon; }
            set
            {
                _isEnableMoreIcon = value;
                base.RaisePropertyChanged("IsEnableMoreIcon");
            }
        }

        bool _dataTempleteSeletorView = false;

        public bool DataTempleteSeletorView
        {
            get { return _dataTempleteSeletorView; }
            set
            {
                _dataTempleteSeletorView = value;
                base.RaisePropertyChanged("DataTempleteSeletorView");
            }
        }

        public bool CardSettingButton
        {
            get { return _CardSettingButton; }
            set
            {
                _CardSettingButton = value;
                base.RaisePropertyChanged("CardSettingButton");
            }
        }

        public string UserNameData
        {
            get { return userNameData; }
            set
            {
                userNameData = value;
                base.RaisePropertyChanged("UserNameData");
            }
        }


        public bool IsFrameVisible
        {
            get { return _isframeVisible; }
            set
            {
                _isframeVisible = value;
                base.RaisePropertyChanged("IsFrameVisible");
            }
        }



        public bool IsParkingAvaliablity
        {
            get { return _isParkingAvaliable; }
            set
            {
                _isParkingAvaliable = value;
                base.RaisePropertyChanged("IsParkingAvaliablity");
            }
        }
        public bool Ismycaravailiablity
        {
            get
            {
                return _ismycaravail;
            }
            set
            {
                _ismycaravail = value;
                base.RaisePropertyChanged("Ismycaravailiablity");
            }
        }

        public bool IsWidgetpanelVisible
        {
            get { return _isWidgetpanelVisible; }
            set
            {
                _isWidgetpanelVisible = value;
                base.RaisePropertyChanged("IsWidgetpanelVisible");
            }
        }

        public int Width
        {
            get { return _width; }
            set
            {
                _width = value;
                base.RaisePropertyChanged("Width");
            }
        }
        public bool IsDataTemplate
        {
            get { return _isdatatemplate; }
            set
            {
                _isdatatemplate = value;
                base.RaisePropertyChanged("IsDataTemplate");
            }
        }



        public bool IsRemoveCardVisible
        {
            get { return _isremovecardvisible; }
            set
            {
                _isremovecardvisible = value;
                base.RaisePropertyChanged("IsRemoveCardVisible");
            }
        }
        /// <summary>
        /// Raises the change only when a different collection instance is assigned; Clear and Add
        /// on the current instance reach the view through ObservableCollection's own change events.
        /// </summary>
        public ObservableCollection<WidgetsModel> WidgetsList
        {
            get { return _widgetsList; }
            set
            {
                if (_widgetsList != value)
                {
                    _widgetsList = value;
                    base.RaisePropertyChanged("WidgetsList");
                }
            }
        }
        /// <summary>
        /// Replaced with a new collection by LoadPlaceHolderData and again by DisplayCardsData, so
        /// each reload swaps the whole list the view is bound to.
        /// </summary>
        public ObservableCollection<CardLayout> CardsList
        {
            get { return _cardsList; }
            set
            {
                if (_cardsList != value)
                {
                    _cardsList = value;
                    base.RaisePropertyChanged("CardsList");
                }
            }
        }

        /// <summary>
        /// Replaced by a new list at the start of each DisplayCardsData run. The same list instance
        /// is then handed to the template 3 card, so later additions to it also appear in that
        /// card.
        /// </summary>
        public List<SpecialFoodForToday> SpecialFoodForTodayList
        {
            get { return _specialFoodForTodayList; }
            set
            {
                if (_specialFoodForTodayList != value)
                {
                    _specialFoodForTodayList = value;
                    base.RaisePropertyChanged("SpecialFoodForTodayList");
                }
            }
        }

        /// <summary>
        /// Rebuilt for each template 5 entry; after a reload it holds the chart of the last such
        /// entry.
        /// </summary>
        private BarChart MyBarChart { get; set; }

        BarChart _LiveBarChart;
        /// <summary>
        /// Microcharts bar chart built for template 11; the same instance is also attached to that
        /// card as MyLiveBarChart.
        /// </summary>
        private BarChart LiveBarChart
        {
            get { return _LiveBarChart; }
            set
            {
                _LiveBarChart = value;
                RaisePropertyChanged(nameof(LiveBarChart));
            }
        }



        BarChartData _barChartData;
        /// <summary>
        /// UltimateXF chart data built for template 11; its Y range is fixed to 0..100 after
        /// construction, to match the percentage values put into it.
        /// </summary>
        public BarChartData BarChartData
        {

            get
            {
                return _barChartData;
            }
            set
            {
                _barChartData = value;
                RaisePropertyChanged(nameof(BarChartData));

            }
        }

        private CardLayout _selectedCardLayout;
        /// <summary>
        /// Set by both remove commands. RemoveCardMethod reads it to know which card to drop and
        /// whose remove button to hide afterwards.
        /// </summary>
        public CardLayout SelectedCardLayout
        {
            get { return _selectedCardLayout; }
            set
            {
                if (_selectedCardLayout != value)
                {
                    _selectedCardLayout = value;
                    RaisePropertyChanged("SelectedCardLayout");
                }
            }
        }

        public ICommand WidgetCommand { get; set; }

        public ICommand SpecialOfferSelectedCommand { get; set; }
        public ICommand SpecialFoodSelectedCommand { get; set; }

        /// <summary>
        /// Receives either a StackLayout, whose ClassId tags the target, or a CardLayout;
        /// TapActionImplementation picks the page from that.
        /// </summary>
        public ICommand ActionCommand { get; set; }
        public ICommand MyPostsPopUpCommand { get; set; }
        public ICommand MessageBoardCommand { get; private set; }

        public ICommand RemoveSelectedCardCommand { get; set; }
        public ICommand RemoveCardFrameCommad { get; set; }
        public ICommand CardSettingsCommand { get; set; }
        /// <summary>
        /// Guard against double navigation: handlers set it before navigating and most clear it
        /// after the await returns. Paths that leave it set rely on OnNavigatedTo clearing it when
        /// the page is shown again.
        /// </summary>
        private bool _isNavigated = false;

        /// <summary>
        /// Builds the greeting from the current hour and wires each command to its handler. No data
        /// is loaded here; loading starts in OnNavigatedTo.
        /// </summary>
        public HomeViewModel(INavigationService navigationService, IPageDialogService dialogService, IMainServices mainServices, IFoodAndDiningServices foodAndDiningServices) : base(navigationService)
        {
            _dialogService = dialogService;
            _MainServices = mainServices;
            _foodAndDiningServices = foodAndDiningServices;
            IsRemoveCardVisible = false;
            CardSettingButton = false;
            Title = jalvoVan.Core.CoreAppData.BuildingName + " Home";
            // Formats the current time with the shared full-date pattern, takes the two characters
            // at offset 11 and parses them as the hour of day. A format whose hour is not at that
            // offset would make int.Parse throw here.
            int comparedate = int.Parse(DateTime.Now.ToString(DateConstants.DateFormats.FullDateString).ToString().Substring(11, 5).Substring(0, 2));
            // The four ranges cover hours 0 to 23 without overlap. For example, hour 14 falls in
            // 12..16 and gives "Good afternoon", and hour 23 gives "Good night".
            if (comparedate >= 0 && comparedate < 12)
            {
                UserNameData = "Good morning, " + AppData.UserName;
            }
            else if (comparedate >= 12 && comparedate < 17)
            {
                UserNameData = "Good afternoon, " + AppData.UserName;
            }
            else if (comparedate >= 17 && comparedate < 22)
            {
                UserNameData = "Good evening, " + AppData.UserName;
            }
            else if (comparedate >= 22 && comparedate < 24)
            {
                UserNameData = "Good night, " + AppData.UserName;
            }

            CardSettingsCommand = new Command(async () => await CardSettingsAction());

            WidgetCommand = new Command<WidgetsModel>(async (WidgetsModel x) => await WidgetAction(x));

            MyPostsPopUpCommand = new Command(async() => 
                await ShowMyPostsPopUpAsync());

            ActionCommand = new Command<object>(async (object x) => await Action(x));

            // The command parameter is turned into an int with Convert.ToInt32, so both a boxed
            // number and a numeric string such as "3" select the same branch.
            MessageBoardCommand = new Command(async (object x) => await MessageBoardCommandAction(x));

            RemoveSelectedCardCommand = new Command((object x) => RemoveSelectedCardCommandAction(x));
            RemoveCardFrameCommad = new Command(async (object x) => await RemoveCardFrameCommadAction(x));

            // Every selected offer goes to the same view-all page; the tapped item is not passed
            // on. The guard is set here but not cleared, so it stays set until OnNavigatedTo runs
            // again.
            SpecialOfferSelectedCommand = new Command<SpecialSubCategoryOffers>((SpecialSubCategoryOffers x) =>
            {
                if (!_isNavigated)
                {
                    _isNavigated = true;
                    AppData.isViewAll = true;
                    AppData.IsHomeSpecialDetail = false;
                    NavigationService.NavigateAsync(NavigationData.SpecialOfferViewAllPage);
                }
            });

            // Navigates without checking or setting _isNavigated, and the tapped item is not used.
            SpecialFoodSelectedCommand = new Command<SpecialFoodForToday>((SpecialFoodForToday x) =>
            {
                NavigationService.NavigateAsync(NavigationData.FoodAndEntertainmentHomePage);
            });
        }


        /// <summary>
        /// Loads the user's card preferences into SmartAppData.FeatureCardsLists, deriving
        /// CardStatus from IsEnabled. IsBusy is cleared in finally, so the busy indicator ends even
        /// when the call throws.
        /// </summary>
        async Task FetchCardPreferences()
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                IsBusy = true;

                try
                {
                    var result = await _MainServices.GetCardPreferenes(AppData.UserID);

                    if (result.Code == HttpResponseCode.Instance.Success)
                    {
                        foreach (var card in result.CardPreferences)
                        {
                            // Convert.ToBoolean on the numeric flag gives false for 0 and true for
                            // any other value, for example 1 gives true.
                            card.CardStatus = Convert.ToBoolean(card.IsEnabled);
                            SmartAppData.FeatureCardsLists.Add(card);

                            // Copies the fetched IsEnabled onto every list entry with the same
                            // CardID, so any earlier duplicate of that card ends up with the same
                            // value as the one just added.
                            SmartAppData.FeatureCardsLists.Where(x => x.CardID == card.CardID).ToList().ForEach(x =>
                            {
                                x.IsEnabled = card.IsEnabled;
                            });
                        }
                    }
                }
                catch (Exception e)
                {
                    AnalyticsSingleton.GetInstance.Analyze(e);
                }
                finally
                {
                    IsBusy = false;
                }
            }
            else
            {
                CoreAppData.GetInstance.NoConnectivityAlert();
            }
        }

        /// <summary>
        /// Entry point of the remove-card frame command. It records the card and makes sure the
        /// shared preference list is filled before RemoveCardMethod edits and posts it.
        /// </summary>
        private async Task RemoveCardFrameCommadAction(object obj)
        {
            IsBusy = true;

            SelectedCardLayout = (CardLayout)obj;

            // The shared list is fetched only when empty. Without it, RemoveCardMethod would post
            // an empty card list and the removal would not be recorded against any card.
            if(SmartAppData.FeatureCardsLists.Count == 0)
            {
                await FetchCardPreferences();
            }

            // IsBusy, set above, is cleared by RemoveCardMethod on every path, including the
            // offline one.
            await RemoveCardMethod();
            
        }

        /// <summary>
        /// Shows the remove button only on the chosen card and hides it on every other card,
        /// matching cards by ID string. For example, choosing ID "6" hides the button on "2", "7"
        /// and so on.
        /// </summary>
        private void RemoveSelectedCardCommandAction(object obj)
        {
            SelectedCardLayout = (CardLayout)obj;
            SelectedCardLayout.IsRemoveCardButtonVisible = true;
            CardsList.Where(x => x.ID != SelectedCardLayout.ID).ToList().ForEach(x =>
            {
                x.IsRemoveCardButtonVisible = false;
            });
        }

        /// <summary>
        /// Removes the selected card from the screen before the service call, marks the matching
        /// preference disabled and posts the whole preference list. The card stays removed locally
        /// even if the post fails.
        /// </summary>
        private async Task RemoveCardMethod()
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                try
                {
                    CardsList.Remove(SelectedCardLayout);

                    // Matches a preference to the card by comparing CardID as text with the card's
                    // ID; for example, CardID 7 matches a card whose ID is "7".
                    SmartAppData.FeatureCardsLists.Where(x => x.CardID.ToString() == SelectedCardLayout.ID).ToList().ForEach(x =>
                    {
                        x.IsEnabled = 0;
                    });

                    // Sends every preference, not only the changed one, so the service receives
                    // the full enabled and disabled state.
                    var cardPref = new PostCardSettings() { Cards = SmartAppData.FeatureCardsLists };

                    var result = await _MainServices.PostCardsPreference(cardPref);

                    var response = result.Response.Code;
                }
                catch (Exception e)
                {
                    AnalyticsSingleton.GetInstance.Analyze(e);
                }
                finally
                {
                    IsBusy = false;
                    // Runs after success or failure, so the remove button never stays visible on
                    // the selected card.
                    SelectedCardLayout.IsRemoveCardButtonVisible = false;
                }
            }
            else
            {
                // Cleared here because the caller set IsBusy before calling; without this the busy
                // state would remain after the offline alert.
                IsBusy = false;
                CoreAppData.GetInstance.NoConnectivityAlert();
            }
        }

        /// <summary>
        /// Routes message-board actions by number: 1 creates a post, 2, 3, 4 and 17 open pages, and
        /// any other value does nothing. The guard is cleared after the awaited step whichever
        /// branch ran.
        /// </summary>
        public async Task MessageBoardCommandAction(object obj)
        {
            if (!_isNavigated)
            {
                _isNavigated = true;
                CardSettingButton = false;
                int val =Convert.ToInt32(obj);
                if (val == 1)
                {
                    await CreatePostMethod();
                }
                else if (val == 2)
                {
                    await NavigationService.NavigateAsync(NavigationData.CampusNavigationPage);
                }
                else if (val == 3)
                {
                    // While placeholders are still showing, value 3 is ignored and the guard is
                    // simply cleared again below.
                    if (!ShowShimmer)
                    {
                        // Flag read by the carpool screen; it is set before navigating so that it
                        // is already in place when that page opens.
                        CoreAppData.IsFromHamburgerMenuPR = true;
                        await NavigationService.NavigateAsync(NavigationData.CarPoolMainTabbedPage);
                    }
                }
                else if (val == 4)
                {
                    await NavigationService.NavigateAsync(NavigationData.MyCarHomePage);
                }
                else if(val == 17)
                {
                    await NavigationService.NavigateAsync(NavigationData.VersionFeatureListPage);
                }
                _isNavigated = false;
            }

        }

        /// <summary>
        /// The guard is set but not cleared after navigation; it is cleared by OnNavigatedTo when
        /// the home page is shown again.
        /// </summary>
        private async Task CardSettingsAction()
        {
            if (!_isNavigated)
            {
                _isNavigated = true;
                await NavigationService.NavigateAsync(NavigationData.WidgetListPagePath);
            }
        }

        /// <summary>
        /// Wraps the tap handling in a try so that a failure clears the guard and is logged instead
        /// of leaving taps blocked.
        /// </summary>
        private async Task Action(object x)
        {
            try
            {
                // On UWP the guard is not checked, so each tap runs; the carousel flag is reset
                // after the navigation has completed.
                if (Device.RuntimePlatform == "UWP")
                {
                    await TapActionImplementation(x);
                    CoreAppData.IsUWPCarouselView = false;
                }

                else if(!_isNavigated)
                {
                    await TapActionImplementation(x);
                }          
            }
            catch (Exception e)
            {
                // TapActionImplementation sets the guard first, so a throw inside it would
                // otherwise leave every later tap ignored.
                _isNavigated = false;
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
        }

        /// <summary>
        /// Chooses a page from the tapped element's type and tag. Tags with no branch, for example
        /// "5", navigate nowhere, and the guard is cleared at the end.
        /// </summary>
        private async Task TapActionImplementation(object x)
        {
            _isNavigated = true;

            // Compares exact runtime types, so a subclass of StackLayout or CardLayout matches
            // neither branch.
            Type type = x.GetType();

            if (type == typeof(StackLayout))
            {
                StackLayout senderStackLayout = (StackLayout)x;
                var TaggedID = senderStackLayout.ClassId;
                // ClassId is compared as a string, so tag "3" and tag "13" lead to the same food
                // page while "4" goes to the view-all offers.
                if (TaggedID == "2")
                {
                    await NavigationService.NavigateAsync(NavigationData.AllPostsPage);
                }
                else if (TaggedID == "3" || TaggedID == "13")
                {
                    await NavigationService.NavigateAsync(NavigationData.FoodAndEntertainmentHomePage);
                }
                else if (TaggedID == "4")
                {
                    AppData.isViewAll = true;
                    AppData.IsHomeSpecialDetail = false;
                    await NavigationService.NavigateAsync(NavigationData.SpecialOfferViewAllPage);
                }
                else if (TaggedID == "7")
                {
                    await NavigationService.NavigateAsync(NavigationData.MyCarHomePage);
                }
                else if (TaggedID == "10")
                {
                    await NavigationService.NavigateAsync(NavigationData.CommuteMainPage);
                }
                else if (TaggedID == "12")
                {
                    await NavigationService.NavigateAsync(NavigationData.MyAppointmentsListPage);
                }
                else if(TaggedID =="18")
                {
                    await NavigationService.NavigateAsync(NavigationData.LockerDashboardPage);
                }
                else if(TaggedID == "19")
                {
                    await NavigationService.NavigateAsync(NavigationData.FindLockersPage);
                }
            }
            else if (type == typeof(CardLayout))
            {
                CardLayout cardLayout = (CardLayout)x;

                // Only card ID "4" navigates; taps on other CardLayout objects just clear the
                // guard.
                if (cardLayout.ID == "4")
                {
                    AppData.isViewAll = true;
                    AppData.IsHomeSpecialDetail = false;
                    await NavigationService.NavigateAsync(NavigationData.SpecialOfferViewAllPage);
                }
            }
            _isNavigated = false;
        }

        /// <summary>
        /// Hides the card-settings button during the load and shows it afterwards only for
        /// non-guest users. Because this is done in finally, a failed load still restores the
        /// button.
        /// </summary>
        public async Task HomeScreenServices()
        {
            CardSettingButton = false;

            try
            {
                
                await Intialization();
            }
            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
            finally
            {
                if (CoreAppData.IsGuest)
                {
                    CardSettingButton = false;
                }
                else
                {
                    CardSettingButton = true;
                }
            }
        }

        /// <summary>
        /// Creates the collections that dashboard parsing fills, then loads dashboard cards before
        /// widget preferences; the second step runs even when the first finds no connection.
        /// </summary>
        private async Task Intialization()
        {
            try
            {
                // Fresh per load, so template 11 chart entries from an earlier load do not carry
                // over into the new chart.
                ObservableCollection<Microcharts.Entry> liveentry = new ObservableCollection<Microcharts.Entry>();

                List<int> def = new List<int>();

                await CallHomePageAPI(def, liveentry);

                await FetchWidgetPreferences();
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Requests the dashboard for the current user, stores the platform version strings and
        /// hands the response on for the status check. The update check at the end runs whether or
        /// not the device was online.
        /// </summary>
        private async Task CallHomePageAPI(List<int> def, ObservableCollection<Microcharts.Entry> _liveentry)
        {
            try
            {

                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    var dashboardData = new DashboardData()
                    {
                        WWID = AppData.UserID
                    };

                    var response = await _MainServices.GetHomeScreenData(dashboardData);

                    // A null response leaves the placeholder cards on screen, because
                    // DisplayCardsData is never reached.
                    if (response != null)
                    {
                        CoreAppData.androidVersion = response.androidVersion;
                        CoreAppData.windowsVersion = response.windowsVersion;
                        CoreAppData.iOSVersion = response.iosVersion;
                        CheckEmployeestatusMethod(response, _liveentry);
                    }

                }
                else
                {
                    // The alert is marshalled to the main thread because this method may continue
                    // on a background thread after an await.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        CoreAppData.GetInstance.NoConnectivityAlert();
                    });

                }

                // Decided by the 24-hour rule in GetAppStoreVersionPopup, not by the dashboard
                // result.
                await GetAppStoreVersionPopup();
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Blocks the app for users whose dashboard record shows EmployeeStatus 0 or IsActive
        /// false; all other users get their cards built.
        /// </summary>
        private void CheckEmployeestatusMethod(DashboardData response, ObservableCollection<Microcharts.Entry> _liveentry)
        {
            if (response.EmployeeStatus == 0 || response.IsActive == false)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // With a null accept button only the close button exists, and pressing it
                    // makes the dialog return false, which leads to the exit below.
                    var displayPopUp = await _dialogService.DisplayAlertAsync(string.Empty, AppResources.BlockedBody, null, AppResources.CloseText);

                    if (!displayPopUp)
                    {
                        var closeApplication = DependencyService.Get<ICloseApplication>();
                        // The null-conditional call means nothing happens on platforms with no
                        // ICloseApplication registered; the user then stays on the home page.
                        closeApplication?.ExitApplication();
                    }
                });
            }
            else
            {
                CheckResponseData(response, _liveentry);
            }

        }

        /// <summary>
        /// Throttles the update check per user with a timestamp kept in
        /// Application.Current.Properties under "UpdatePopupVisible" plus the user ID.
        /// </summary>
        private async Task GetAppStoreVersionPopup()
        {
            if (Xamarin.Forms.Application.Current.Properties.ContainsKey("UpdatePopupVisible" + AppData.UserID))
            {
                DateTime onlinedate = (DateTime)Xamarin.Forms.Application.Current.Properties["UpdatePopupVisible" + AppData.UserID];

                // Allows the check again once a full day has passed. For example, a stamp from
                // yesterday 10:00 checked today at 09:00 is 23 hours old and keeps the check off.
                if ((DateTime.Now - onlinedate).TotalHours >= 24)
                {
                    _Getpopup = true;
                }
                else
                {
                    _Getpopup = false;
                }
            }

            // With no stored stamp, the static flag keeps its earlier value, which is true on
            // first use.
            if (_Getpopup)
            {
                await GetAppstoreversion();
            }
        }

        /// <summary>
        /// Sets the visibility flags for a loaded dashboard on the main thread before the cards are
        /// built from the same response.
        /// </summary>
        private void CheckResponseData(DashboardData response, ObservableCollection<Microcharts.Entry> _liveentry)
        {
            try
            {
                if (response != null)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Stored for widget id 5, which opens the food order popup only when this
                        // is true.
                        _canOrderFood = response.CanOrderFood;

                        IsWidgetpanelVisible = true;
                        HeightOfWidgetPane = 110;
                        DataTempleteSeletorView = true;
                        IsErrorMessageVisible = false;
                        IsEnableMoreIcon = true;

                        DisplayCardsData(response, _liveentry);
                    });
                }
            }
            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
        }

        /// <summary>
        /// Rebuilds CardsList from the dashboard entries on the main thread. Each entry is matched
        /// against every Template string; an entry adds at most one card, and blocks that need
        /// items add nothing when their list is empty.
        /// </summary>
        private void DisplayCardsData(DashboardData response, ObservableCollection<Microcharts.Entry> _liveentry)
        {
            Device.BeginInvokeOnMainThread(() => 
            {
                try
                {
                    CardsList = new ObservableCollection<CardLayout>();
                    // Copies UserDetails into a collection. A null UserDetails throws here, and
                    // the outer catch logs it with CardsList left empty.
                    ObservableCollection<DashboardDetails> testlist = new ObservableCollection<DashboardDetails>(response.UserDetails);
                    ShowShimmer = false;
                    SpecialFoodForTodayList = new List<SpecialFoodForToday>();
                    // Created once per call, before the loop, so items from every template 4 entry
                    // collect in this one list; trafficDataList below works the same way for
                    // template 6.
                    List<SpecialSubCategoryOffers> OffersList = new List<SpecialSubCategoryOffers>();
                    List<TrafficData> trafficDataList = new List<TrafficData>();
                    // Bulletin limits and the public display flag come from the last entry only.
                    // An empty UserDetails list makes the index -1 and throws, so the outer catch
                    // logs it and no cards are built.
                    BulletinBlockedStatus = testlist[testlist.Count - 1]._BulletinBlockedStatus;
                    BulletinActivePostCount = Convert.ToInt32(testlist[testlist.Count - 1]._BulletinActivePostCount);
                    BulletinMaxPostCount = testlist[testlist.Count - 1]._BulletinMaxPostCount;
                    Bulletin.BulletinAppData.IsPublicDisplaysEnabled = testlist[testlist.Count - 1]._EnablePublicDisplay;

                    // Blocks for templates 17, 14, 15, 16 and 18 have no local try, so an
                    // exception in them reaches the outer catch and stops the loop; the other
                    // blocks log their own failure and the loop moves on to the next entry.
                    for (int i = 0; i < testlist.Count; i++)
                    {
                        DashboardDetails dataDetails = testlist[i];

                        // Builds the release-notes card from the note set matching the current
                        // platform and publishes those notes, with the card title, through
                        // SmartAppData.
                        if (dataDetails.Template == "17")
                        {
                            CardLayout cardLayout = new CardLayout();

                            // Cleared first so that notes from an earlier load do not remain when
                            // the current platform's set is empty.
                            SmartAppData.ReleaseNotesList.Clear();

                            // On a platform other than these three, the card keeps no title or
                            // text but is still added.
                            if (Device.RuntimePlatform == "UWP")
                            {
                                cardLayout.Title = dataDetails.TData[0].WindowsReleaseNote.WelcomeMessage;

                                if (dataDetails.TData[0].WindowsReleaseNote.Notes.Count > 0)
                                {
                                    cardLayout.Text = dataDetails.TData[0].WindowsReleaseNote.Notes[0];

                                    SmartAppData.ReleaseNotesList = dataDetails.TData[0].WindowsReleaseNote.Notes;
                                }
                            }
                            else if (Device.RuntimePlatform == "iOS")
                            {
                                cardLayout.Title = dataDetails.TData[0].IOSReleaseNote.WelcomeMessage;

                                if (dataDetails.TData[0].IOSReleaseNote.Notes.Count > 0)
                                {
                                    cardLayout.Text = dataDetails.TData[0].IOSReleaseNote.Notes[0];

                                    SmartAppData.ReleaseNotesList = dataDetails.TData[0].IOSReleaseNote.Notes;
                                }
                            }
                            else if (Device.RuntimePlatform == "Android")
                            {
                                cardLayout.Title = dataDetails.TData[0].AndroidReleaseNote.WelcomeMessage;

                                if (dataDetails.TData[0].AndroidReleaseNote.Notes.Count > 0)
                                {
                                    cardLayout.Text = dataDetails.TData[0].AndroidReleaseNote.Notes[0];

                                    SmartAppData.ReleaseNotesList = dataDetails.TData[0].AndroidReleaseNote.Notes;
                                }
                            }

                            // Published so that screens reading SmartAppData can show the same
                            // title as this card.
                            SmartAppData.FeatresCardTitle = cardLayout.Title;
                            cardLayout.Description = dataDetails.Text1;
                            cardLayout.Type = FeaturedTemplates.WelcomeVTemplate;
                            cardLayout.ID = dataDetails.Template;
                            CardsList.Add(cardLayout);
                        }
                        if (dataDetails.Template == "14")
                        {
                            CardLayout cardLayout = new CardLayout();
                            cardLayout.Title = dataDetails.Title;
                            // Templates 14, 15 and 16 read only the first TData item; an empty
                            // TData throws and ends the loop through the outer catch.
                            cardLayout.Description = dataDetails.TData[0].Text;
                            cardLayout.Text = dataDetails.TData[0].Text1;
                            cardLayout.Type = FeaturedTemplates.WelcomeHomeTemplate;
                            cardLayout.ID = dataDetails.Template;
                            CardsList.Add(cardLayout);
                        }
                        if (dataDetails.Template == "15")
                        {
                            CardLayout cardLayout = new CardLayout();
                            cardLayout.Title = dataDetails.Title;

                            cardLayout.Description = dataDetails.TData[0].Text;
                            cardLayout.Type = FeaturedTemplates.WayPTK1Template;
                            cardLayout.ID = dataDetails.Template;
                            cardLayout.Image = dataDetails.TData[0].ImgUrl;
                            // The image URL is also published through SmartAppData for other
                            // screens.
                            SmartAppData.CampusMavigationImage = cardLayout.Image;
                            CardsList.Add(cardLayout);
                        }
                        if (dataDetails.Template == "16")
                        {
                            CardLayout cardLayout = new CardLayout();
                            cardLayout.Title = dataDetails.Title;
                            cardLayout.Description = dataDetails.TData[0].Text;
                            cardLayout.Type = FeaturedTemplates.CarpoolHomeTemplate;
                            cardLayout.ID = dataDetails.Template;
                            CardsList.Add(cardLayout);
                        }

                        // Converts every TData item into a daily special. The card is added only
                        // when the shared list holds at least one item, and it keeps a reference
                        // to that same list.
                        if (dataDetails.Template == "3")
                        {
                            try
                            {
                                var cardData = dataDetails.TData;
                                for (int j = 0; j < cardData.Count; j++)
                                {
                                    var item = cardData[j];

                                    SpecialFoodForToday spl = new SpecialFoodForToday();
                                    spl.FoodDinLikes = item.Likes;
                                    spl.FoodDinFoodImageUrl = item.Image;
                                    spl.FoodDinFoodPrice = item.Value;
                                    spl.FoodDinFoodTitle = item.Text1;
                                    spl.FoodCategory = item.Text2;

                                    SpecialFoodForTodayList.Add(spl);
                                }

                                // Checks the list created for this whole call, so with two
                                // template 3 entries the second card also shows the first entry's
                                // items.
                                if (SpecialFoodForTodayList.Count > 0)
                                {
                                    CardLayout cardLayout = new CardLayout();
                                    cardLayout.Title = dataDetails.Title;
                                    cardLayout.Text = " ";
                                    cardLayout.Type = FeaturedTemplates.SpecialFoodForToday;
                                    cardLayout.SpecialFoodForTodayList = SpecialFoodForTodayList;
                                    cardLayout.ID = dataDetails.Template;
                                    CardsList.Add(cardLayout);
                                }
                            }
                            catch (Exception ex)
                            {
                                AnalyticsSingleton.GetInstance.Analyze(ex);
                            }
                        }

                        // Converts every TData item into an offer and adds the card only when the
                        // shared offer list is not empty.
                        if (dataDetails.Template == "4")
                        {
                            try
                            {
                                var cardData = dataDetails.TData;

                                for (int j = 0; j < cardData.Count; j++)
                                {
                                    var item = cardData[j];
                                    SpecialSubCategoryOffers t_OfferItems = new SpecialSubCategoryOffers();
                                    t_OfferItems.SpecialImagePath = item.Image;
                                    t_OfferItems.SpecialOfferActualPrice = item.Value1;
                                    t_OfferItems.SpecialOfferActualPrice = item.Value;
                                    t_OfferItems.OfferDescc = item.Text2;
                                    t_OfferItems.SpecialOfferingName = item.Text1;

                                    // An empty image path is replaced with the placeholder image;
                                    // a null path is kept as it is.
                                    if (t_OfferItems.SpecialImagePath == "")
                                    {
                                        t_OfferItems.SpecialImagePath = "image_placeholder.png";
                                    }

                                    OffersList.Add(t_OfferItems);
                                }

                                if (OffersList.Count > 0)
                                {
                                    CardLayout cardLayout = new CardLayout();
                                    cardLayout.Title = dataDetails.Title;
                                    cardLayout.Text = " ";
                                    cardLayout.Type = FeaturedTemplates.SpecialOfferTemplate;
                                    cardLayout.SpecialOffersList = OffersList;
                                    cardLayout.ID = dataDetails.Template;
                                    CardsList.Add(cardLayout);
                                }
                            }
                            catch (Exception e)
                            {
                                AnalyticsSingleton.GetInstance.Analyze(e);
                            }
                        }

                        // Builds a bar chart from TData. Each item's Value string must parse as an
                        // int and Text2 must parse as a colour; either failure skips this card and
                        // is logged.
                        if (dataDetails.Template == "5")
                        {
                            try
                            {
                                var cardData = dataDetails.TData;
                                List<Microcharts.Entry> entries = new List<Microcharts.Entry>();

                                for (int j = 0; j < cardData.Count; j++)
                                {
                                    var item = cardData[j];
                                    // For example, Value "42" gives a bar of height 42 on the
                                    // fixed 0..100 scale, labelled "42".
                                    int num = Convert.ToInt32(item.Value);
                                    entries.Add(new Microcharts.Entry(num)
                                    {
                                        Label = item.Text1,
                                        Color = SKColor.Parse(item.Text2),
                                        ValueLabel = item.Value
                                    });
                                }
                                MyBarChart = new BarChart() { Entries = entries, LabelTextSize=30, Margin=30};
                                MyBarChart.MaxValue = 100;
                                MyBarChart.MinValue = 0;
                                MyBarChart.ValueLabelOrientation = Orientation.Horizontal;
                                MyBarChart.LabelOrientation = Orientation.Horizontal;

                                // The chart is attached to the card itself; Text holds a fixed
                                // marker string and Image is empty.
                                CardLayout cardLayout = new CardLayout() { Title = dataDetails.Title, Text="MyBarChart", Type = FeaturedTemplates.BarChartTemplate, Image = "", MyBarChart = MyBarChart, ID = dataDetails.Template };
                                CardsList.Add(cardLayout);
                            }
                            catch (Exception e)
                            {
                                AnalyticsSingleton.GetInstance.Analyze(e);
                            }
                        }

                        // Publishes the office coordinate and lists each city with its colour. The
                        // card height grows with the list, 40 per row.
                        if (dataDetails.Template == "6")
                        {
                            try
                            {
                                SmartAppData.OfficeCoordinated = dataDetails.Coordinate;
                                var cardData = dataDetails.TData;
                                for (int j = 0; j < cardData.Count; j++)
                                {
                                    var item = cardData[j];

                                    TrafficData newItem = new TrafficData();
                                    newItem.CityName = item.Text1;
                                    newItem.Color = item.Text2;
                                    trafficDataList.Add(newItem);
                                }

                                if (trafficDataList.Count > 0)
                                {
                                    CardLayout cardLayout = new CardLayout();
                                    cardLayout.Title = dataDetails.Title;
                                    cardLayout.Text = " ";
                                    cardLayout.Type = FeaturedTemplates.TrafficTemplate;
                                    cardLayout.TrafficDataList = trafficDataList;
                                    cardLayout.ID = dataDetails.Template;
                                    // For example, three cities give a list height of 3 * 40 =
                                    // 120.
                                    cardLayout.TrafficListHeight = trafficDataList.Count * 40;
                                    CardsList.Add(cardLayout);
                                }
                            }
                            catch (Exception e)
                            {
                                AnalyticsSingleton.GetInstance.Analyze(e);
                            }
                        }

                        // Shows recent posts as slider items when IsPostsAvailable is non-zero;
                        // otherwise the card switches to the no-post template with the create-post
                        // prompt texts.
                        if (dataDetails.Template == "2")
                        {
                            string cardDescription = string.Empty;
                            string cardText = string.Empty;
                            FeaturedTemplates type = FeaturedTemplates.TextSliderTemplate;
                            List<SliderData> sliderDataList = new List<SliderData>();

                            try
                            {

                                if (dataDetails.IsPostsAvailable != 0)
                                {
                                    var cardData = dataDetails.TData;

                                    for (int j = 0; j < cardData.Count; j++)
                                    {
                                        var item = cardData[j];

                                        SliderData t_sliderData = new SliderData();
                                        t_sliderData.AppointmentLocation = item.Text2;
                                        // The "Relevant locations - " prefix is set only when a
                                        // location exists, so empty locations show no dangling
                                        // label.
                                        if (t_sliderData.AppointmentLocation == string.Empty)
                                        {
                                            t_sliderData.ReleventLocations = string.Empty;
                                        }
                                        else
                                        {
                                            t_sliderData.ReleventLocations = "Relevant locations - ";
                                        }
                                        t_sliderData.AppointmentName = item.Text1;
                                        t_sliderData.CreatorImage = item.CreatorImage;
                                        t_sliderData.CreatorName = item.CreatedBy;
                                        t_sliderData.CreatorInitial = item.CreatorInitial;

                                        sliderDataList.Add(t_sliderData);
                                    }
                                }
                                else
                                {
                                    type = FeaturedTemplates.NoPostMessageBoardTemplate;
                                    cardDescription = AppResources.PostinMessageBoard;
                                    cardText = AppResources.CreatePostTapAction;
                                }

                                // Added in both cases; in the no-post case the slider list is
                                // empty.
                                CardLayout cardLayout = new CardLayout() { Title = dataDetails.Title, Text = cardText, Description = cardDescription, Type = type, ID = dataDetails.Template, SliderDataList = sliderDataList };

                                CardsList.Add(cardLayout);
                            }
                            catch (Exception e)
                            {
                                AnalyticsSingleton.GetInstance.Analyze(e);
                            }
                        }

                        // Appointment items get a "Location - " prefix on every location, even an
                        // empty one, and the card is added only when there is at least one
                        // appointment.
                        if (dataDetails.Template == "12")
                        {
                            try
                            {
                                List<SliderData> sliderDataList = new List<SliderData>();

                                var cardData = dataDetails.TData;

                                for (int j = 0; j < cardData.Count; j++)
                                {
                                    var item = cardData[j];

                                    SliderData t_sliderData = new SliderData();
                                    t_sliderData.AppointmentLocation = "Location - " + item.Text2;
                                    t_sliderData.AppointmentName = item.Text1;


                                    sliderDataList.Add(t_sliderData);
                                }

                                if (sliderDataList.Count > 0)
                                {
                                    CardLayout cardLayout = new CardLayout();
                                    cardLayout.Title = dataDetails.Title;
                                    cardLayout.Text = " ";
                                    cardLayout.Type = FeaturedTemplates.AppointmentTemplate;
                                    cardLayout.SliderDataList = sliderDataList;
                                    cardLayout.ID = dataDetails.Template;
                                    CardsList.Add(cardLayout);
                                }
                            }
                            catch (Exception e)
                            {
                                AnalyticsSingleton.GetInstance.Analyze(e);
                            }
                        }

                        // Picks the car card variant from MyCarStatus: 0 means the not-parked
                        // template, -1 the not-registered template, and any other value the normal
                        // car template with an empty description.
                        if (dataDetails.Template == "7")
                        {
                            try
                            {
                                var cardData = dataDetails.TData[0];

                                FeaturedTemplates type = FeaturedTemplates.CarTemplate;
                                string description = string.Empty;
                                var PlateNumber = cardData.CarPlateNum;

                                if (cardData.CarPlateNum != null)
                                {
                                    PlateNumber = cardData.CarPlateNum;
                                }

                                if (cardData.MyCarStatus == 0)
                                {
                                    type = FeaturedTemplates.CarTemplateNotParked;
                                    description = AppResources.ParkingInfo;
                                }
                                else if (cardData.MyCarStatus == -1)
                                {
                                    type = FeaturedTemplates.CarTemplateNotRegistered;
                                    description = AppResources.ParkingDescription;
                                }

                                // Slot, zone, floor, plate and image are copied as given,
                                // including null values for the variants with no parked car.
                                CardLayout cardLayout = new CardLayout()
                                {
                                    Title = dataDetails.Title,

                                    Car_Slot = cardData.CarSpotName,
                                    Car_ZoneName = cardData.ZoneImg,
                                    Car_Floor = cardData.ParkingFloor,
                                    Car_Plnu = PlateNumber,
                                    Type = type,
                                    Image = cardData.CarImage,
                                    ID = dataDetails.Template,
                                    Description = description

                                };

                                CardsList.Add(cardLayout);
                            }
                            catch (Exception e)
                            {
                                AnalyticsSingleton.GetInstance.Analyze(e);
                            }

                        }

                        if (dataDetails.Template == "8")
                        {
                            try
                            {
                                var cardData = dataDetails.TData[0];

                                // The ride time is appended after "at ", with no space added
                                // before it, so Text "Ride " and RideAt "9:30" give "Ride at
                                // 9:30".
                                CardLayout cardLayout = new CardLayout()
                                {
                                    Title = dataDetails.Title,
                                    Text = cardData.Text + "at " + cardData.RideAt,
                                    Type = FeaturedTemplates.SubTextSingleActionTemplate,
                                    Image = string.Empty,
                                    ID = dataDetails.Template
                                };

                                CardsList.Add(cardLayout);
                            }
                            catch (Exception e)
                            {
                                AnalyticsSingleton.GetInstance.Analyze(e);
                            }

                        }

                        // Copies the first TData item's text and commute type into a commute
                        // notification card.
                        if (dataDetails.Template == "10")
                        {
                            try
                            {
                                var cardData = dataDetails.TData[0];

                                CardLayout cardLayout = new CardLayout()
                                {
                                    Title = dataDetails.Title,
                                    Text = cardData.Text,
                                    Commute_Type = cardData.CommuteType,
                                    Type = FeaturedTemplates.CommuteNotificationTemplate,
                                    Image = string.Empty,
                                    ID = dataDetails.Template
                                };

                                CardsList.Add(cardLayout);
                            }
                            catch (Exception e)
                            {
                                AnalyticsSingleton.GetInstance.Analyze(e);
                            }

                        }

                        // Builds three forms of the same parking data in one pass: Microcharts
                        // entries, UltimateXF bar entries indexed from 0, and progress models,
                        // each using the occupied share, which is 100 minus the available
                        // percentage.
                        if (dataDetails.Template == "11")
                        {
                            try
                            {
                                var cardData = dataDetails.TData;
                                var GraphData = new ObservableCollection<GraphModel>();
                                List<UltimateXF.Widget.Charts.Models.EntryChart> bargraphdata = new List<UltimateXF.Widget.Charts.Models.EntryChart>();
                                List<string> xDataLabel = new List<string>();
                                List<Xamarin.Forms.Color> BarColors = new List<Xamarin.Forms.Color>();
                                var index = 0;

                                for (int j = 0; j < cardData.Count; j++)
                                {
                                    var item = cardData[j];
                                    // For example, 30 percent available gives num 70, a progress
                                    // value of Math.Round(0.70, 2) = 0.7, and a bar at index j
                                    // with height 70.
                                    int num = 100 - item.PercentageAvail;

                                    // Appends to the collection passed in from Intialization,
                                    // which is fresh per load, so the chart shows only this
                                    // response's floors.
                                    _liveentry.Add(new Microcharts.Entry(num)
                                    {
                                        Label = item.ParkingFloor,
                                        Color = SKColor.Parse(item.AvailableColor),
                                        ValueLabel = item.TotalSlot.ToString()
                                    });

                                    GraphData.Add(new GraphModel()
                                    {
                                        GraphLabel = item.ParkingFloor, GraphValueLabel = item.TotalSlot.ToString(), GraphValue = Math.Round((double)num / 100, 2), GraphColor = Xamarin.Forms.Color.FromHex(item.AvailableColor)
                                    });
                                    bargraphdata.Add(new UltimateXF.Widget.Charts.Models.EntryChart(index, num));

                                    xDataLabel.Add(item.ParkingFloor);

                                    var barcolor = Xamarin.Forms.Color.FromHex(item.AvailableColor);

                                    BarColors.Add(barcolor);
                                    index++;
                                }


                                // Bar colours are given in the same order as the entries, so bar i
                                // takes the colour of floor i.
                                BarDataSet barDataSet = new BarDataSet(bargraphdata, string.Empty) { Colors = BarColors };

                                BarChartData = new BarChartData(new List<IBarDataSet> { barDataSet });

                                // Floor names are published on App for use as x-axis labels, in
                                // the same order as the bar indexes.
                                App.LiveParkingLabels = xDataLabel;
                                BarChartData.YMax = 100;
                                BarChartData.YMin = 0;

                                // LiveBarChart raises a change notification here, and the same
                                // chart is attached to the card below.
                                LiveBarChart = new BarChart() {Entries = _liveentry, LabelTextSize=40, MaxValue=100, MinValue=0, Margin=30, LabelOrientation = Orientation.Horizontal, ValueLabelOrientation = Orientation.Horizontal };

                                CardLayout cardLayout = new CardLayout() { Title = dataDetails.Title, MyLiveBarChart = LiveBarChart, UltimateBarChartData = BarChartData, LiveProgressChart = GraphData, Type = FeaturedTemplates.LiveChartTemplate, ID = dataDetails.Template };
                                CardsList.Add(cardLayout);
                            }
                            catch (Exception e)
                            {
                                AnalyticsSingleton.GetInstance.Analyze(e);
                            }
                        }

                        // Splits each FO_Slot into a name and a type at '-' and keeps the dining
                        // and service percentages and colours for the restaurant chart.
                        if (dataDetails.Template == "13")
                        {
                            try
                            {
                                var cardData = dataDetails.TData;
                                var RestaurantData = new ObservableCollection<RestaurantGraphModel>();
                                for (int j = 0; j < cardData.Count; j++)
                                {
                                    var item = cardData[j];
                                    // For example, "Cafe-Veg" gives name "Cafe" and type "Veg",
                                    // and "Cafe" gives name "Cafe" with an empty type. With
                                    // several dashes only the first two parts are used, so "A-B-C"
                                    // gives "A" and "B". A null FO_Slot throws and skips the card.
                                    string restype = item.FO_Slot.Contains('-') ? item.FO_Slot.Split('-')[1] : "";
                                    string resname = item.FO_Slot.Contains('-') ? item.FO_Slot.Split('-')[0] : item.FO_Slot;
                                    RestaurantData.Add(new RestaurantGraphModel()
                                    {
                                        RestaurantName = resname, RestaurantType = restype, DiningPercentage = item.FO_DiningAreaPercent, ServicePercentage = item.FO_ServiceAreaPercent, DiningColor = item.DiningAreaColor, ServiceColor = item.ServiceAreaColor
                                    });

                                }

                                CardLayout cardLayout = new CardLayout() { Title = dataDetails.Title, Type = FeaturedTemplates.FoodTemplate, ID = dataDetails.Template, RestaurantChart = RestaurantData };
                                CardsList.Add(cardLayout);
                            }
                            catch (Exception e)
                            {
                                AnalyticsSingleton.GetInstance.Analyze(e);
                            }
                        }

                        // HandleTemplate18 has no try of its own, so a failure there ends the loop
                        // through the outer catch.
                        if (dataDetails.Template == "18")
                        {
                            CardLayout cardLayout = HandleTemplate18(dataDetails);
                            CardsList.Add(cardLayout);
                        }

                        // HandleTemplate19 catches its own exceptions, logs them and returns null.
                        if (dataDetails.Template == "19")
                        {
                            CardLayout cardLayout = HandleTemplate19(dataDetails);
                            CardsList.Add(cardLayout);
                        }
                    }
                }
                catch (Exception e)
                {
                    AnalyticsSingleton.GetInstance.Analyze(e);
                }
            });
        }

        /// <summary>
        /// Lists the user's own lockers first and then lockers shared by others, both as slider
        /// items. Locker title goes in AppointmentName, zone in AppointmentLocation and locker
        /// number in CreatorName.
        /// </summary>
        private CardLayout HandleTemplate18(DashboardDetails dataDetails)
        {
            CardLayout cardLayout = new CardLayout();
            cardLayout.Title = dataDetails.Title;
            cardLayout.Type = FeaturedTemplates.LockerTemplate;

            cardLayout.ID = dataDetails.Template;
            // The no-locker image is always set; it does not depend on whether any locker is
            // listed.
            cardLayout.Image = "noLockerImg.png";

            List<SliderData> sliderDataList = new List<SliderData>();

            // Reads only the first TData item; a null MyLocker or SharedByOthers list throws to
            // the caller.
            foreach(MyLockerMeta item in dataDetails.TData[0].MyLocker)
            {
                var sliderData = new SliderData()
                {
                    AppointmentLocation = item.ZoneName,
                    AppointmentName = item.LockerTitle,
                    CreatorName = item.LockerNumber
                };

                sliderDataList.Add(sliderData);
            }

            foreach(OthersSharedLockerMeta item in dataDetails.TData[0].SharedByOthers)
            {
                var sliderData = new SliderData()
                {
                    AppointmentLocation = item.ZoneName,
                    AppointmentName = item.SharedLockerTitle,
                    CreatorName = item.LockerNumber
                };

                sliderDataList.Add(sliderData);
            }

            cardLayout.SliderDataList = sliderDataList;

            return cardLayout;
        }
        /// <summary>
        /// Builds a donut chart of free lockers, using either building-wide figures or those of the
        /// user's floor. On any exception it logs and returns null.
        /// </summary>
        private CardLayout HandleTemplate19(DashboardDetails dataDetails)
        {
            try
            {
                CardLayout cardLayout = new CardLayout();
                cardLayout.Title = dataDetails.Title;
                cardLayout.Type = FeaturedTemplates.LockerAvilabilityTemplate;
                cardLayout.ID = dataDetails.Template;
                int AvaliableLockerPercentage = 0;
                int TotalLockerCount = 0;
                int AvailableLockerCount = 0;
                string AvailableLockerToolTip = dataDetails.TData[0].LockerCurrentData.LockerAvailabilityDesc;
                // Grey default used when no figures are found, so the chart still draws.
                string LockerColor = "#BBBBBB";

                // The comparison is case-insensitive, so "False" also selects the building-wide
                // figures. Any other value, including "true", uses the floor figures.
                if (dataDetails.TData[0].LockerCurrentData.IsEmployeeFloor.ToLower() == "false")
                {
                    AvaliableLockerPercentage = dataDetails.TData[0].LockerCurrentData.AvaliableLockerPercentage;
                    AvailableLockerCount = dataDetails.TData[0].LockerCurrentData.AvailableLockerCount;
                    TotalLockerCount = dataDetails.TData[0].LockerCurrentData.TotalLockerCount;
                    LockerColor = dataDetails.TData[0].LockerCurrentData.Color;
                }
                else
                {
                    // Takes the first floor whose EntityID matches the user's floor. If no floor
                    // matches, the counts stay 0 and the colour stays grey.
                    int floorEntityId = dataDetails.TData[0].LockerCurrentData.EmployeeFloorEntityID;
                    foreach (var floor in dataDetails.TData[0].LockerCurrentFloorWiseData)
                    {
                        if (floor.EntityID == floorEntityId)
                        {
                            AvaliableLockerPercentage = floor.FreeLockerPercentage;
                            AvailableLockerCount = floor.FreeLockerCount;
                            TotalLockerCount = floor.TotalLockerCount;
                            LockerColor = floor.Color;
                            break;
                        }
                    }
                }

                cardLayout.Description = AvailableLockerToolTip;
                // For example, 12 free of 40 gives the text "12 / 40".
                cardLayout.Text = AvailableLockerCount.ToString() + " / " + TotalLockerCount.ToString();

                // The donut's second slice is the complement of the free share. For example, 35
                // percent free gives a coloured slice of 35 and a grey slice of 65.
                var percent = 100 - AvaliableLockerPercentage;

                var entries = new[]
                {
                    new Microcharts.Entry(AvaliableLockerPercentage)
                    {
                        Label = string.Empty,
                        ValueLabel = string.Empty,
                        Color = SkiaSharp.SKColor.Parse(LockerColor)
                    },
                    new Microcharts.Entry(percent)
                    {
                        Label = string.Empty,
                        ValueLabel = string.Empty,
                        Color = SkiaSharp.SKColor.Parse("#BBBBBB")
                    }
                };

                var chart = new DonutChart { Entries = entries };
                cardLayout.DonutGraph = chart;
                return cardLayout;
            }
            catch(Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
                return null;
            }

        }

        /// <summary>
        /// Routes a widget tap by Widgt_id to a page, the food popup or the widget settings page.
        /// Placeholder widgets are ignored, and ids with no branch only set the title and colour.
        /// </summary>
        public async Task WidgetAction(WidgetsModel obj)
        {
            // Placeholders have id 0, which would otherwise open the logged-issues page; their
            // ShowShimmer flag stops that.
            if (!obj.ShowShimmer)
            {
                if (!_isNavigated)
                {
                    _isNavigated = true;
                    int val = obj.Widgt_id;

                    // The menu title is set before navigation so the target page can read it when
                    // it opens.
                    CoreAppData.HamburgerMenuTitle = obj.WidgetName;

                    // Colours every widget with the same id as the tapped one; the colour is not
                    // reset here after navigation.
                    WidgetsList.Where(x => x.Widgt_id == obj.Widgt_id).ToList().ForEach(x =>
                    {
                        x.BGColor = "#0071C5";
                    });

                    // On UWP the branches use page names, while the other platforms use the
                    // matching *Path constants.
                    if (val == 2)
                    {
                        await CreatePostMethod();
                    }
                    else if (val == 1)
                    {
                        if (Device.RuntimePlatform == "UWP")
                        {
                            await NavigationService.NavigateAsync(NavigationData.CommuteMainPage);
                        }
                        else
                        {
                            await NavigationService.NavigateAsync(NavigationData.CommuteMainPagePath);
                        }
                    }
                    else if (val == 3)
                    {
                        if (Device.RuntimePlatform == "UWP")
                        {
                            await NavigationService.NavigateAsync(NavigationData.ServicesHomePage);
                        }
                        else
                        {
                            await NavigationService.NavigateAsync(NavigationData.ServicesHomePagePath);
                        }
                    }
                    else if (val == 4)
                    {
                        if (Device.RuntimePlatform == "UWP")
                        {
                            await NavigationService.NavigateAsync(NavigationData.FoodAndEntertainmentHomePage);
                        }
                        else
                        {
                            await NavigationService.NavigateAsync(NavigationData.FoodAndEntertainmentHomePagePath);
                        }

                    }

                    else if (val == 0)
                    {
                        if (Device.RuntimePlatform == "UWP")
                        {
                            await NavigationService.NavigateAsync(NavigationData.MyLoggedIssuesTabbedPagePathUWP);
                        }
                        else
                        {
                            await NavigationService.NavigateAsync(NavigationData.MyLoggedIssuesTabbedPagePath);
                        }

                    }
                    else if (val == 6)
                    {
                        if (Device.RuntimePlatform == "UWP")
                        {

                            CoreAppData.IsFromHamburgerMenuPR = true;

                            await NavigationService.NavigateAsync(NavigationData.CarPoolMainTabbedPage);
                        }
                        else
                        {
                            CoreAppData.IsFromHamburgerMenuPR = true;
                            await NavigationService.NavigateAsync(NavigationData.CarPoolMainTabbedPagePath);

                        }
                    }
                    else if (val == 5)
                    {
                        // The popup opens only when the last dashboard response allowed food
                        // orders; otherwise an alert explains why.
                        if (_canOrderFood)
                        {
                            var foodOrderPopup = new FoodOrderPopup(NavigationService, _foodAndDiningServices);

                            await PopupNavigation.Instance.PushAsync(foodOrderPopup, true);
                        }
                        else
                        {
                            await _dialogService.DisplayAlertAsync(AppResources.FoodAndDining, AppResources.CannotOrderFood, AppResources.OkayText);
                        }
                    }
                    else if (val == 20)
                    {
                        // Id 20 is the add-widget entry that FetchWidgetPreferences appends at the
                        // end of the list.
                        await NavigationService.NavigateAsync(NavigationData.WidgetListPagePath);
                    }
                    else if (val == 8 || val == 9)  // maps and facility
                    {
                        await NavigationService.NavigateAsync(NavigationData.MapsAndFacilityHomePage);
                    }
                    // Cleared only after the awaited step returns. If a branch throws, the flag
                    // stays set until OnNavigatedTo runs again.
                    _isNavigated = false;
                }
            }
        }

        /// <summary>
        /// Opens the create-post page only when online, when bulletin data has been loaded, when
        /// the user is not blocked and when the user is below the post limit. Each failed condition
        /// shows its own alert.
        /// </summary>
        private async Task CreatePostMethod()
        {
            // An empty status means the dashboard has not loaded yet; that case shares the
            // connection alert with being offline.
            if (Connectivity.NetworkAccess == NetworkAccess.Internet && !string.IsNullOrEmpty(BulletinBlockedStatus))
            {
                // The blocked status is a string compared exactly with "false", so any other
                // value, including "False", counts as blocked.
                if (BulletinBlockedStatus == "false")
                {
                    // For example, 4 active posts with a maximum of 5 may post, while 5 of 5 gets
                    // the post-limit alert.
                    if (BulletinActivePostCount < BulletinMaxPostCount)
                    {
                        BulletinAppData.GetInstance.IsPostEdit = false;
                        NavigationParameters navParam = new NavigationParameters();

                        // A null AddPost parameter together with IsPostEdit set to false tells the
                        // create page to start a new post.
                        navParam.Add(StringConstants.AddPost, null);
                        CoreAppData.CreatingPostFrom = AppResources.HomeTitle;
                        await NavigationService.NavigateAsync(NavigationData.BulletinCreatePostPage, navParam);
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert(string.Empty, AppResources.ExceededPostLimitText, AppResources.OkayText);
                    }
                }
                else
                {
                    CoreAppData.GetInstance.GenericAlert(AppResources.BlockedHeader, AppResources.YouHaveBeenBlockedToPost);
                }
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert(AppResources.ConnectionText, AppResources.InternetCheckText, AppResources.OkayText);
            }
            // Cleared on every path, so callers in both the message-board and widget handlers are
            // unblocked again.
            _isNavigated = false;
        }

        /// <summary>
        /// Only active users get the popup; the current widget collection is passed to it under the
        /// "WidgetListPage" key.
        /// </summary>
        private async Task ShowMyPostsPopUpAsync()
        {
            if (AppData.IsActiveUser)
            {
                var launchParam = new NavigationParameters
                {
                    { "WidgetListPage", WidgetsList}
                };
                var popupPage = new MorePopupPage(NavigationService, launchParam);

                await PopupNavigation.Instance.PushAsync(popupPage, true);
            }
        }

        /// <summary>
        /// Loads the enabled widgets on the main thread, adds the image suffix and appends the
        /// add-widget entry. On UWP it then follows any stored start-up navigation once.
        /// </summary>
        private async Task FetchWidgetPreferences()
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    var result = await _MainServices.GetWidgetPreferences(AppData.UserID);

                    if (result != null)
                    {
                        // The list is rebuilt on the main thread because WidgetsList is bound to
                        // the view.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // Clears the placeholder widgets before the collection is replaced
                            // with a fresh one.
                            WidgetsList.Clear();

                            // Only widgets with IsEnabled equal to 1 are kept, in the order the
                            // service returned them.
                            var widgetpref = result.WidgetPreferences.FindAll(x => x.IsEnabled == 1);

                            if (widgetpref != null)
                            {
                                WidgetsList = new ObservableCollection<WidgetsModel>();
                                foreach (var data in widgetpref)
                                {
                                    // Each kept widget shows its own colour, which resets any
                                    // highlight from an earlier tap.
                                    data.BGColor = data.WidgetColor;
                                    // The image name gets "_w.png" appended; for example,
                                    // "parking" becomes "parking_w.png".
                                    StringBuilder path = new StringBuilder();
                                    path.Append(data.WidgetImage);
                                    path.Append("_w.png");
                                    data.WidgetImage = path.ToString();
                                    WidgetsList.Add(data);
                                }
                                //Add widget button
                                var addwidget = new WidgetsModel() { WidgetName = "Widget", BGColor = "#00AEEF", WidgetImage = "widget_add.png", Widgt_id = 20 };
                                // Fixed last entry with id 20, which WidgetAction maps to the
                                // widget settings page.
                                WidgetsList.Add(addwidget);
                            }
                            else
                            {
                                await FetchWidgetPreferences();
                            }
                        });
                    }
                }
                else
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        CoreAppData.GetInstance.NoConnectivityAlert();
                    });
                }


                if (Device.RuntimePlatform == "UWP")
                {
                    if (SmartAppData.UWPNavUri != "")
                    {
                        // A stored UWP target is followed once after the widgets load, with its
                        // saved parameters.
                        await NavigationService.NavigateAsync(SmartAppData.UWPNavUri, SmartAppData.UWP_KVP);
                    }

                    // Cleared on UWP in every case, so the same target is not followed again on a
                    // later visit.
                    SmartAppData.UWPNavUri = string.Empty;
                }


            }
            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
        }

        /// <summary>
        /// Hands the update check to AppUpdateVM, which receives the same navigation service.
        /// </summary>
        public async Task GetAppstoreversion()
        {
            var obj = new AppUpdateVM(NavigationService);
            await obj.UpdateAsync();
        }

        /// <summary>
        /// Shows placeholders, sends pending widget changes and then, when online, either sends
        /// pending card changes, whose save reloads the page in its finally, or loads the page
        /// directly. This avoids loading twice. The saves and the load are started but not awaited.
        /// </summary>
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            try
            {
                // Set before the placeholders are built so that taps handled while loading see the
                // placeholder state.
                ShowShimmer = true;

                LoadPlaceHolderData();

                // Pending widget edits are sent whenever some exist; the call checks connectivity
                // itself and keeps the edits when offline.
                if (SmartAppData.WidgetsListData.Count > 0)
                {
                    Task.WhenAll(SaveWidgetPreference());
                }

                // Clears the guard left set by handlers that navigated away without clearing it.
                _isNavigated = false;

                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    IsWidgetpanelVisible = true;
                    HeightOfWidgetPane = 110;
                    DataTempleteSeletorView = true;
                    IsEnableMoreIcon = true;

                    // When card edits are pending, SaveFeatureCardPreferenceList reloads the home
                    // screen itself, so HomeScreenServices is not started a second time here.
                    if (SmartAppData.FeatureCardsListData.Count > 0)
                    {
                        Task.WhenAll(SaveFeatureCardPreferenceList());
                    }
                    else
                    {
                        Task.WhenAll(HomeScreenServices());
                    }
                }
                else
                {
                    // Offline, the card template view is hidden and the placeholders stay in the
                    // collections.
                    DataTempleteSeletorView = false;
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        CoreAppData.GetInstance.NoConnectivityAlert();
                    });
                }
                App.IsHamburgerNavigated = false;
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        /// <summary>
        /// Fills both collections with six shimmer placeholders. Each card uses template "16" with
        /// filler text, and each widget uses id 0 and the placeholder image.
        /// </summary>
        private void LoadPlaceHolderData()
        {
            string placeholdername = "xxxxxxxxxxxxx";
            CardsList = new ObservableCollection<CardLayout>();
            WidgetsList = new ObservableCollection<WidgetsModel>();

            for (int i = 0; i < 6; i++)
            {
                CardLayout cardLayout = new CardLayout();
                cardLayout.Title = placeholdername;
                cardLayout.Description = placeholdername + placeholdername;
                // A simple text template is reused for placeholders; the shimmer flag makes the
                // view draw them as loading blocks.
                cardLayout.Type = FeaturedTemplates.CarpoolHomeTemplate;
                cardLayout.ID = "16";
                cardLayout.ShowShimmer = true;
                CardsList.Add(cardLayout);

                var FreqWidget = new WidgetsModel()
                {
                    WidgetName = placeholdername,
                    WidgetImage = "image_placeholder.png",
                    Widgt_id = 0,
                    ShowShimmer = true,
                };
                WidgetsList.Add(FreqWidget);
            }
        }

        /// <summary>
        /// Posts the pending widget list and shows a toast when the service does not report success
        /// or the call throws. The pending list is cleared after either result, so a failed save is
        /// not retried.
        /// </summary>
        public async Task SaveWidgetPreference()
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                try
                {
                    var widgetPref = new PostWidgetSettings() { Widgets = SmartAppData.WidgetsListData };

                    var result = await _MainServices.PostWidgetsPreference(widgetPref);

                    if (result.Response.Code != HttpResponseCode.Instance.Success)
                    {
                        ShowPopupMethod(AppResources.CouldntSaveWidgets);
                    }
                }
                catch (Exception e)
                {
                    AnalyticsSingleton.GetInstance.Analyze(e);
                    ShowPopupMethod(AppResources.CouldntSaveWidgets);

                }
                finally
                {
                    // Cleared in finally, so the next OnNavigatedTo finds no pending widgets and
                    // does not post again.
                    SmartAppData.WidgetsListData.Clear();
                }
            }
            else
            {
                // Offline, the pending list is kept, so the next visit with a connection posts it.
                CoreAppData.GetInstance.NoConnectivityAlert();
            }
        }

        /// <summary>
        /// Posts the pending card list. On success it becomes the new shared preference list; in
        /// every online case the pending list is then cleared and the home screen reloaded.
        /// </summary>
        public async Task SaveFeatureCardPreferenceList()
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                try
                {
                    var cardPref = new PostCardSettings() { Cards = SmartAppData.FeatureCardsListData };

                    var result = await _MainServices.PostCardsPreference(cardPref);

                    var response = result.Response.Code;

                    if (response == HttpResponseCode.Instance.Success)
                    {
                        // Replaced only on success, so a failed save leaves the last confirmed
                        // preferences in place for later card removals.
                        SmartAppData.FeatureCardsLists.Clear();

                        foreach (var card in SmartAppData.FeatureCardsListData)
                        {
                            SmartAppData.FeatureCardsLists.Add(card);
                        }
                    }
                    else
                    {
                        ShowPopupMethod(AppResources.CouldntSaveFeatureCard);
                    }
                }
                catch (Exception e)
                {
                    AnalyticsSingleton.GetInstance.Analyze(e);
                    ShowPopupMethod(AppResources.CouldntSaveFeatureCard);
                }
                finally
                {
                    SmartAppData.FeatureCardsListData.Clear();
                    // Runs after success or failure, so the cards shown always come from a fresh
                    // dashboard load.
                    await Task.WhenAll(HomeScreenServices());
                }
            }
            else
            {
                // Offline, no reload happens and the pending cards stay for the next online visit.
                CoreAppData.GetInstance.NoConnectivityAlert();
            }
        }
        /// <summary>
        /// Shows the message as a toast through CoreAppData.
        /// </summary>
        void ShowPopupMethod(string str)
        {
            CoreAppData.GetInstance.InvokeToast(str);
        }
        /// <summary>
        /// Asks before leaving by pushing the exit popup, animated, instead of navigating back.
        /// </summary>
        public async Task GoBack()
        {
            var exitPopUpPage = new ExitAppPopUp();

            await PopupNavigation.Instance.PushAsync(exitPopUpPage, true);
        }

    }
}
