/*
 * Drives the lockers dashboard. It fetches the signed-in user's locker data through
 * ILockerServices and turns the result into two bindable lists, one for the user's own lockers and
 * one for lockers others share with them, along with the visibility flags and pixel heights those
 * panels need. FetchUserLockerDetails is the entry point: it first shows one shimmer placeholder,
 * then replaces it through UpdateMyLockerDetails and UpdateLockerSharedByOthers, which stamp each
 * item's locker type, reformat its UsedFrom date and recompute the panel height. Tapping a card
 * toggles its expansion and recomputes the height again. The three navigation commands share the
 * CanNavigate flag, which each action clears before it navigates.
 */
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;
using jalvoVan.Bulletin.Lockers.Models;
using jalvoVan.Core;
using jalvoVan.Core.Resources;
using jalvoVan.Bulletin.Services;
using jalvoVan.Core.ViewModels;
using jalvoVan.Core.Constants;
using CustomException = jalvoVan.Core.CustomException;

namespace jalvoVan.Bulletin.Lockers.ViewModels
{
    public class LockerDashboardViewModel: ViewModelBase
    {
        #region Readonly Fields
        /// <summary>
        /// Locker back-end client; its only call in this class is FetchMyLocker inside
        /// FetchUserLockerDetails.
        /// </summary>
        private readonly ILockerServices _lockerServices;
        #endregion

        #region Instance Fields
        /// <summary>
        /// Starts true so Find, Edit and Share are enabled when the page opens.
        /// </summary>
        private bool _canNavigate = true;
        public bool CanNavigate
        {
            get { return _canNavigate; }
            set
            {
                _canNavigate = value;
                // The notification matters: the navigation commands use ObservesCanExecute on this
                // property, so without it their enabled state would not refresh.
                RaisePropertyChanged(nameof(CanNavigate));
            }
        }

        private string _pageTitle;
        public string PageTitle
        {
            get { return _pageTitle; }
            set { _pageTitle = value; RaisePropertyChanged(nameof(PageTitle)); }
        }

        /// <summary>
        /// Computed from CoreAppData.UserName on every read and raises no change notification of
        /// its own.
        /// </summary>
        public string UserGreeting => "Hi, " + CoreAppData.UserName;

        private int _myLockerEntityID;

        public int MyLockerEntityID
        {
            get { return _myLockerEntityID; }
            set { _myLockerEntityID = value; RaisePropertyChanged(nameof(MyLockerEntityID)); }
        }

        private string _myLockerUsedFrom;

        public string MyLockerUsedFrom
        {
            get { return _myLockerUsedFrom; }
            set { _myLockerUsedFrom = value; RaisePropertyChanged(nameof(MyLockerUsedFrom)); }
        }

        private string _myLockerID;

        public string MyLockerID
        {
            get { return _myLockerID; }
            set { _myLockerID = value; RaisePropertyChanged(nameof(MyLockerID)); }
        }

        private string _myLockerStatus;

        public string MyLockerStatus
        {
            get { return _myLockerStatus; }
            set { _myLockerStatus = value; RaisePropertyChanged(nameof(MyLockerStatus)); }
        }

        private string _myLockerFloorName;

        public string MyLockerFloorName
        {
            get { return _myLockerFloorName; }
            set { _myLockerFloorName = value; RaisePropertyChanged(nameof(MyLockerFloorName)); }
        }

        private string _myLockerZoneName;

        public string MyLockerZoneName
        {
            get { return _myLockerZoneName; }
            set { _myLockerZoneName = value; RaisePropertyChanged(nameof(MyLockerZoneName)); }
        }

        private string _myLockerValidity;

        public string MyLockerValidity
        {
            get { return _myLockerValidity; }
            set { _myLockerValidity = value; RaisePropertyChanged(nameof(MyLockerValidity)); }
        }

        private string _myLockerUserName;

        public string MyLockerUserName
        {
            get { return _myLockerUserName; }
            set { _myLockerUserName = value; RaisePropertyChanged(nameof(MyLockerUserName)); }
        }

