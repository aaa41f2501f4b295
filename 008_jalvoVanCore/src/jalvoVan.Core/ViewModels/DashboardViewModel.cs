/*
 * Drives the dashboard that lists the user's groups. The constructor wires the commands and calls
 * GetMyGroups. On the main thread, GetMyGroups first fills Dashboard with eight shimmer
 * placeholders, then fetches the groups, clears the list, and adds one display item per group
 * showing the first two member names and a "+n" count for the rest. GroupObj carries the group
 * chosen for deletion from DeletePopUpAction, through the confirmation popup, to DeleteGroupAction
 * and DeleteGroupSuccess, which removes it from the list. IsNavigated is set before every create,
 * edit or open-chat navigation so that repeated taps start only one, and IsDefaultVisible and
 * AreGroupsVisible switch between the empty-state view and the list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Threading.Tasks;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Models;
using jalvoVan.Core.Popups;
using jalvoVan.Core.Resources;
using jalvoVan.Core.Services;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using PopupNavigation = Rg.Plugins.Popup.Services.PopupNavigation;

namespace jalvoVan.Core.ViewModels
{
    /// <summary>
    /// dashboard view model class
    /// </summary>
    public class DashboardViewModel : ViewModelBase
    {
        /// <summary>
        /// Starts as true. The constructor hides the button for guest users.
        /// </summary>
        private bool _IsFloatingButtonVisible = true;
        /// <summary>
        /// Gets/Sets is floating button visible or not
        /// </summary>
        public bool IsFloatingButtonVisible
        {
            get => _IsFloatingButtonVisible;
            set
            {
                if (_IsFloatingButtonVisible == value)
                {
                    return;
                }

                _IsFloatingButtonVisible = value;
                RaisePropertyChanged(nameof(IsFloatingButtonVisible));
            }
        }

        /// <summary>
        /// Holds the group picked for deletion. It is set by DeletePopUpAction and cleared after a
        /// successful delete, on a list refresh, or by TapAction when a different group is tapped.
        /// </summary>
        public EatingGroupData GroupObj
        {
            get => _GroupObj;
            set
            {
                if (Equals(_GroupObj, value))
                {
                    return;
                }

                _GroupObj = value;
                OnPropertyChanged();
            }
        }

        public INavigationService ForFabNavService
        {
            get => _ForFabNavService;
            set
            {
                if (Equals(_ForFabNavService, value))
                {
                    return;
                }

                _ForFabNavService = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// This guard is shared by OnAddCommand, EditGroupAction and TapAction, and while it is
        /// true none of them navigates. This class only ever sets it to true, so it has to be
        /// cleared from outside before those actions can navigate again.
        /// </summary>
        public bool IsNavigated
        {
            get => _IsNavigated;
            set
            {
                if (_IsNavigated == value)
                {
                    return;
                }

                _IsNavigated = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DashboardViewModel"/> class.
        /// </summary>
        /// <param name="navigationService">Navigation service.</param>
        /// <param name="coreServices">Core services.</param>
        /// <param name="pageDialogService">Page dialog service.</param>
        public DashboardViewModel(INavigationService navigationService, ICoreServices coreServices, IPageDialogService pageDialogService)
            : base(navigationService)
        {
            ForFabNavService = navigationService;
            // The greeting is built once, from CoreAppData.UserName at construction time.
            UserName = AppResources.HiText + CoreAppData.UserName;
            _CoreServices = coreServices;
            _SearchIcon = "search_icon";
            IsBusy = false;
            _IsDefaultVisible = false;
            _AreGroupsVisible = true;
            // ProceedCommand runs DeleteGroupAction directly, without the confirmation popup that
            // DeleteGroupCommand shows.
            ProceedCommand = new DelegateCommand(async () => await DeleteGroupAction());
            EditGroupCommand = new DelegateCommand<EatingGroupData>(async (x) => await EditGroupAction(x));
            TapCommand = new DelegateCommand<EatingGroupData>(async (x) => await TapAction(x));
            ListRefreshCommand = new DelegateCommand(ListRefreshAction);
            DeleteGroupCommand = new DelegateCommand<EatingGroupData>(x => DeletePopUpAction(x));
            Dashboard = new ObservableCollection<EatingGroupData>();
            Dashboard.Clear();
            if (CoreAppData.IsGuest)
            {
                IsFloatingButtonVisible = false;
            }
            // Loading starts here. GetMyGroups returns at once, and the load finishes later on the
            // main thread.
            GetMyGroups();
        }

        /// <summary>
        /// The bound list of groups. LoadPlaceHolderData replaces it, GetMyGroups and
        /// ListRefreshAction clear and refill it, and DeleteGroupSuccess removes items from it.
        /// </summary>
        public ObservableCollection<EatingGroupData> Dashboard
        {
            get => _Dashboard;
            set
            {
                if (Equals(_Dashboard, value))
                {
                    return;
                }

                _Dashboard = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets/Sets user name for personalized welcome message in create group.
        /// </summary>
        public string UserName
        {
            get => userName;
            set
            {
                if (string.Equals(userName, value))
                {
                    return;
                }

                userName = value;
                RaisePropertyChanged(nameof(UserName));
            }
        }

        public string GroupName
        {
            get => _GroupName;
            set
            {
                if (string.Equals(_GroupName, value))
                {
                    return;
                }

                _GroupName = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets/Sets SearchIcon property
        /// </summary>
        public string SearchIcon
        {
            get => _SearchIcon;
            set
            {
                if (string.Equals(_SearchIcon, value))
                {
                    return;
                }

                _SearchIcon = value;
                RaisePropertyChanged(nameof(SearchIcon));
            }
        }

        /// <summary>
        /// Gets/Sets IsDefaultVisible Visibility property
        /// </summary>
        public bool IsDefaultVisible
        {
            get => _IsDefaultVisible;
            set
            {
                if (_IsDefaultVisible == value)
                {
                    return;
                }

                _IsDefaultVisible = value;
                RaisePropertyChanged(nameof(IsDefaultVisible));
            }
        }

        /// <summary>
        /// Gets/Sets AreGroupsVisible Visibility property
        /// </summary>
        public bool AreGroupsVisible
        {
            get => _AreGroupsVisible;
            set
            {
                if (_AreGroupsVisible == value)
                {
                    return;
                }

                _AreGroupsVisible = value;
                RaisePropertyChanged(nameof(AreGroupsVisible));
            }
        }


        /// <summary>
        /// Gets/Sets is refreshed for empty list
        /// </summary>
        public bool IsRefreshingUpcomingList
        {
            get => isRefreshingUpcomingList;
            set
            {
                if (isRefreshingUpcomingList == value)
                {
                    return;
                }

                SetProperty(ref isRefreshingUpcomingList, value);
            }
        }

        #region BINDING COMMANDS
        /// <summary>
        /// Records the outcome of the last DeleteGroupAction: 0 while it runs, 1 after success, and
        /// 101 when the server returns a non-success code. It stays 0 when the device is offline or
        /// the call throws before a response.
        /// </summary>
        public int ForTestingFlag
        {
            get => _ForTestingFlag;
            set
            {
                if (_ForTestingFlag == value)
                {
                    return;
                }
                _ForTestingFlag = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Gets/Sets On Add command
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public DelegateCommand OnAddCommand => new DelegateCommand(async () =>
        {
            // The property body builds a new command on every read. The guard stops a second tap
            // from opening the create page twice.
            if (!IsNavigated)
            {
                IsNavigated = true;
                // UWP navigates with a path value and other platforms with a page value, both
                // taken from NavigationData.
                if (Device.RuntimePlatform==Device.UWP)
                {
                    await NavigationService.NavigateAsync(NavigationData.CreateGroupPagePath);
                }
                else
                {
                    await NavigationService.NavigateAsync(NavigationData.CreateGroupPage);
                }
            }
        });

        /// <summary>
        /// Gets/Sets OnRemoveGroup command
        /// </summary>
        public DelegateCommand<EatingGroupData> DeleteGroupCommand
        {
            get => _DeleteGroupCommand;
            set
            {
                if (Equals(_DeleteGroupCommand, value))
                {
                    return;
                }

                _DeleteGroupCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets/Sets EditGroup command
        /// </summary>
        public DelegateCommand<EatingGroupData> EditGroupCommand
        {
            get => _EditGroupCommand;
            set
            {
                if (Equals(_EditGroupCommand, value))
                {
                    return;
                }

                _EditGroupCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets/Sets Tap command
        /// </summary>
        public DelegateCommand<EatingGroupData> TapCommand
        {
            get => _TapCommand;
            set
            {
                if (Equals(_TapCommand, value))
                {
                    return;
                }

                _TapCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets/Sets List Refresh command
        /// </summary>
        public DelegateCommand ListRefreshCommand
        {
            get => _ListRefreshCommand;
            set
            {
                if (Equals(_ListRefreshCommand, value))
                {
                    return;
                }

                _ListRefreshCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets/Sets Proceed Command
        /// </summary>
        public DelegateCommand ProceedCommand
        {
            get => _ProceedCommand;
            set
            {
                if (Equals(_ProceedCommand, value))
                {
                    return;
                }

                _ProceedCommand = value;
                OnPropertyChanged();
            }
        }

        #endregion BINDING COMMANDS

        #region PRIVATE VARIABLES

        /// <summary>
        /// The core services.
        /// </summary>
        private readonly ICoreServices _CoreServices;

        int _ForTestingFlag;
        EatingGroupData _GroupObj;
        INavigationService _ForFabNavService;
        bool _IsNavigated;
        ObservableCollection<EatingGroupData> _Dashboard;
        string userName;

        string _GroupName, _SearchIcon;
        bool _IsDefaultVisible, _AreGroupsVisible, isRefreshingUpcomingList;
        private bool _isFoodAndDining;
        DelegateCommand<EatingGroupData> _DeleteGroupCommand, _EditGroupCommand, _TapCommand;
        DelegateCommand _ListRefreshCommand, _ProceedCommand;
        #endregion PRIVATE VARIABLES

        #region PRIVATE METHODS
        public void GetMyGroups()
        {
            // All work runs in an async lambda posted to the main thread, so callers, including
            // the constructor, return before any data is loaded.
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Replaces Dashboard with eight shimmer placeholders. Every path below removes
                // them again: success, a server error, an exception, or no connectivity.
                LoadPlaceHolderData();
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    try
                    {
                        // During a pull-to-refresh the list's own refresh indicator is already
                        // showing, so the busy indicator is left off; otherwise it is turned on.
                        IsBusy = IsRefreshingUpcomingList ? false : true;
                        var result = await _CoreServices.GetGroups(0);
                        //Clear previous entries
                        Dashboard.Clear();
                        if (result.Response.Code == HttpResponseCode.Instance.Success)
                        {
                            // Copies the returned data into a local collection. This throws if
                            // Data is null, and the catch block then handles it as a server
                            // problem.
                            ObservableCollection<EatingGroupData> groupTempList = new ObservableCollection<EatingGroupData>(result.Response.Data);
                            //Checking if groupList has no data, mark default visible to true
                            if (groupTempList.Count == 0)
                            {
                                // An empty result shows the default view instead of the list.
                                IsBusy = false;
                                AreGroupsVisible = false;
                                IsDefaultVisible = true;
                            }
                            else
                            {
                                AreGroupsVisible = true;
                                IsDefaultVisible = false;
                                foreach (var group in groupTempList)
                                {
                                    //For showing two users in dashboard
                                    string allMembersString = string.Empty;
                                    string remainingMemberCount = string.Empty;
                                    string imageUrl = @"blank_group.png";
                                    //Dashboard is responsible for the TOP 2 members and the remaining members. Done by adding all members in a local string and then showing top 2 members and ...+message for the remaining members. 
                                    var list = new List<EatingGroupMember>(group.MemberList);
                                    int i = 0;
                                    // Joins the first two names with ", " and stops after the
                                    // second. Example: members A, B, C, D give "A, B"; a single
                                    // member gives just that name; no members give an empty
                                    // string.
                                    foreach (var member in list)
                                    {
                                        StringBuilder builder = new StringBuilder();
                                        builder.Append(allMembersString);
                                        if (i != 0)
                                        {
                                            builder.Append(", ");
                                        }
                                        builder.Append(member.Name);
                                        allMembersString = builder.ToString();
                                        i++;
                                        if (i > 1)
                                        {
                                            break;
                                        }
                                    }
                                    // With members A, B, C, D the count is 4, so this gives "+2"
                                    // followed by AppResources.MoreLabel. Two or fewer members
                                    // leave the count empty.
                                    if (list.Count>2)
                                    {
                                        remainingMemberCount = "+" + (list.Count-2).ToString() + AppResources.MoreLabel;
                                    }
                                    // An empty GroupImage falls back to the bundled blank image
                                    // name. Any other value, null included, is passed through
                                    // unchanged.
                                    if (group.GroupImage!=string.Empty)
                                    {
                                        imageUrl = group.GroupImage;
                                    }
                                    //Addition of data in the Group List
                                    Dashboard.Add(new EatingGroupData()
                                    {
                                        GroupAdmin = group.GroupAdmin,
                                        GroupId = group.GroupId,
                                        GroupImage = imageUrl,
                                        GroupName = group.GroupName,
                                        MemberList = group.MemberList,
                                        AllMembersString = allMembersString,
                                        RemainingMemberCount = remainingMemberCount,
                                        FrameColor = Color.White,
                                        IsFrameSelected = false
                                    });
                                }
                            }
                        }
                        else
                        {
                            // A non-success code leaves the list empty, because it was cleared
                            // above, and shows a toast. The visibility flags keep their previous
                            // values.
                            CoreAppData.GetInstance.InvokeToast(AppResources.ServerProblem);
                        }
                    }
                    catch (Exception ex)
                    {
                        CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
                        // After an exception the list is also left empty, so no placeholders
                        // remain on screen.
                        Dashboard.Clear();
                        CoreAppData.GetInstance.InvokeToast(AppResources.ServerProblem);
                    }
                    finally
                    {
                        // Both indicators are cleared whatever the outcome, which also ends a
                        // pull-to-refresh.
                        IsRefreshingUpcomingList = IsBusy = false;
                    }
                }
                else
                {
                    // When offline, the placeholders are removed and only the refresh indicator is
                    // reset before the alert is shown.
                    Dashboard.Clear();
                    IsRefreshingUpcomingList = false;
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
            });
        }

        /// <summary>
        /// Remembers the group and shows the confirmation popup, whose bool callback reaches
        /// ProceedDeleteGroup. The push is started without awaiting it, so this method returns
        /// before the popup appears.
        /// </summary>
        private void DeletePopUpAction(EatingGroupData data)
        {
            try
            {
                GroupObj = data;
                DeleteGroupPopUp entryErrorPopup = new DeleteGroupPopUp(async (x) => await ProceedDeleteGroup(x));
                PopupNavigation.Instance.PushAsync(entryErrorPopup, true);
            }
            catch (Exception ex)
            {
                CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Deletes only when the popup reports true. On false, GroupObj stays set until a refresh,
        /// a successful delete or a tap on another group clears it.
        /// </summary>
        private async Task ProceedDeleteGroup(bool proceed)
        {
            if (proceed)
            {
                await DeleteGroupAction();
            }
        }
        /// <summary>
        /// Delete group action
        /// </summary>
        public async Task DeleteGroupAction()
        {
            // Without a selected group nothing happens, so ProceedCommand does nothing until
            // DeletePopUpAction has set GroupObj.
            if (GroupObj!=null)
            {
                ForTestingFlag = 0;
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    try
                    {
                        IsBusy = true;
                        
                        //Deleting the selected group
                        var result = await _CoreServices.DeleteGroup(GroupObj.GroupId);
                        
                            // On success the local list is updated in place, without reloading the
                            // groups from the server.
                            if (result.Response.Code == HttpResponseCode.Instance.Success)
                            {
                        DeleteGroupSuccess();
                    }
                    else
                    {
                                ForTestingFlag = 101;
                        CoreAppData.GetInstance.InvokeToast(AppResources.CouldntDelete);
                    }
                        IsBusy = false;
                        
                    }
                    catch (Exception ex)
                    {
                        CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
                    }
                    finally
                    {
                        // IsBusy is also cleared here, so the indicator goes off even when the
                        // delete call throws.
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
        /// Order matters here: the toast and Remove read GroupObj before it is set to null. Remove
        /// drops the first item that Equals GroupObj, and if none matches the list is unchanged.
        /// </summary>
        private void DeleteGroupSuccess()
        {
            ForTestingFlag = 1;
            CoreAppData.GetInstance.InvokeToast(GroupObj.GroupName + " " + AppResources.DeletedLowerCase);
            Dashboard.Remove(GroupObj);
            GroupObj = null;

            //checking if all the groups are deleted. If so, all groups visible will be set to zero, and default visible to true.
            if (Dashboard.Count == 0)
            {
                AreGroupsVisible = false;
                IsDefaultVisible = true;
            }
        }

        /// <summary>
        /// Edit group action
        /// </summary>
        /// <param name="data">Data.</param>
        public async Task EditGroupAction(EatingGroupData data)
        {
            try
            {
                // Passes the group's name, image, members and id under these exact keys. As in
                // OnAddCommand, UWP uses the path value.
                if (!IsNavigated)
                {
                    IsNavigated = true;
                    NavigationParameters navigationParameters = new NavigationParameters();
                    navigationParameters.Add("Group_Name", data.GroupName);
                    navigationParameters.Add("Group_Image", data.GroupImage);
                    navigationParameters.Add("Group_Members", data.MemberList);
                    navigationParameters.Add("Group_Id", data.GroupId);
                    if (Device.RuntimePlatform == Device.UWP)
                    {
                        await NavigationService.NavigateAsync(NavigationData.EditGroupPagePath, navigationParameters);
                    }
                    else
                    {
                        await NavigationService.NavigateAsync(NavigationData.EditGroupPage, navigationParameters);
                    }
                }
            }
            catch (Exception ex)
            {
                CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Tap action
        /// </summary>
        /// <param name="data">Data.</param>
        public async Task TapAction(EatingGroupData data)
        {

            try
            {
                if (!IsNavigated)
                {
                    IsNavigated = true;
                    NavigationParameters navigationParameters = new NavigationParameters();
                    navigationParameters.Add("Group_Image", data.GroupImage);
                    navigationParameters.Add("Main_Group_Name", data.GroupName);
                    navigationParameters.Add("Members", data.MemberList);
                    navigationParameters.Add("Group_ID", data.GroupId);
                    navigationParameters.Add("Group_Admin", data.GroupAdmin);
                    // IsRestaurant is always false when the chat is opened from the dashboard.
                    navigationParameters.Add("IsRestaurant",false);
                    // Clears the tapped item's highlight. If a different group was held in
                    // GroupObj, its highlight is reset and it is released before the group chat
                    // opens.
                    data.FrameColor = Color.White;
                    if (GroupObj != null && GroupObj != data)
                    {
                        GroupObj.FrameColor = Color.White;
                        GroupObj.IsFrameSelected = false;
                        GroupObj = null;
                    }
                    //Requirement here-- Go straight into the chat under each group 
                    await NavigationService.NavigateAsync(NavigationData.GroupChatPage, navigationParameters);
                }
            }
            catch (Exception ex)
            {
                CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
            }

        }

        /// <summary>
        /// List refresh action
        /// </summary>
        public void ListRefreshAction()
        {
            // Drops any selected group and clears the list before reloading. GetMyGroups then
            // replaces the collection with placeholders.
            GroupObj = null;
            Dashboard.Clear();
            GetMyGroups();
        }

        /// <summary>
        /// Remembers whether this page was reached with the "fromFoodAndDining" flag. Any
        /// navigation without that key resets it to false, and GoBack depends on this value.
        /// </summary>
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters.ContainsKey("fromFoodAndDining"))
            {
                // The value must be a bool, because the cast throws for any other type.
                _isFoodAndDining=(bool)parameters["fromFoodAndDining"];
            }
            else
            {
                _isFoodAndDining = false;
            }
        }
        /// <summary>
        /// Goes back one step when the page was opened with the flag set, and otherwise navigates
        /// to the home page path. Neither call is awaited.
        /// </summary>
        public void GoBack()
        {
            if (_isFoodAndDining)
            {
                NavigationService.GoBackAsync();
            }
            else
            {
                NavigationService.NavigateAsync(NavigationData.HomePagePath);
            }
        }

        /// <summary>
        /// generates 8 instances of empty EatingGroupData objects in the Dashboard --- they are visible when content is loading as a placeholder
        /// </summary>
        private void LoadPlaceHolderData()
        {
            // Assigns a new collection rather than clearing the old one, so the Dashboard setter
            // raises a change and the view binds to the placeholder list.
            Dashboard = new ObservableCollection<EatingGroupData>();
            for (int i = 0; i < 8; i++)
            {
                // Every placeholder uses the same filler text, and ShowShimmer marks each one for
                // the loading effect. The group name is the filler repeated twice, so it is twice
                // as long as the other fields.
                string placeholderString = "xxxxxxxxxxx";
                EatingGroupData placeholder = new EatingGroupData()
                {
                    GroupAdmin = placeholderString,
                    GroupImage = placeholderString,
                    GroupName = placeholderString+placeholderString,
                    AllMembersString = placeholderString,
                    RemainingMemberCount=placeholderString,
                    ShowShimmer=true
                };
                Dashboard.Add(placeholder);
            }
        }
        #endregion PRIVATE METHODS

    }
}
