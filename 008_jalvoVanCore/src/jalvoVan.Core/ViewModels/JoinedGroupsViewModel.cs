/*
 * Drives the screen that lists the groups the current user has joined. It fetches the groups from
 * the core services and turns each into a display item with a short member summary. Tapping a
 * group opens its chat page, and leaving a group goes through a confirmation popup. The
 * constructor wires the commands, fills Dashboard with shimmer placeholders and starts the first
 * fetch. GroupObj is the state shared by the exit steps: ExitPopUpAction stores the chosen group,
 * then ExitGroupAction, ExitGroupSuccess and CloseCommandAction read it.
 */
using System;
using Prism.Services;
using Prism.Commands;
using Xamarin.Forms;
using System.Threading.Tasks;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using System.Diagnostics.CodeAnalysis;

using jalvoVan.Core.Popups;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Models;
using jalvoVan.Core.Services;
using jalvoVan.Core.Resources;

using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Essentials;
using Newtonsoft.Json;
using System.Text;

namespace jalvoVan.Core.ViewModels
{
    /// <summary>
    /// Joined Groups view this file runs the code for the screen
    /// 
    /// Functions
    /// 
    /// ListRefreshAction - Refreshes the page content
    /// ExitPopUpAction - Loads exit popup window instance.
    /// ExitGroupProceed - from the popup instance discontinue process or proceed
    /// ExitGroupAction -  Async Task Action Method to Exit the group in function if data is not null if it can find error or connectionn problem it will call
    /// ExitGroupSuccess - Function to Exit the group after Success response from backend
    /// CouldntExitAlert - Gives response when couldnt exit the given group
    /// CloseCommandAction - Clears the selected group
    /// TapAction - TapAction is used to Proceed the further setup for selected Group detailed view
    /// GetMyJoinedGroups -  Gets List of all the groups for the user and shows the response on UI
    /// ListRefreshAction -  on swiping again gets list of the groups
    /// </summary>
    /// 
    public class JoinedGroupsViewModel : ViewModelBase
    {
        #region - Declarations -

        /// <summary>
        /// Backend access, used both to fetch the group list and to post the exit request.
        /// </summary>
        readonly ICoreServices _CoreServices;
        private EatingGroupData groupObj;
        /// <summary>
        /// Captured once in the constructor from CoreAppData.UserID and sent as the only WWID in
        /// the exit request.
        /// </summary>
        private readonly string MyUserId;
        /// <summary>
        /// Navigation guard: OnAddCommand and TapAction navigate only while it is false and set it
        /// to true first, so a repeated tap does not push the page twice.
        /// </summary>
        private bool isNavigated;
        private int _flag;
        #endregion
        #region - Property Declaration -