        private string _myLockerNumber;

        public string MyLockerNumber
        {
            get { return _myLockerNumber; }
            set { _myLockerNumber = value; RaisePropertyChanged(nameof(MyLockerNumber)); }
        }

        private string _myLockerWWID;

        public string MyLockerWWID
        {
            get { return _myLockerWWID; }
            set { _myLockerWWID = value; RaisePropertyChanged(nameof(MyLockerWWID)); }
        }

        private string _myLockerEmail;

        public string MyLockerEmail
        {
            get { return _myLockerEmail; }
            set { _myLockerEmail = value; RaisePropertyChanged(nameof(MyLockerEmail)); }
        }

        private string _myLockerTitle;

        public string MyLockerTitle
        {
            get { return _myLockerTitle; }
            set { _myLockerTitle = value;RaisePropertyChanged(nameof(MyLockerTitle)); }
        }

        private string _myLockerDescription;

        public string MyLockerDescription
        {
            get { return _myLockerDescription; }
            set { _myLockerDescription = value;RaisePropertyChanged(nameof(MyLockerDescription)); }
        }

        private string _myLockerPeople;

        public string MyLockerPeople
        {
            get { return _myLockerPeople; }
            set { _myLockerPeople = value;RaisePropertyChanged(nameof(MyLockerPeople)); }
        }
        private string _myLockerGroups;

        public string MyLockerGroups
        {
            get { return _myLockerGroups; }
            set { _myLockerGroups = value;RaisePropertyChanged(nameof(MyLockerGroups)); }
        }

        private string _myLockerImage;

        public string MyLockerImage
        {
            get { return _myLockerImage; }
            set { _myLockerImage = value;RaisePropertyChanged(nameof(MyLockerImage)); }
        }

        private string _myLockerNotification;

        public string MyLockerNotification
        {
            get { return _myLockerNotification; }
            set { _myLockerNotification = value;
                    RaisePropertyChanged(nameof(MyLockerNotification)); 
                } 
        }

        private bool _isFindLockersVisible;

        public bool IsFindLockersVisible
        {
            get { return _isFindLockersVisible; }
            set { _isFindLockersVisible = value; RaisePropertyChanged(nameof(IsFindLockersVisible)); }
        }
        /// <summary>
        /// Pixel heights for the two list panels, rebuilt from zero by the Adjust...ListHeight
        /// methods whenever a list loads or a card is tapped.
        /// </summary>
        private int _sharedLockerListHeight;
        public int SharedLockerListHeight
        {
            get { return _sharedLockerListHeight; }
            set { _sharedLockerListHeight = value; RaisePropertyChanged(nameof(SharedLockerListHeight));}
        }

        private int _myLockerListHeight;

        public int MyLockerListHeight
        {
            get { return _myLockerListHeight; }
            set { _myLockerListHeight = value; RaisePropertyChanged(nameof(MyLockerListHeight));   }
        }

        /// <summary>
        /// Starts as an empty list so the Clear call in UpdateMyLockerDetails has an instance to
        /// work on before the first load.
        /// </summary>
        private List<MyLockerMeta> _myLockersList = new List<MyLockerMeta>();

        public List<MyLockerMeta> MyLockersList
        {
            get { return _myLockersList; }
            set { _myLockersList = value;RaisePropertyChanged(nameof(MyLockersList)); }
        }

        private List<OthersSharedLockerMeta> _lockerSharedByOthersList = new List<OthersSharedLockerMeta>();

        public List<OthersSharedLockerMeta> LockerSharedByOthersList
        {
            get { return _lockerSharedByOthersList; }
            set { _lockerSharedByOthersList = value;RaisePropertyChanged(nameof(LockerSharedByOthersList)); }
        }

