/*
 * Drives a screen where the user picks up to five of their eating groups, either as the audience
 * for a bulletin post or for sharing a locker, depending on a navigation flag. On arrival the view
 * model sets the mode and title and shows five placeholder rows. It then fetches the groups on the
 * main thread, restores earlier picks from shared app data and builds one display item per group
 * with its selection marked. Picks live in two hash sets, one of names and one of ids, which each
 * tap updates together while a counter enforces the limit. Done writes the picks back: for posts
 * as comma-joined strings on the shared bulletin state, for lockers as a list of names returned
 * through navigation parameters.
 */
using Newtonsoft.Json;
using jalvoVan.Bulletin.Lockers;
using jalvoVan.Bulletin.Models;
using jalvoVan.Bulletin.Services;
using jalvoVan.Core;
using jalvoVan.Core.ViewModels;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.DateConstants;
using jalvoVan.Core.Models;
using jalvoVan.Core.Resources;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace jalvoVan.Bulletin.ViewModels
{
    public class MyGroupsViewModel : ViewModelBase
    {
        private readonly IBulletinListServices _servicesListBulletin;        
        /// <summary>
        /// Names of the picked groups; locker mode matches and returns groups by name.
        /// </summary>
        public readonly HashSet<string> SelectedGroups = new HashSet<string>();
        /// <summary>
        /// Ids of the picked groups as text, updated together with SelectedGroups on each tap;
        /// bulletin mode matches groups by id.
        /// </summary>
        public readonly HashSet<string> SelectedGroupID = new HashSet<string>();
        /// <summary>
        /// Number of picked groups, checked against the limit of five on each tap and recounted
        /// from the built list after a load that returns groups.
        /// </summary>
        private int selectedListCount;
        /// <summary>
        /// Set by the first Done and never cleared in this class, so later Done presses on the same
        /// instance do nothing.
        /// </summary>
        private bool _isNavigated;
        /// <summary>
        /// True when the page was opened for locker sharing; it chooses how picks are saved, how
        /// groups are matched and which limit alert appears.
        /// </summary>
        private bool _lockerGroupSelector;
        private string _pageTitle;        
        /// <summary>
        /// Pick count as text for the view, set from selectedListCount after each non-empty load
        /// and each tap.
        /// </summary>
        private string _activePostLimitCount = "0";
        public string ActivePostLimitCount
        {
            get
            {
                return _activePostLimitCount;
            }
            set
            {
                SetProperty(ref _activePostLimitCount, value);
            }
        }

        #region View Model property Block

        private string userName;
        public string UserName
        {
            get
            {
                return userName;
            }
            set
            {
                userName = value;
                RaisePropertyChanged(nameof(UserName));
            }
        }
        private bool _IsDefaultVisible;
        /// <summary>
        /// Shown instead of the list when the server returns no groups; after a successful load it
        /// is always the opposite of AreGroupsVisible.
        /// </summary>
        public bool IsDefaultVisible
        {
            get
            {
                return _IsDefaultVisible;
            }
            set
            {
                _IsDefaultVisible = value;
                RaisePropertyChanged(nameof(IsDefaultVisible));
            }
        }
        private bool _AreGroupsVisible = true;
        public bool AreGroupsVisible
        {
            get
            {
                return _AreGroupsVisible;
            }
            set
            {
                _AreGroupsVisible = value;
                RaisePropertyChanged(nameof(AreGroupsVisible));
            }
        }
        /// <summary>
        /// Cleared once a load has either built its list or found it empty.
        /// </summary>
        private bool isRefreshingUpcomingList;

        public bool IsRefreshingUpcomingList
        {
            get
            {
                return isRefreshingUpcomingList;
            }
            set
            {
                SetProperty(ref isRefreshingUpcomingList, value);
            }
        }       
        /// <summary>
        /// Bound list, replaced with a new instance by the placeholder step and by each fetch, so
        /// the view has to follow the property change.
        /// </summary>
        private ObservableCollection<EatingGroupData> _eatingGroups = new ObservableCollection<EatingGroupData>();

        public ObservableCollection<EatingGroupData> EatingGroups
        {
            get
            {
                return _eatingGroups;
            }
            set
            {
                _eatingGroups = value;
                RaisePropertyChanged(nameof(EatingGroups));
            }
        }
        public string PageTitle
        {
            get
            {
                return _pageTitle;
            }
            set
            {
                _pageTitle = value;
                RaisePropertyChanged(nameof(PageTitle));
            }
        }
        #endregion
        #region Command property block

        public DelegateCommand GroupDetailDoneCommand { get; private set; }
        public DelegateCommand ListRefreshCommand { get; private set; }
        public DelegateCommand<EatingGroupData> TapCommand { get; private set; }
        public ICommand GroupSelectedCommand { get; private set; }

        #endregion
        #region ViewModels constructor
        /// <summary>
        /// Calling View Model constructor and set up the commands
        /// </summary>
        public MyGroupsViewModel(INavigationService navigationService, IPageDialogService dialogService
            ,IBulletinListServices servicesListBulletin)
            :base(navigationService)
        {
            _isNavigated = false;
            ActivePostLimitCount = "0";
            _servicesListBulletin = servicesListBulletin;
            GroupDetailDoneCommand = new DelegateCommand(GroupDetailDoneAction);
            TapCommand = new DelegateCommand<EatingGroupData>(async (x) => await TapAction(x));
            GroupSelectedCommand = new Command<EatingGroupData>(OnGroupSelectedAction);
            ListRefreshCommand = new DelegateCommand(ListRefreshAction);
            UserName = "Hi, " + CoreAppData.UserName;
        }
        #endregion

        #region Action Block
        /// <summary>
        /// Used to save the selected groups
        /// lockerGroupSelect used to decide whether the groups is select for lockers or posts
        /// </summary>
        public void GroupDetailDoneAction()
        {
            // The flag makes Done act only once, so a double press cannot save twice or navigate
            // back twice.
            if (!_isNavigated)
            {
                _isNavigated = true;
                if (_lockerGroupSelector)
                {
                    SaveGroupsForLockersSharing();
                }
                else
                {
                    SaveGroupsForPostSharing();
                }
            }
        }

        private void SaveGroupsForPostSharing()
        {

            // Both strings are cleared first, so an empty pick set saves empty strings and names
            // from an earlier save do not linger.
            BulletinAppData.GetInstance.BulletinGroupName = string.Empty;
            BulletinAppData.GetInstance.BulletingGroupID = string.Empty;
            if (SelectedGroups.Count > 0)
            {
                // Names are joined with commas: picks "Lunch" then "Team" give "Lunch,Team", which
                // ExtractGroupsForBulletin splits on the same comma.
                foreach (var group in SelectedGroups)
                {
                    if (BulletinAppData.GetInstance.BulletinGroupName == string.Empty)
                    {
                        BulletinAppData.GetInstance.BulletinGroupName = group;
                    }
                    else
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.Append(BulletinAppData.GetInstance.BulletinGroupName);
                        sb.Append(",");
                        sb.Append(group);
                        BulletinAppData.GetInstance.BulletinGroupName = sb.ToString();
                    }
                }
                // Ids are joined the same way into a separate string, and the two strings are
                // split on their own when read back.
                foreach (var groupId in SelectedGroupID)
                {
                    if (BulletinAppData.GetInstance.BulletingGroupID == string.Empty)
                    {
                        BulletinAppData.GetInstance.BulletingGroupID = groupId;
                    }
                    else
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.Append(BulletinAppData.GetInstance.BulletingGroupID);
                        sb.Append(",");
                        sb.Append(groupId);
                        BulletinAppData.GetInstance.BulletingGroupID = sb.ToString();
                    }
                }
            }
            // Goes back without parameters; the previous page reads the result from the shared
            // bulletin state.
            NavigationService.GoBackAsync();
        }

        private void SaveGroupsForLockersSharing()
        {
            Lockers.LockersAppData.Instance.LockerGroupsName = string.Empty;//reset the value for preventing duplicate storing
            // Only names are passed back for lockers; ids are not included.
            var valuesList = new List<string>();
            if (SelectedGroups.Count > 0)
            {
                foreach (var group in SelectedGroups)
                {
                    valuesList.Add(group);
                }
            }
            NavigationParameters parameters = new NavigationParameters();
            // The previous page receives the names under this key.
            parameters.Add("SelectedGroupsList", valuesList);
            NavigationService.GoBackAsync(parameters);
        }
        /// <summary>
        /// Bind the group to the eating group
        /// </summary>
        public void GetMyEatingGroups()
        {
            // Placeholders show at once; the fetch runs later on the main thread, so this method
            // returns before any groups arrive.
            LoadPlaceHolderData();
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Without internet only an alert is shown, and the placeholder rows stay in the
                // list.
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    try
                    {
                        var results = await _servicesListBulletin.GetEatingGroups();
                        // A fresh collection drops the placeholders before the real groups are
                        // added.
                        EatingGroups = new ObservableCollection<EatingGroupData>();
                        // If the grouppage loaded for lockers don't select the groups from the bulletin
                        if (_lockerGroupSelector)
                        {
                            ExtractGroupsForLockers(out string[] values);
                        }
                        else
                        {
                            // Picks are restored before the list is built so that
                            // ToCheckEatingGroups can mark them as selected.
                            ExtractGroupsForBulletin(out string[] values, out string[] idValues);
                        }
                        // Items are built only for a success code; any other code leaves the list
                        // empty with no message.
                        if (results.Response.Code == HttpResponseCode.Instance.Success)
                        {
                            MyEatingGroupsValidation(results);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure in the fetch or while building the list is logged, and the
                        // list stays as it was at that point.
                        AnalyticsSingleton.GetInstance.Analyze(ex);
                    }
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
            });
        }

        /// <summary>
        /// Extract groups from the app datas
        /// </summary>
        /// <param name="values">Group names</param>
        /// <param name="idValues">Group Ids</param>
        private void ExtractGroupsForBulletin(out string[] values, out string[] idValues)
        {
            // An empty saved string leaves both sets unchanged; otherwise they are replaced by the
            // split values, e.g. "A,B" and "7,9" give names {A, B} and ids {7, 9}.
            if (BulletinAppData.GetInstance.BulletinGroupName != string.Empty)
            {
                string bulletinList = BulletinAppData.GetInstance.BulletinGroupName;
                string idValuesList = BulletinAppData.GetInstance.BulletingGroupID;
                values = bulletinList.Split(',');
                idValues = idValuesList.Split(',');
                SelectedGroups.Clear();
                SelectedGroupID.Clear();
                foreach (string value in values)
                {
                    SelectedGroups.Add(value);
                }
                foreach (string value in idValues)
                {
                    SelectedGroupID.Add(value);
                }
            }
            else
            {
                values = new string[0];
                idValues = new string[0];
            }
        }

        /// <summary>
        /// Extract Groups from the lockers
        /// </summary>
        /// <param name="values">Groups string</param>
        private void ExtractGroupsForLockers(out string[] values)
        {
            // Works like the bulletin case but fills only the name set, since locker mode matches
            // by name.
            if (Lockers.LockersAppData.Instance.LockerGroupsName != string.Empty)
            {
                string bulletinList = Lockers.LockersAppData.Instance.LockerGroupsName;
                values = bulletinList.Split(',');
                SelectedGroups.Clear();
                foreach (string value in values)
                {
                    SelectedGroups.Add(value);
                }
            }
            else
            {
                values = new string[0];
            }
        }
        public void MyEatingGroupsValidation(EatingGroupListResponse results)
        {
            // The response data is copied into a new collection; null data would throw here and be
            // logged by GetMyEatingGroups.
            ObservableCollection<EatingGroupData> eatings = new ObservableCollection<EatingGroupData>(results.Response.Data);
            // An empty result hides the list, shows the default view and stops the refresh
            // indicator.
            if (eatings.Count == 0)
            {
                IsRefreshingUpcomingList = false;
                AreGroupsVisible = false;
                IsDefaultVisible = true;
            }
            else
            {
                MyEatingGroups(eatings);
            }
        }
        public void MyEatingGroups(ObservableCollection<EatingGroupData> data)
        {
            AreGroupsVisible = true;
            IsDefaultVisible = false;
            string presentMembers;
            foreach (EatingGroupData group in data)
            {
                presentMembers = string.Empty;
                string RemainingMemberCountString = string.Empty;
                // The default image is a bundled file, and UWP needs it addressed inside the app
                // package.
                string groupPicture = "blank_group.png";
                if(Device.RuntimePlatform== Device.UWP)
                {
                    groupPicture = "ms-appx:///Assets/blank_group.png";
                }
                bool isSelected = false;
                // Only the first two member names go into the preview: members Ann, Bob and Cy
                // give "Ann, Bob", and the loop stops once index reaches 2.
                var Memberss = new List<EatingGroupMember>(group.MemberList);
                // To display only the 2 member name
                int index = 0;
                foreach (var member in Memberss)
                {
                    
                    StringBuilder builder = new StringBuilder();
                    builder.Append(presentMembers);
                    if (index != 0)
                    {
                        builder.Append(", ");
                    }
                    builder.Append(member.Name); 
                    presentMembers = builder.ToString();
                    index++;
                    if (index > 1)
                    {
                        break;
                    }
                }
                // Fills in the "+N" text, the server image and the selection state through ref
                // parameters.
                ToCheckEatingGroups(group, ref RemainingMemberCountString, ref groupPicture, ref isSelected, Memberss);
                // A new display item is added in place of the server object, with a white frame
                // and the computed preview, count and selection.
                EatingGroups.Add(new EatingGroupData
                {
                    GroupAdmin = group.GroupAdmin,
                    GroupId = group.GroupId,
                    GroupImage = groupPicture,
                    GroupName = group.GroupName,
                    MemberList = group.MemberList,
                    AreMembersVisible = false,
                    FrameColor = Color.White,
                    IsRemainingMemberCountVisible = true,
                    RemainingMemberCount = RemainingMemberCountString,
                    IsAllMembersStringVisible = true,
                    AllMembersString = presentMembers,
                    IsFrameSelected = isSelected
                });
            }

            // Counting the marked items lets the limit start from the restored picks; for example,
            // three restored picks leave room for two more taps.
            var listCount 
                = 0;
            foreach (var index in EatingGroups)
            {
                if (index.IsFrameSelected)
                {
                    listCount++;
                }
            }
            selectedListCount = listCount;
            ActivePostLimitCount = listCount.ToString();
            IsRefreshingUpcomingList = false;
        }
        private void ToCheckEatingGroups(EatingGroupData group
            , ref string RemainingMemberCountString
            , ref string groupPicture
            , ref bool isSelected
            , List<EatingGroupMember> Memberss)
        {
            // More than two members adds the hidden count: five members give "+3" followed by the
            // localized more label.
            if (Memberss.Count > 2)
            {
                RemainingMemberCountString = "+" + (Memberss.Count - 2).ToString() + AppResources.MoreLabel;
            }
            // A non-empty server image replaces the default picture.
            if (group.GroupImage != string.Empty)
            {
                groupPicture = group.GroupImage;
            }
            // Locker picks are matched by group name and post picks by the group id as text.
            if (_lockerGroupSelector)
            {
                if (SelectedGroups.Contains(group.GroupName))
                {
                    isSelected = true;
                }
            }
            else
            {
                if (SelectedGroupID.Contains(group.GroupId.ToString()))
                {
                    isSelected = true;
                }
            }
        }
        /// <summary>
        /// This section takes care about Eating group
        /// view particular member in the group 
        /// </summary>
        /// <param name="model">Transfer the list element data to the function and pass it to the 
        /// navigation parameter to view members in that particular group</param>
        public async Task TapAction(EatingGroupData model)
        {
            // Taps on placeholder rows do nothing.
            if (!model.ShowShimmer)
            {
                // These keys carry the group's details to the members page.
                NavigationParameters navigationParameter = new NavigationParameters();
                navigationParameter.Add("Group_Image", model.GroupImage);
                navigationParameter.Add("Group_Name", model.GroupName);
                navigationParameter.Add("Group_Admin", model.GroupAdmin);
                navigationParameter.Add("Group_ID", model.GroupId);
                navigationParameter.Add("Group_Members", model.MemberList);
                await NavigationService.NavigateAsync(NavigationData.ViewGroupMembersPage, navigationParameter);
            }
        }
        /// <summary>
        /// Used to check the groupe selection in the grid view
        /// </summary>
        /// <param name="model">Group data</param>
        public void OnGroupSelectedAction(EatingGroupData model)
        {
            // Deselecting removes both the name and the id and frees one slot.
            if (model.IsFrameSelected)
            {
                model.IsFrameSelected = false;
                SelectedGroups.Remove(model.GroupName);
                SelectedGroupID.Remove(model.GroupId.ToString());
                selectedListCount--;
            }
            else
            {
                // When five are already picked the tap is refused, the item stays unselected and
                // the alert for the current mode is shown.
                if (selectedListCount < 5)
                {
                    model.IsFrameSelected = true;
                    SelectedGroups.Add(model.GroupName);
                    SelectedGroupID.Add(model.GroupId.ToString());
                    selectedListCount++;
                }
                else
                {
                    if (_lockerGroupSelector)
                    {
                        CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.GroupLimitReachedForLockers);
                    }
                    else
                    {
                        CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.GroupLimitReached);
                    }
                }
            }
            ActivePostLimitCount = selectedListCount.ToString();
        }
        public void ListRefreshAction()
        {
            // Clearing first and then reloading repeats the same placeholder-then-fetch sequence
            // as arriving on the page.
            EatingGroups.Clear();
            GetMyEatingGroups();
        }
        #endregion
        #region override Properties
        /// <summary>
        /// Read the navigation Parameter
        /// Check whether its a locker or bulletin selection
        /// </summary>
        /// <param name="parameters"></param>
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // The mode only changes when the parameter is present, so an arrival without it keeps
            // the previous mode.
            if (parameters.ContainsKey("LockerGroupSelector"))
                _lockerGroupSelector = (bool)parameters["LockerGroupSelector"];
            if (_lockerGroupSelector)
            {
                PageTitle = AppResources.SharePostLocker;
            }
            else
            {
                PageTitle = AppResources.SharePostGroup;
            }
            // Every arrival reloads the groups, including a return from the members page.
            EatingGroups.Clear();
            GetMyEatingGroups();
        }
        #endregion
        #region PlaceHolderData
        /// <summary>
        /// Add shimmer placeholder to the list view 
        /// </summary>
        public void LoadPlaceHolderData()
        {
            // Filler text for the shimmer rows; these rows set ShowShimmer, which TapAction
            // checks.
            string placeholderString = "xxxxxxxxxxxx";
            EatingGroups = new ObservableCollection<EatingGroupData>();
            // Five placeholder rows stand in until the real groups replace the collection.
            for (int i = 0; i < 5; i++)
            {
                var placeholderData = new EatingGroupData
                {
                    AllMembersString = placeholderString,
                    GroupName = placeholderString,
                    ShowShimmer = true
                };
                EatingGroups.Add(placeholderData);
            }
        }
        #endregion
    }
}