        /// <summary>
        /// The group chosen for the exit flow or marked as selected, or null when there is none.
        /// </summary>
        public EatingGroupData GroupObj
        {
            get { return groupObj; }
            set
            {
                if (object.Equals(groupObj, value)) { return; }
                groupObj = value;
                OnPropertyChanged();
            }
        }
        private string userName;
        public bool IsNavigated
        {
            get { return isNavigated; }
            set
            {
                if (isNavigated == value)
                {
                    return;
                }

                isNavigated = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Records the outcome of ExitGroupAction. It is 1 on success and 101 for a non-success
        /// response code. It stays 0 when the call throws or the device is offline.
        /// </summary>
        public int ForTestingFlag
        {
            get { return _flag; }
            set
            {
                if (_flag == value)
                {
                    return;
                }

                _flag = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Set once in the constructor as the stored user name prefixed with a greeting.
        /// </summary>
        public string UserName
        {
            get { return userName; }
            set
            {
                if (string.Equals(userName, value, StringComparison.Ordinal))
                {
                    return;
                }

                userName = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The constructor sets this to false for guest users; otherwise it stays true.
        /// </summary>
        bool _IsFloatingButtonVisible = true;
        public bool IsFloatingButtonVisible
        {
            get { return _IsFloatingButtonVisible; }
            set
            {
                if (_IsFloatingButtonVisible == value)
                {
                    return;
                }
                _IsFloatingButtonVisible = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Holds placeholder items while loading and then real items. LoadPlaceHolderData replaces
        /// the whole collection instance, so bindings pick up the new list through this setter's
        /// change notification.
        /// </summary>
        private ObservableCollection<EatingGroupData> dashboard;
        /// <summary>
        /// Gets or sets item for Observable collection Dashboard.
        /// </summary>
        public ObservableCollection<EatingGroupData> Dashboard
        {
            get { return dashboard; }
            set
            {
                if (object.Equals(dashboard, value))
                {
                    return;
                }

                dashboard = value;
                OnPropertyChanged();
            }
        }

        private string groupName;
        public string GroupName
        {
            get { return groupName; }
            set
            {
                if (string.Equals(groupName, value, StringComparison.Ordinal))
                {
                    return;
                }

                groupName = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Empty-state flag. Every place in this class that changes it also sets AreGroupsVisible
        /// to the opposite value.
        /// </summary>
        bool _IsDefaultVisible = false;
        public bool IsDefaultVisible
        {
            get { return _IsDefaultVisible; }
            set
            {
                if (_IsDefaultVisible == value)
                {
                    return;
                }
                _IsDefaultVisible = value;
                RaisePropertyChanged();
            }
        }


        bool _AreGroupsVisible = true;
        public bool AreGroupsVisible
        {
            get { return _AreGroupsVisible; }
            set
            {
                if (_AreGroupsVisible == value)
                {
                    return;
                }
                _AreGroupsVisible = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// While this is true, GetMyJoinedGroups leaves IsBusy false, so the global activity
        /// indicator is not shown during a refresh. Every path that finishes a fetch sets it back
        /// to false.
        /// </summary>
        private bool isRefreshingUpcomingList;
        /// <summary>
        /// Gets or sets Items of isRefreshingUpcomingList.
        /// </summary>
        public bool IsRefreshingUpcomingList
        {
            get
            {
                return isRefreshingUpcomingList;
            }
            set
            {
                if (isRefreshingUpcomingList == value)
                {
                    return;
                }

                SetProperty(ref isRefreshingUpcomingList, value);
            }
        }
        #endregion

        #region
        /// <summary>
        /// A new command instance is built each time the property is read. It navigates to the
        /// create-group page only while IsNavigated is false.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public DelegateCommand OnAddCommand
        {
            get { return new DelegateCommand(async () => {
                if (!IsNavigated)
                {
                    IsNavigated = true;
                    await NavigationService.NavigateAsync(NavigationData.CreateGroupPage);
                }

            }); }
        }

        DelegateCommand<EatingGroupData> tapCommand;
        public DelegateCommand<EatingGroupData> TapCommand
        {
            get { return tapCommand; }
            set
            {
                if (object.Equals(tapCommand, value))
                {
                    return;
                }

                tapCommand = value;
                OnPropertyChanged();
            }
        }

        DelegateCommand<EatingGroupData> exitGroupCommand;
        public DelegateCommand<EatingGroupData> ExitGroupCommand
        {
            get { return exitGroupCommand; }
            set
            {
                if (object.Equals(exitGroupCommand, value))
                {
                    return;
                }

                exitGroupCommand = value;
                OnPropertyChanged();
            }
        }

        DelegateCommand listRefreshCommand;
        public DelegateCommand ListRefreshCommand
        {
            get { return listRefreshCommand; }
            set
            {
                if (object.Equals(listRefreshCommand, value))
                {
                    return;
                }

                listRefreshCommand = value;
                OnPropertyChanged();
            }
        }

        DelegateCommand closeCommand;
        public DelegateCommand CloseCommand
        {
            get { return closeCommand; }
            set
            {
                if (object.Equals(closeCommand, value))
                {
                    return;
                }

                closeCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Runs ExitGroupAction directly, without the popup, on whatever GroupObj currently holds.
        /// </summary>
        DelegateCommand proceedCommand;
        public DelegateCommand ProceedCommand
        {
            get { return proceedCommand; }
            set
            {
                if (object.Equals(proceedCommand, value))
                {
                    return;
                }

                proceedCommand = value;
                OnPropertyChanged();
            }
        }
        #endregion
        #region - Constructor -

        /// <summary>
        /// The order matters here: the commands exist before the first fetch, and Dashboard holds
        /// placeholders before GetMyJoinedGroups replaces them with real data.
        /// </summary>
        public JoinedGroupsViewModel(INavigationService navigationService, ICoreServices coreServices, IPageDialogService pageDialogService) : base(navigationService)
        {
            MyUserId = CoreAppData.UserID;
            UserName = "Hi, " + CoreAppData.UserName;
            _CoreServices = coreServices;
            Dashboard = new ObservableCollection<EatingGroupData>();
            // The backing fields are assigned directly, so no change notifications are raised for
            // the initial visibility state.
            _IsDefaultVisible = false; _AreGroupsVisible = true;
            // _isBusy already starts false, so the setter returns early and the activity indicator
            // is not touched.
            IsBusy = false;

            ProceedCommand = new DelegateCommand(async () =>
            {
                await ExitGroupAction();
            });

            // The tapped item arrives as the command parameter.
            TapCommand = new DelegateCommand<EatingGroupData>(async (x) =>
            {
                await TapAction(x);
            });

            ListRefreshCommand = new DelegateCommand(ListRefreshAction);

            // This only opens the confirmation popup; the exit request is sent later from the
            // popup's callback.
            ExitGroupCommand = new DelegateCommand<EatingGroupData>((x) =>
            {
                ExitPopUpAction(x);

            });

            CloseCommand = new DelegateCommand(CloseCommandAction);

            Dashboard.Clear();
            LoadPlaceHolderData();

            if (CoreAppData.IsGuest)
            {
                IsFloatingButtonVisible = false;
            }
            GetMyJoinedGroups();
        }
        #endregion
        /// <summary>
        /// Swaps in a new collection of eight shimmer items with dummy text, so the list shows a
        /// fixed-length loading skeleton until real data arrives.
        /// </summary>
        void LoadPlaceHolderData()
        {
            Dashboard = new ObservableCollection<EatingGroupData>();
            for (int i = 0; i < 8; i++)
            {
                var data = "xxxxxxxxxxx";
                var phData = new EatingGroupData()
                {
                    GroupAdmin = data,
                    GroupImage = data,
                    GroupName = data + data,
                    AllMembersString = data,
                    RemainingMemberCount = data,
                    ShowShimmer = true
                };
                Dashboard.Add(phData);
            }
        }
        /// <summary>
        /// The work is queued on the main thread, so all Dashboard and flag changes happen on the
        /// UI thread. Callers do not wait for the fetch to finish.
        /// </summary>
        public void GetMyJoinedGroups()
        {

            Device.BeginInvokeOnMainThread(async () =>
            {//api call to get list of groups to display here

                // Placeholders are shown again on every fetch, including those started by
                // ListRefreshAction.
                LoadPlaceHolderData();
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    try
                    {
                        // For example, IsRefreshingUpcomingList true gives IsBusy false, so only
                        // the refresh state is visible. A plain load gives IsBusy true, which
                        // shows the global indicator.
                        IsBusy = (!IsRefreshingUpcomingList);
                        EatingGroupListResponse listResult = await _CoreServices.GetGroups(1);
                        // Placeholders are cleared as soon as the call returns, whatever the
                        // response code.
                        Dashboard.Clear();
                        if (listResult.Response.Code == HttpResponseCode.Instance.Success)
                        { //display in collection here
                            var info = new ObservableCollection<EatingGroupData>(listResult.Response.Data);
                            // An empty list switches to the empty-state view and returns early.
                            // The finally block still runs and resets the busy and refreshing
                            // flags.
                            if (info.Count == 0) { IsBusy = false; AreGroupsVisible = false; IsDefaultVisible = true; return; }
                            AreGroupsVisible = true; IsDefaultVisible = false;
                            foreach (EatingGroupData e in info)
                            {
                                string s = string.Empty; string remainingCount = string.Empty;
                                string groupImage = "blank_group.png";
                                // Copying a null MemberList throws, which lands in the catch block
                                // and leaves the list empty.
                                List<EatingGroupMember> MemberList = new List<EatingGroupMember>(e.MemberList);
                                int i = 0;
                                // Builds a summary from at most the first two member names. For
                                // members A, B, C, D the loop appends "A", then ", B", then stops
                                // once i reaches 2, giving "A, B". With one member the summary is
                                // just that name, and with none it stays empty.
                                foreach (EatingGroupMember f in MemberList)
                                {
                                    StringBuilder stringBuilder = new StringBuilder();
                                    stringBuilder.Append(s);
                                    if (i != 0)
                                    {
                                        stringBuilder.Append(", ");
                                    }

                                    stringBuilder.Append(f.Name);
                                    s = stringBuilder.ToString();
                                    i++;

                                    if (i > 1)
                                    {
                                        break;
                                    }
                                }

                                // Counts only the members beyond the two that were named. With
                                // four members this gives "+2" followed by MoreLabel; with two or
                                // fewer it stays empty.
                                if (MemberList.Count > 2)
                                {
                                    remainingCount = "+" + (MemberList.Count - 2).ToString() + AppResources.MoreLabel;
                                }

                                // Only an exact empty string keeps the blank_group.png default;
                                // any other value, null included, is passed through unchanged.
                                if (e.GroupImage != string.Empty)
                                {
                                    groupImage = e.GroupImage;
                                }

                                // A fresh item is added instead of the response object, with its
                                // frame reset to unselected white.
                                Dashboard.Add(
                                    new EatingGroupData()
                                    {
                                        GroupAdmin = e.GroupAdmin,
                                        GroupId = e.GroupId,
                                        GroupImage = groupImage,
                                        GroupName = e.GroupName,
                                        MemberList = e.MemberList,
                                        AllMembersString = s,
                                        RemainingMemberCount = remainingCount,
                                        FrameColor = Color.White,
                                        IsFrameSelected = false
                                    }
                                );
                            }

                        }
                        else
                        {
                            // A non-success code leaves Dashboard empty after the earlier Clear
                            // and shows a server-problem toast. The visibility flags are left
                            // unchanged.
                            CoreAppData.GetInstance.InvokeToast(AppResources.ServerProblem);
                        }

                    }
                    catch (Exception ex)
                    {
                        // Any exception, including one from a null response, is sent to analytics
                        // and leaves an empty list with a toast.
                        AnalyticsSingleton.GetInstance.Analyze(ex);
                        Dashboard.Clear();
                        CoreAppData.GetInstance.InvokeToast(AppResources.ServerProblem);
                    }
                    finally
                    {
                        // This runs on every path through the try block, including the early
                        // return for an empty list.
                        IsRefreshingUpcomingList = IsBusy = false;
                    }

                }
                else
                {
                    // When offline, the placeholders are removed and the refresh flag is reset,
                    // but IsBusy keeps whatever value it had.
                    Dashboard.Clear();
                    IsRefreshingUpcomingList = false;
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }


            });

        }

        /// <summary>
        /// The group is stored in GroupObj before the popup is shown. The popup's callback only
        /// passes back a yes or no answer, and ExitGroupAction reads the group from GroupObj.
        /// </summary>
        private void ExitPopUpAction(EatingGroupData data)
        {
            try
            {

                GroupObj = data;
                ExitGroupPopUp ExitGroupPopUp = new ExitGroupPopUp(async (x) => { await ExitGroupProceed(x); });
                // The push is started without awaiting it, so only exceptions thrown before it
                // first yields reach the catch below.
                PopupNavigation.Instance.PushAsync(ExitGroupPopUp);
                

            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// The popup calls this with the user's choice. A false answer does nothing and leaves
        /// GroupObj set.
        /// </summary>
        private async Task ExitGroupProceed(bool proceed)
        {
            if (proceed)
            {
                await ExitGroupAction();
            }
        }
        /// <summary>
        /// Does nothing when GroupObj is null. Otherwise it posts an exit request for the stored
        /// group that names only the current user's WWID. A success goes to ExitGroupSuccess and
        /// any other code goes to CouldntExitAlert.
        /// </summary>
        public async Task ExitGroupAction()//leave group
        {
            if (GroupObj != null)
            {

                ForTestingFlag = 0;
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    try
                    {
                        IsBusy = true;
                        //MyWWID as list
                        List<UpdateMemberWwid> MyWWID = new List<UpdateMemberWwid>
                            {new UpdateMemberWwid() {WWID = MyUserId } };

                        //POST METHOD
                        UpdateMemberPost body = new UpdateMemberPost()
                        {
                            GroupID = GroupObj.GroupId,
                            MemberList = MyWWID,
                            IsExitGroup = true
                        };
                        var provideDataPostResult = await _CoreServices.ExitGroup(body);
                        if (provideDataPostResult.Response.Code == HttpResponseCode.Instance.Success)
                        {
                            //response true condition
                            ForTestingFlag = 1;
                            ExitGroupSuccess();
                        }
                        else
                        {
                            ForTestingFlag = 101;
                            CouldntExitAlert();
                        }

                    }
                    catch (Exception ex)
                    {
                        // Exceptions are only logged: no toast is shown and GroupObj stays set.
                        AnalyticsSingleton.GetInstance.Analyze(ex);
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

        }

        /// <summary>
        /// Removes the first Dashboard item whose GroupId matches. The loop breaks right after
        /// Remove, because changing the collection while enumerating it would throw on the next
        /// step.
        /// </summary>
        private void ExitGroupSuccess()
        {
            foreach (EatingGroupData e in Dashboard)
            {
                if (e.GroupId == GroupObj.GroupId)
                {
                    Dashboard.Remove(e);
                    break;
                }
            }
            // The toast reads GroupObj's name, so it has to run before GroupObj is cleared below.
            CoreAppData.GetInstance.InvokeToast(AppResources.ExitedLabel + " " + GroupObj.GroupName);
            // Also removes the GroupObj instance itself. When that instance is no longer in the
            // collection, Remove returns false and changes nothing.
            Dashboard.Remove(GroupObj);
            GroupObj = null;
            // The finally block in ExitGroupAction sets IsBusy to false again; the setter ignores
            // that repeat.
            IsBusy = false;
            // Switches to the empty-state view once the last group is gone.
            if (Dashboard.Count == 0) { AreGroupsVisible = false; IsDefaultVisible = true; }
        }

        private void CouldntExitAlert()
        {
            CoreAppData.GetInstance.InvokeToast(AppResources.CouldntExit);
        }

        /// <summary>
        /// Must only run while GroupObj is set, because it dereferences it without a null check. It
        /// resets the group's selection look and then clears it.
        /// </summary>
        private void CloseCommandAction()
        {
            GroupObj.IsFrameSelected = false;
            GroupObj.FrameColor = Color.White;
            GroupObj = null;
        }
        /// <summary>
        /// Opens the chat page for the tapped group and passes its details as navigation
        /// parameters. It does this only while IsNavigated is false.
        /// </summary>
        public async Task TapAction(EatingGroupData data)
        {
            try
            {

                if (!IsNavigated)
                {
                    // Set before awaiting navigation, so a second tap during the await is ignored.
                    IsNavigated = true;
                    NavigationParameters navigationParameters = new NavigationParameters();
                    navigationParameters.Add("Group_Image", data.GroupImage);
                    navigationParameters.Add("Group_Name", data.GroupName);
                    navigationParameters.Add("Main_Group_Name", data.GroupName);
                    navigationParameters.Add("Group_Admin", data.GroupAdmin);
                    navigationParameters.Add("Members", data.MemberList);
                    navigationParameters.Add("Group_ID", data.GroupId);
                    navigationParameters.Add("Group_Admin", data.GroupAdmin);

                    navigationParameters.Add("IsRestaurant", false);

                    data.FrameColor = Color.White;

                    // Any previously selected group other than the tapped one loses its selection
                    // state and GroupObj is cleared. When the tapped group is itself GroupObj,
                    // GroupObj stays set.
                    if (GroupObj != null && GroupObj != data)
                    {
                        GroupObj.FrameColor = Color.White;
                        GroupObj.IsFrameSelected = false;
                        GroupObj = null;
                    }
                    await NavigationService.NavigateAsync(NavigationData.GroupChatPage, navigationParameters);

                }

            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }

        }
        /// <summary>
        /// Clears the list and the selection before fetching again; GetMyJoinedGroups then reloads
        /// the placeholders.
        /// </summary>
        public void ListRefreshAction()
        {
            Dashboard.Clear();
            GroupObj = null;
            GetMyJoinedGroups();


        }

        ~JoinedGroupsViewModel()
        {
        }
    }

}