        /// <summary>
        /// Set together as opposites in FetchUserLockerDetails and LoadPlaceHolderData, switching
        /// between the locker panel and the empty state.
        /// </summary>
        private bool _isLockerVisible;
        public bool IsLockerVisible
        {
            get { return _isLockerVisible; }
            set { _isLockerVisible = value;RaisePropertyChanged(nameof(IsLockerVisible)); }
        }

        private bool _isLockerNotVisible;
        public bool IsLockerNotVisible
        {
            get { return _isLockerNotVisible;}
            set { _isLockerNotVisible = value;RaisePropertyChanged(nameof(IsLockerNotVisible)); }
        }

        /// <summary>
        /// Set only in UpdateLockerSharedByOthers: true when at least one shared locker was loaded.
        /// </summary>
        private bool _isSharedLockerVisible;
        public bool IsSharedLockerVisible
        {
            get { return _isSharedLockerVisible;}
            set { _isSharedLockerVisible = value; RaisePropertyChanged(nameof(IsSharedLockerVisible));}
        }

        #endregion

        #region public Command Fields

        /// <summary>
        /// Exposed as ICommand so the view binds them directly; their CanExecute is tied to
        /// CanNavigate in the constructor.
        /// </summary>
        public ICommand FindLockersCommand { get; set; }
        public ICommand EditMyLockerCommand { get; set; }
        public ICommand ShareMyLockerCommand { get; set; }

        /// <summary>
        /// The tap commands are not gated by CanNavigate because they only toggle card expansion
        /// and never navigate.
        /// </summary>
        public DelegateCommand<LockerMeta> MyLockerTappedCommand { get; set; }
        public DelegateCommand<LockerMeta> SharedLockerTappedCommand { get; set; }
        #endregion


        public LockerDashboardViewModel(INavigationService navigationService, 
                                        ILockerServices lockerServices) : base(navigationService)
        {
            _lockerServices = lockerServices;

            // Starts the bound title and description as empty strings rather than null.
            MyLockerDescription = string.Empty;
            MyLockerTitle = string.Empty;

            // ObservesCanExecute re-queries CanExecute whenever CanNavigate raises
            // PropertyChanged, so the button is disabled while a navigation is in flight.
            this.FindLockersCommand = new DelegateCommand(async () => await FindLockersAction())
                .ObservesCanExecute(()=>CanNavigate);

            // The command parameter is the tapped card's MyLockerMeta, which is forwarded to the
            // edit page.
            this.EditMyLockerCommand = new DelegateCommand<MyLockerMeta>(async (x) => await EditMyLockerAction(x))
                .ObservesCanExecute(()=>CanNavigate);
            this.ShareMyLockerCommand = new DelegateCommand<MyLockerMeta>(async (x) => await ShareMyLockerAction(x))
                .ObservesCanExecute(()=>CanNavigate);
            MyLockerTappedCommand = new DelegateCommand<LockerMeta>(MyLockerTappedAction);
            SharedLockerTappedCommand = new DelegateCommand<LockerMeta>(SharedLockerTappedAction);
        }

        private async Task FindLockersAction()
        {
            // Cleared before awaiting so a second tap cannot push the page twice; it is set back
            // to true only in the catch below, when navigation throws.
            CanNavigate = false;
            try
            {
                await NavigationService.NavigateAsync(NavigationData.FindLockersPage);
            }
            catch (Exception ex)
            {
                CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
                CanNavigate = true;
            }
        }

        /// <summary>
        /// Loads the user's lockers for the dashboard. The placeholder goes in first so a shimmer
        /// card shows while the request runs. A 200 code with at least one own locker or
        /// shared-by-others locker fills both lists; SharedByMe only feeds the sharing details of
        /// the own-locker cards and does not by itself show the panel. Any other code shows the
        /// empty state and toasts the server's message. IsBusy is cleared in finally on every path,
        /// including exceptions.
        /// </summary>
        public async Task FetchUserLockerDetails()
        {
            try
            {
                LoadPlaceHolderData();

                // Without internet access the request is skipped, leaving the placeholder card and
                // the visibility flags set by LoadPlaceHolderData.
                if(Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    LockersResult lockerResult = await _lockerServices.FetchMyLocker(CoreAppData.UserID);

                    if (lockerResult.Code == 200)
                    {
                        // Example: MyLocker empty and SharedByOthers with 2 entries still shows
                        // the locker panel; UpdateMyLockerDetails then builds an empty own list
                        // with height 0.
                        if (lockerResult.Data.MyLocker.Count > 0 || lockerResult.Data.SharedByOthers.Count > 0)
                        {
                            IsLockerVisible = true;
                            IsLockerNotVisible = false;

                            UpdateMyLockerDetails(lockerResult.Data.MyLocker, lockerResult.Data.SharedByMe);
                            UpdateLockerSharedByOthers(lockerResult.Data.SharedByOthers);
                        }
                        else
                        {
                            IsLockerVisible = false;
                            IsLockerNotVisible = true;
                        }
                    }
                    else
                    {
                        IsLockerVisible = false;
                        IsLockerNotVisible = true;
                        // The server's message is shown as is; the lists keep whatever they held
                        // before, here the placeholder.
                        CoreAppData.GetInstance.InvokeToast(lockerResult.Message);

                    }
                }

            }
            catch (Exception ex)
            {
                // Any exception, such as one from the service call or from a missing Data object,
                // lands here, shows the empty state and goes to analytics.
                IsLockerVisible = false;
                IsLockerNotVisible = true;
                CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Rebuilds MyLockersList from the server's lockers. Each item is the caller's own object,
        /// changed in place: its type becomes Mylocker, its sharing details are merged from
        /// sharedLockerMetas, and UsedFrom is parsed with the dd_MM_yyyy_hh_mm_aa format and
        /// rewritten with ddmmyyyyString. The height is computed before the loop from the items as
        /// received. If anything throws, the exception goes to analytics and MyLockersList stays as
        /// the cleared old instance.
        /// </summary>
        private void UpdateMyLockerDetails(List<MyLockerMeta> myLockers, List<MySharedLockerMeta> sharedLockerMetas)
        {
            try
            {
                // Clearing the List
                MyLockersList.Clear();

                // Built separately and assigned at the end so the setter raises PropertyChanged
                // with a new list instance; the Clear above empties the old instance without any
                // notification.
                var proxyLockerList = new List<MyLockerMeta>();
            
            // Adjust Height of the Panel
                AdjustMyLockerListHeight(myLockers);               

                foreach (var locker in myLockers)
                {
                // UpdateTypeOfLocker
                    locker.TypeOfLocker = LockerType.Mylocker;

                // Update SharedWith
                    UpdateSharedWithMeta(locker,sharedLockerMetas);

                // Update UsedDateTime
                    var result = CoreAppData.GetInstance.ExtractDateTimeFromString(locker.UsedFrom, DateConstants.DateFormats.dd_MM_yyyy_hh_mm_aa,
                        out System.DateTime time);
                    // UsedFrom on the item itself is overwritten, replacing the server's string
                    // with the display format.
                    locker.UsedFrom = time.ToString(DateConstants.DateFormats.ddmmyyyyString);
                    proxyLockerList.Add(locker);
                }

                // The single assignment here is what tells the view the list changed.
                MyLockersList = proxyLockerList;
            }
            catch (Exception exception)
            {
                CustomException.AnalyticsSingleton.GetInstance.Analyze(exception);
            }

        }

        /// <summary>
        /// Follows the same flow as UpdateMyLockerDetails for lockers others share with the user,
        /// using the type SharedLocker and with no sharing merge. The list property is only
        /// replaced when at least one item arrived. With an empty input the old instance is left
        /// cleared, the height becomes 0 and IsSharedLockerVisible hides the panel.
        /// </summary>
        private void UpdateLockerSharedByOthers(List<OthersSharedLockerMeta> sharedLockers)
        {
            try
            {
                // Emptied first so the old entries are gone even if the input is empty and no new
                // list is assigned below.
                LockerSharedByOthersList.Clear();

            // Adjust Height of the Panel
                AdjustSharedLockerListHeight(sharedLockers);

            // Initialize Proxy list
                var proxyLockerList = new List<OthersSharedLockerMeta>();

                foreach (var locker in sharedLockers)
                {
                // UpdateTypeOfLocker
                    locker.TypeOfLocker = LockerType.SharedLocker;
                
                // Update UsedDateTime
                    var result = CoreAppData.GetInstance.ExtractDateTimeFromString(locker.UsedFrom, DateConstants.DateFormats.dd_MM_yyyy_hh_mm_aa,
                        out System.DateTime time);
                    locker.UsedFrom = time.ToString(DateConstants.DateFormats.ddmmyyyyString);
                
                    proxyLockerList.Add(locker);
                }

                // Visibility follows the item count, so the panel hides when the server sent no
                // shared lockers.
                IsSharedLockerVisible = proxyLockerList.Count > 0;

                if (IsSharedLockerVisible)
                {
                    LockerSharedByOthersList = proxyLockerList;
                }
            }
            catch (Exception exception)
            {
                CustomException.AnalyticsSingleton.GetInstance.Analyze(exception);
            }
        }

        /// <summary>
        /// Merges the owner's sharing records into one of their lockers. A record matches when its
        /// string LockerEntityID equals the locker's numeric ID as text (6372 matches "6372") or is
        /// "0", which matches any locker. Every matching record is applied in turn, so the last
        /// match in the list wins. The people and groups become display strings through
        /// LockersAppData.
        /// </summary>
        private void UpdateSharedWithMeta(MyLockerMeta myLocker, List<MySharedLockerMeta> mySharedLockerMetas)
        {
            try
            {
                foreach (var mySharedLockerMeta in mySharedLockerMetas)
                {
                    if (mySharedLockerMeta.LockerEntityID == myLocker.LockerEntityID.ToString() ||
                        mySharedLockerMeta.LockerEntityID == "0")
                    {
                    // Updating MylockerMeta with Shared Metas
                        myLocker.MyLockerSharedMeta = mySharedLockerMeta;
                        myLocker.MyLockerPeople = LockersAppData.Instance.ExtractStringFromList(mySharedLockerMeta.UserArray);
                        myLocker.MyLockerGroups = LockersAppData.Instance.ExtractStringFromList(mySharedLockerMeta.GroupArray);

                        // With no users and no groups to show, the card falls back to the locker's
                        // own title and description; otherwise it shows the title and description
                        // stored with the sharing record.
                        if (mySharedLockerMeta.UserArray.Count == 0 && mySharedLockerMeta.GroupArray.Count == 0)
                        {
                            // preparing String TO show Sharedview
                            myLocker.MyLockerTitle = myLocker.LockerTitle;
                            myLocker.MyLockerDescription = myLocker.LockerDescription;
                        }
                        else
                        {
                            myLocker.MyLockerTitle = mySharedLockerMeta.SharedLockerTitle;
                            myLocker.MyLockerDescription = mySharedLockerMeta.SharedLockerDesc;
                        }

                    }
                }
            }
            catch (Exception exception)
            {
                CustomException.AnalyticsSingleton.GetInstance.Analyze(exception);
            }
        }

        /// <summary>
        /// Share and Edit open the same edit page; the only difference is the IsEditLocker flag,
        /// false here and true for Edit.
        /// </summary>
        private async Task ShareMyLockerAction(MyLockerMeta myLockerMeta)
        {
            await GotToEditPage(myLockerMeta, false);
        }

        private async Task EditMyLockerAction(MyLockerMeta myLockerMeta)
        {
            await GotToEditPage(myLockerMeta, true);
        }

        /// <summary>
        /// Opens the edit page with the chosen locker's details as navigation parameters, looked up
        /// there by key, so each key name here must match what the target page reads. CanNavigate
        /// follows the same pattern as FindLockersAction: cleared before navigating and restored
        /// only if navigation throws.
        /// </summary>
        private async Task GotToEditPage(MyLockerMeta myLockerMeta, bool isEditLocker)
        {
            
            CanNavigate = false;
            try
            {                
                // MyLocker is always true from this page, and MyLockerWWID carries the signed-in
                // user's ID rather than the item's WWID field. PeopleGroupSharedWith passes
                // whatever record UpdateSharedWithMeta assigned to the item, or the item's initial
                // value if no record matched.
                var parameters = new NavigationParameters
                {
                    {"MyLocker",true},

                    {"IsEditLocker", isEditLocker},
                    {"MyLockerEntityID", myLockerMeta.LockerEntityID},
                    {"MyLockerDescription", myLockerMeta.MyLockerDescription},
                    {"MyLockerTitle", myLockerMeta.MyLockerTitle},
                    {"MyLockerImage", myLockerMeta.LockerImageURL},
                    {"MyLockerNotification", myLockerMeta.IsNotificationEnabled},
                    {"MyLockerWWID", CoreAppData.UserID },
                    { "PeopleGroupSharedWith", myLockerMeta.MyLockerSharedMeta }
                };
                await NavigationService.NavigateAsync(NavigationData.EditLockerPage, parameters);
            }
            catch (Exception ex)
            {
                CanNavigate = true;
                CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Toggles the tapped card's expanded state and resizes the panel. The card object itself
        /// is changed, so the height recalculation over the list sees its new state; one collapsed
        /// card without an image, for example, goes from 280 to 400 when expanded.
        /// </summary>
        private void MyLockerTappedAction(LockerMeta locker)
        {

            locker.IsCardExpanded = !locker.IsCardExpanded;

            // On iOS and UWP the list is copied, cleared and reassigned as a new instance so the
            // setter notifies with a different reference; on other platforms only the height is
            // recomputed.
            if (Device.RuntimePlatform == Device.iOS || (Device.RuntimePlatform ==Device.UWP))
            {
                // Hack to update CollectionView
                List<MyLockerMeta> proxyList = new List<MyLockerMeta>(MyLockersList);
                MyLockersList.Clear();
                // Adjust Height of the Panel
                AdjustMyLockerListHeight(proxyList);
                MyLockersList = proxyList;
            }
            else
            {
                AdjustMyLockerListHeight(MyLockersList);
            }
        }

        /// <summary>
        /// Applies the same toggle and resize to a card in the shared-by-others list, using the
        /// shared-list height table.
        /// </summary>
        private void SharedLockerTappedAction(LockerMeta sharedLocker)
        {
            sharedLocker.IsCardExpanded = !sharedLocker.IsCardExpanded;

            if (Device.RuntimePlatform == Device.iOS || (Device.RuntimePlatform == Device.UWP))
            {
                List<OthersSharedLockerMeta> proxyList = new List<OthersSharedLockerMeta>(LockerSharedByOthersList);
                LockerSharedByOthersList.Clear();
                // Adjust Height of the Panel
                AdjustSharedLockerListHeight(proxyList);
                LockerSharedByOthersList = proxyList;
            }
            else
            {
                AdjustSharedLockerListHeight(LockerSharedByOthersList);
            }
        }

        /// <summary>
        /// Sums a fixed pixel height per card from two facts: whether LockerImageURL is empty and
        /// whether the card is expanded. Without an image a card adds 280 collapsed or 400
        /// expanded; with an image it adds 440 collapsed or 500 expanded. One collapsed card
        /// without an image plus one expanded card with an image gives 280 + 500 = 780. A null URL
        /// is not equal to string.Empty, so it counts as having an image. The property is reset to
        /// 0 first and notifies on every addition.
        /// </summary>
        private void AdjustMyLockerListHeight(List<MyLockerMeta> proxyLockerList)
        {
            MyLockerListHeight = 0;
            foreach (var locker in proxyLockerList)
            {
                if (locker.LockerImageURL == string.Empty && !locker.IsCardExpanded)
                {
                    MyLockerListHeight += 280;
                }
                else if (locker.LockerImageURL == string.Empty && locker.IsCardExpanded)
                {
                    MyLockerListHeight += 400;
                }
                else if (locker.LockerImageURL != string.Empty && locker.IsCardExpanded)
                {
                    MyLockerListHeight += 500;
                }
                else
                {
                    MyLockerListHeight += 440;
                }
            }
        }

        /// <summary>
        /// Follows the same rule as AdjustMyLockerListHeight except that a collapsed card with an
        /// image adds 400 instead of 440, so two such cards give 800.
        /// </summary>
        private void AdjustSharedLockerListHeight(List<OthersSharedLockerMeta> proxyLockerList)
        {
            SharedLockerListHeight = 0;

            foreach (var locker in proxyLockerList)
            {
                if (locker.LockerImageURL == string.Empty && !locker.IsCardExpanded)
                {
                    SharedLockerListHeight += 280;
                }
                else if (locker.LockerImageURL == string.Empty && locker.IsCardExpanded)
                {
                    SharedLockerListHeight += 400;
                }
                else if (locker.LockerImageURL != string.Empty && locker.IsCardExpanded)
                {
                    SharedLockerListHeight += 500;
                }
                else
                {
                    SharedLockerListHeight += 400;
                }
            }
        }

        /// <summary>
        /// Fills the dashboard with built-in sample lockers through the same update methods
        /// FetchUserLockerDetails uses, without calling the service or checking connectivity. The
        /// sample sharing record has entity ID "6372", which matches the sample locker. Because the
        /// record lists five users and two groups, that card shows the shared title and
        /// description.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public void TestMethod()
        {
            IsBusy = false;
            IsLockerVisible = true;

            List<MyLockerMeta> myLocker = new List<MyLockerMeta>
            {
                new MyLockerMeta
                {
                    UsedFrom =  "30-10-2019 02:48 PM",
                    LockerID =  "42",
                    LockerStatus =  "OCCUPIED",
                    LockerEntityID =  6372,
                    FloorName =  "L3",
                    ZoneName =  "L3South",
                    Validity =  "More than 5 days",
                    UserName =  "SAMPLE LOCKER OWNER",
                    LockerNumber =  "42",
                    WWID =  "10000001",
                    Email =  "",
                    LockerImageURL =  "",
                    IsNotificationEnabled =  "false"
                }
            };

            List<MySharedLockerMeta> mySharedLocker = new List<MySharedLockerMeta>
            {
                new MySharedLockerMeta
                {
                    SharedLockerDesc = "Rock2 GroupLockers",
                    SharedLockerTitle = "just use it",
                    UserArray = new List<UserMeta>
                    {
                        new UserMeta
                        {
                            SharedTime =  "04-11-2019 06:42 PM",
                            SharedUserMail =  "test.user@mail.example",
                            SharedUserName =  "Test User",
                            SharedUserWWID =  "10000002",
                            ShareduserMobileWWID =  "S113"
                        },
                        new UserMeta
                        {
                            SharedTime =  "04-11-2019 06:42 PM",
                            SharedUserMail =  "test.user@mail.example",
                            SharedUserName =  "Test User",
                            SharedUserWWID =  "10000002",
                            ShareduserMobileWWID =  "S113"
                        },
                        new UserMeta
                        {
                            SharedTime =  "04-11-2019 06:42 PM",
                            SharedUserMail =  "test.user@mail.example",
                            SharedUserName =  "Test User",
                            SharedUserWWID =  "10000002",
                            ShareduserMobileWWID =  "S113"
                        },
                        new UserMeta
                        {
                            SharedTime =  "04-11-2019 06:42 PM",
                            SharedUserMail =  "test.user@mail.example",
                            SharedUserName =  "Test User",
                            SharedUserWWID =  "10000002",
                            ShareduserMobileWWID =  "S113"
                        },
                        new UserMeta
                        {
                            SharedTime =  "04-11-2019 06:42 PM",
                            SharedUserMail =  "test.user@mail.example",
                            SharedUserName =  "Test User",
                            SharedUserWWID =  "10000002",
                            ShareduserMobileWWID =  "S113"
                        }
                    },
                    GroupArray = new List<string>
                    {
                        "JJa" ,
                        "Demo Test"
                    },
                    LockerEntityID = "6372",
                }
            };

            // Own lockers are updated before the shared-by-others list, matching the order used in
            // FetchUserLockerDetails.
            UpdateMyLockerDetails(myLocker, mySharedLocker);

            List<OthersSharedLockerMeta> lockerSharedByOthers = new List<OthersSharedLockerMeta>
            {
                new OthersSharedLockerMeta
                {
                    OwnerEmail =  "test.user@mail.example",
                    OwnerWWID =  "10000002",
                    OwnerName =  "Test User Owner",
                    UsedFrom =  "30-10-2019 02:41 PM",
                    LockerStatus =  "OCCUPIED",
                    SharedTime =  "03-11-2019 12:59 PM",
                    LockerEntityID =  6371,
                    FloorName =  "L3",
                    ZoneName =  "L3South",
                    Validity =  "More than 5 days",
                    LockerNumber =  "41",
                    SharedLockerTitle =  "Rock GroupLockers",
                    SharedLockerDesc =  "just for funnnnnn shared my locker",
                    IsNotificationEnabled = "true",
                    LockerImageURL = ""
                },
                new OthersSharedLockerMeta
                {
                    OwnerEmail =  "test.user@mail.example",
                    OwnerWWID =  "10000002",
                    OwnerName =  "Test User Owner",
                    UsedFrom =  "30-10-2019 02:41 PM",
                    LockerStatus =  "OCCUPIED",
                    SharedTime =  "03-11-2019 12:59 PM",
                    LockerEntityID =  6371,
                    FloorName =  "L3",
                    ZoneName =  "L3South",
                    Validity =  "More than 5 days",
                    LockerNumber =  "41",
                    SharedLockerTitle =  "Rock GroupLockers",
                    SharedLockerDesc =  "just for funnnnnn shared my locker",
                    LockerImageURL = ""
                },
            };

            UpdateLockerSharedByOthers(lockerSharedByOthers);

        }

        /// <summary>
        /// Runs on each navigation to the page. It sets the localized title and hides the Find
        /// Lockers entry for guest users; it loads no data, which is left to
        /// FetchUserLockerDetails.
        /// </summary>
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            PageTitle = AppResources.LockersTitle;
            IsFindLockersVisible = !CoreAppData.IsGuest;

        }

        /// <summary>
        /// Shows one shimmer card while the real data loads. The repeated filler text gives each
        /// field some content for the shimmer to cover.
        /// </summary>
        void LoadPlaceHolderData()
        {
            string x = "xxxxxxxxxxx";
            IsLockerVisible = true;
            IsLockerNotVisible = false;
            // 280 is what AdjustMyLockerListHeight gives a single collapsed card without an image,
            // so the panel already has that size before the real list arrives.
            MyLockerListHeight = 280;

            var placeHolderData = new List<MyLockerMeta>
            {
                new MyLockerMeta
                {
                    UsedFrom =  x,
                    LockerID =  x,
                    LockerStatus = x,
                    LockerEntityID =  0,
                    FloorName =  x + x,
                    ZoneName =  x,
                    Validity =  x,
                    UserName =  x,
                    LockerNumber =  x + x,
                    WWID =  x,
                    Email =  "",
                    LockerImageURL = "",
                    IsNotificationEnabled =  "false",
                    ShowShimmer = true,
                    MyLockerTitle = x + x
                }
            };

            // Assigned as a new list so the setter notifies; the shared-by-others list is left as
            // it was.
            MyLockersList = new List<MyLockerMeta>(placeHolderData);
        }

    }
}
