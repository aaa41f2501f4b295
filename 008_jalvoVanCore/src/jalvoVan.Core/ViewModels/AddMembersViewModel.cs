/*
 * Drives a page for picking members, either for a new group or to add to an existing group.
 * OnNavigatedTo reads the navigation parameters, chooses create or update mode, and starts the
 * first load. GetRegisteredMembers, SearchAction and GetNextPageUpcomingData each ask
 * ICoreServices.GetAllUsers for a page of RestCallCount users, and their success handlers filter
 * that page and rebuild RegisteredMembersCollection through RegisterdMembercollectionData. Taps go
 * through ResultSelectedAction, which keeps SelectedMembers and SelectedMembersSet in step, so
 * selections survive every reload. PageIndexUpcoming is shared by all three loaders and is reset
 * to 0, with the list cleared, before each fresh load. OnCreateGroupAction then posts either a new
 * group or the added members and navigates back.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Linq;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Essentials;
using System.Windows.Input;
using System.Text;
using jalvoVan.Core.Services;
using jalvoVan.Core.Models;
using jalvoVan.Core.Resources;
using jalvoVan.Core.CustomException;

namespace jalvoVan.Core.ViewModels
{
    public class AddMembersViewModel : ViewModelBase
    {
        /// <summary>
        /// Service for listing users, creating groups and adding members; it is assigned once in
        /// the constructor.
        /// </summary>
        private readonly ICoreServices _CoreServices;

        /// <summary>
        /// Copied from CoreAppData.UserID in the constructor. Every loader uses it to drop the
        /// current user from the list, and CreateGroup uses it as the owner and as the one admin
        /// member.
        /// </summary>
        private string _myUserID;
        public string MyUserID
        {
            get
            {
                return _myUserID;
            }
            set
            {
                if (string.Equals(_myUserID, value, StringComparison.Ordinal))
                {
                    return;
                }
                _myUserID = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// True only when navigation supplied "Group_Members". In that mode the loaders also skip
        /// existing members, and the submit button runs UpdateGroup instead of the create path.
        /// </summary>
        private bool _IsGroupUpdate;
        public bool IsGroupUpdate
        {
            get
            {
                return _IsGroupUpdate;
            }
            set
            {
                if (_IsGroupUpdate == value)
                {
                    return;
                }
                _IsGroupUpdate = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Set from the "Group_ID" navigation parameter and sent as GroupID by UpdateGroup; the
        /// create path does not read it.
        /// </summary>
        private int _groupID;
        public int _GroupID
        {
            get
            {
                return _groupID;
            }
            set
            {
                if (_groupID == value)
                {
                    return;
                }
                _groupID = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Starts as an empty string, so CreateGroupConditionCheck's Length test has a value to
        /// check when no "group_name" parameter was passed.
        /// </summary>
        private string _groupNameEntry = string.Empty;
        public string GroupNameEntry
        {
            get
            {
                return _groupNameEntry;
            }
            set
            {
                if (string.Equals(_groupNameEntry, value, StringComparison.Ordinal))
                {
                    return;
                }
                _groupNameEntry = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// WWIDs of the members the group already has, added in OnNavigatedTo. As a HashSet it
        /// keeps repeated WWIDs only once. In update mode it removes those users from every loaded
        /// page, and NoRegisteredMembers reads its count to pick a message.
        /// </summary>
        private readonly HashSet<string> ExistingGroupMembers = new HashSet<string>();
        /// <summary>
        /// Mirrors the WWIDs held in SelectedMembers so lookups stay cheap. ResultSelectedAction
        /// changes both together, and RegisterdMembercollectionData reads it to re-mark rows as
        /// selected after a reload.
        /// </summary>
        public readonly HashSet<string> SelectedMembersSet = new HashSet<string>();
        /// <summary>
        /// Filter text sent by SearchAction and GetNextPageUpcomingData. GetRegisteredMembers
        /// passes "" instead, and ReturnAction resets it to empty.
        /// </summary>
        private string _SearchedText = string.Empty;
        public string SearchedText
        {
            get
            {
                return _SearchedText;
            }
            set
            {
                if (string.Equals(_SearchedText, value, StringComparison.Ordinal))
                {
                    return;
                }
                _SearchedText = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Set from "image_byte" and passed unchanged to CreateGroup. Equals on arrays compares
        /// references, so assigning a different array with the same bytes still raises a change.
        /// </summary>
        private byte[] _imageAsBytes;
        public byte[] imageAsBytes
        {
            get
            {
                return _imageAsBytes;
            }
            set
            {
                if (Equals(_imageAsBytes, value))
                {
                    return;
                }
                _imageAsBytes = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Page index passed as the second argument to GetAllUsers. Each loader adds one after a
        /// successful response, so page 0 is followed by a request for page 1.
        /// </summary>
        private int _PageIndexUpcoming;
        /// <summary>
        /// Set to 1 after a successful create or update, and to 101 when the server reports a
        /// failure without throwing; nothing else in this class reads it.
        /// </summary>
        private int _forTestingParameter;
        public int ForTestingParameter
        {
            get
            {
                return _forTestingParameter;
            }
            set
            {
                if (_forTestingParameter == value)
                {
                    return;
                }
                _forTestingParameter = value;
                OnPropertyChanged();
            }
        }
        public int PageIndexUpcoming
        {
            get
            {
                return _PageIndexUpcoming;
            }
            set
            {
                if (_PageIndexUpcoming == value)
                {
                    return;
                }
                _PageIndexUpcoming = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// SearchIconAction and ReturnAction always toggle this and NavigationBarVisibility in
        /// opposite directions.
        /// </summary>
        private bool _SearchVisibility;
        public bool SearchVisibility
        {
            get
            {
                return _SearchVisibility;
            }
            set
            {
                if (_SearchVisibility == value)
                {
                    return;
                }
                _SearchVisibility = value;
                RaisePropertyChanged();
            }
        }
        private bool _NavigationBarVisibility;
        public bool NavigationBarVisibility
        {
            get
            {
                return _NavigationBarVisibility;
            }
            set
            {
                if (_NavigationBarVisibility == value)
                {
                    return;
                }
                _NavigationBarVisibility = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Hidden while a submit is running or when no rows were found, and shown again on each
        /// validation or server failure so the user can retry.
        /// </summary>
        private bool _IsButtonVisible;
        public bool IsButtonVisible
        {
            get
            {
                return _IsButtonVisible;
            }
            set
            {
                if (_IsButtonVisible == value)
                {
                    return;
                }
                _IsButtonVisible = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// While this is true, SearchIconAction ignores taps on the search icon.
        /// </summary>
        private bool _NoResultVisible;
        public bool NoResultVisible
        {
            get
            {
                return _NoResultVisible;
            }
            set
            {
                if (_NoResultVisible == value)
                {
                    return;
                }
                _NoResultVisible = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Starts with the NoSearchResultData text; NoRegisteredMembers later picks between two
        /// messages.
        /// </summary>
        private string _resultsText = AppResources.NoSearchResultData;
        public string ResultsText
        {
            get
            {
                return _resultsText;
            }
            set
            {
                if (string.Equals(_resultsText, value, StringComparison.Ordinal))
                {
                    return;
                }
                _resultsText = value;
                RaisePropertyChanged();
            }
        }
        private bool _ResultVisible;
        /// <summary>
        /// The row currently being toggled in ResultSelectedAction; it is set back to null after a
        /// deselect.
        /// </summary>
        MemberData MemberObj;
        public bool ResultVisible
        {
            get
            {
                return _ResultVisible;
            }
            set
            {
                if (_ResultVisible == value)
                {
                    return;
                }
                _ResultVisible = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Rows bound to the list. The success handlers replace the whole collection rather than
        /// adding to it, and LoadPlaceHolderData fills it with shimmer rows while a load is
        /// pending.
        /// </summary>
        private ObservableCollection<MemberData> _registeredMembersCollection = new ObservableCollection<MemberData>();
        public ObservableCollection<MemberData> RegisteredMembersCollection
        {
            get
            {
                return _registeredMembersCollection;
            }
            set
            {
                if (Equals(_registeredMembersCollection, value))
                {
                    return;
                }
                _registeredMembersCollection = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Page size asked of GetAllUsers by every loader.
        /// </summary>
        private const int RestCallCount = 50;
        /// <summary>
        /// Holds copies of the chosen rows, not the row objects themselves, so rebuilding
        /// RegisteredMembersCollection does not lose the selection.
        /// </summary>
        private ObservableCollection<MemberData> _selectedMembers = new ObservableCollection<MemberData>();
        public ObservableCollection<MemberData> SelectedMembers
        {
            get
            {
                return _selectedMembers;
            }
            set
            {
                if (Equals(_selectedMembers, value))
                {
                    return;
                }
                _selectedMembers = value;
                OnPropertyChanged();
            }
        }

        private DelegateCommand<MemberData> _resultSelectedCommand;
        public DelegateCommand<MemberData> ResultSelectedCommand
        {
            get
            {
                return _resultSelectedCommand;
            }
            set
            {
                if (Equals(_resultSelectedCommand, value))
                {
                    return;
                }
                _resultSelectedCommand = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand OnCreateGroupCommand
        {
            get { return _createGroupCommand; }
            set
            {
                if (Equals(_createGroupCommand, value))
                {
                    return;
                }
                _createGroupCommand = value;
                OnPropertyChanged();
            }
        }
        public DelegateCommand SearchCommand
        {
            get
            {
                return _searchCommand;
            }
            set
            {
                if (Equals(_searchCommand, value))
                {
                    return;
                }
                _searchCommand = value;
                OnPropertyChanged();
            }
        }
        public DelegateCommand<object> SearchIconCommand
        {
            get
            {
                return _searchIconCommand;
            }
            set
            {
                if (Equals(_searchIconCommand, value))
                {
                    return;
                }
                _searchIconCommand = value;
                OnPropertyChanged();
            }
        }
        public DelegateCommand ReturnCommand
        {
            get
            {
                return _returnCommand;
            }
            set
            {
                if (Equals(_returnCommand, value))
                {
                    return;
                }
                _returnCommand = value;
                OnPropertyChanged();
            }
        }
        public DelegateCommand CreateCancelCommand
        {
            get
            {
                return _createCancelCommand;
            }
            set
            {
                if (Equals(_createCancelCommand, value))
                {
                    return;
                }
                _createCancelCommand = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Typed as ICommand because it holds a Xamarin.Forms Command rather than a Prism
        /// DelegateCommand.
        /// </summary>
        public ICommand LoadMoreMembersCommand
        {
            get
            {
                return _loadMoreCommand;
            }
            set
            {
                if (Equals(_loadMoreCommand, value))
                {
                    return;
                }
                _loadMoreCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Most visibility flags and the page index are set through their backing fields, so no
        /// change notifications fire during construction; IsBusy goes through its property.
        /// </summary>
        public AddMembersViewModel(
            INavigationService navigationService
            , ICoreServices coreServices) : base(navigationService)
        {
            _CoreServices = coreServices;
            MyUserID = CoreAppData.UserID;
            RegisteredMembersCollection = new ObservableCollection<MemberData>();
            _PageIndexUpcoming = 0;
            IsBusy = false;
            _SearchVisibility = false;
            _NavigationBarVisibility = true;
            _IsButtonVisible = true;
            _NoResultVisible = false;
            _ResultVisible = true;


            ResultSelectedCommand = new DelegateCommand<MemberData>(ResultSelectedAction);
            OnCreateGroupCommand = new DelegateCommand(OnCreateGroupAction);
            // Resets the page and clears the list before searching. GetUsersSuccess copies the
            // current collection, so without this step the results would be appended to the old
            // rows and would start from whatever page was last reached.
            SearchCommand = new DelegateCommand(async () =>
           {
               PageIndexUpcoming = 0;
               RegisteredMembersCollection.Clear();
               await SearchAction();
           });
            CreateCancelCommand = new DelegateCommand(async () =>
            {
                await CreateCancelAction();
            });
            SearchIconCommand = new DelegateCommand<object>(SearchIconAction);
            ReturnCommand = new DelegateCommand(ReturnAction);
            // Bound to the list's load-more trigger; it appends the next page for the current
            // SearchedText.
            LoadMoreMembersCommand = new Command(async () =>
            {
                await GetNextPageUpcomingData();
            });
        }
        /// <summary>
        /// Loads one unfiltered page. Placeholder rows are shown first, then the request runs
        /// inside BeginInvokeOnMainThread, so this method returns before the data arrives and
        /// callers cannot await it. On Success with rows, the page index advances and
        /// GetMembersSuccess fills the list. NoData shows the empty state, and any other code shows
        /// a toast.
        /// </summary>
        public void GetRegisteredMembers()
        {
            IsInfiniteLoad = true;
            LoadPlaceHolderData();

            Device.BeginInvokeOnMainThread(async () =>
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {

                    try
                    {
                        // The empty filter asks for all users at the current PageIndexUpcoming.
                        MemberResponseData results = await _CoreServices.GetAllUsers(RestCallCount, PageIndexUpcoming, "");
                        // The list is cleared before the response code is checked, so the
                        // placeholders go away whatever the outcome.
                        RegisteredMembersCollection.Clear();
                        if (results.Code == HttpResponseCode.Instance.Success)
                        {
                            // A Success response with no rows leaves the list empty and the page
                            // index unchanged.
                            if (results.Data.Count > 0)
                            {
                                PageIndexUpcoming++;
                                GetMembersSuccess(results);
                            }
                        }
                        else if (results.Code == HttpResponseCode.Instance.NoData)
                        {
                            NoRegisteredMembers();
                        }
                        else
                        {
                            CoreAppData.GetInstance.InvokeToast(AppResources.CouldntGetUsers);
                        }
                    }
                    catch (Exception e)
                    {
                        // Exceptions are only logged; the list stays as it was after the Clear
                        // above, or still shows placeholders if the request itself threw.
                        AnalyticsSingleton.GetInstance.Analyze(e);
                    }
                    finally
                    {
                        IsInfiniteLoad = false;
                    }

                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
                // Also reached on the offline branch, so the load indicator is turned off there
                // too.
                IsInfiniteLoad = false;
            });
        }

        /// <summary>
        /// Shows the empty state and hides the submit button. With no existing group members the
        /// NoSearchResultData text is used; in update mode with, say, three existing members,
        /// NoSearchResult is used instead.
        /// </summary>
        private void NoRegisteredMembers()
        {
            if (ExistingGroupMembers.Count == 0)
                ResultsText = AppResources.NoSearchResultData;
            else
                ResultsText = AppResources.NoSearchResult;
            NoResultVisible = true;
            IsButtonVisible = false;
        }
        /// <summary>
        /// Builds rows from one page and leaves out the current user and, in update mode, anyone
        /// already in the group. For example, a page of 50 that holds the user and 4 existing
        /// members yields 45 rows.
        /// </summary>
        private void GetMembersSuccess(MemberResponseData results)
        {
            // Starts from the current collection, which GetRegisteredMembers has just cleared, so
            // in that path it begins empty.
            ObservableCollection<MemberData> members = new ObservableCollection<MemberData>(RegisteredMembersCollection);
            foreach (MemberData model in results.Data)
            {

                if (model.WWID != MyUserID)
                {
                    if (!IsGroupUpdate)
                    {
                        RegisterdMembercollectionData(model, members);
                    }
                    else
                    {
                        if (!ExistingGroupMembers.Contains(model.WWID))
                        {
                            RegisterdMembercollectionData(model, members);
                        }
                    }
                }

            }
            //if the list doesnt contain any new member then call the api again to get list
            if (members.Count == 0)
            {
                // The page index was already advanced, so this call asks for the next page; the
                // placeholder rows appear again meanwhile. It repeats until a page yields at least
                // one row, returns an empty or non-Success response, or throws.
                GetRegisteredMembers();
            }
            else
            {
                NoResultVisible = false;
                IsButtonVisible = true;
                RegisteredMembersCollection = new ObservableCollection<MemberData>(members);
            }
        }

        /// <summary>
        /// Toggles a tapped row between selected and unselected. It changes the row's colours and
        /// adds or removes a copy of the row in SelectedMembers and its WWID in SelectedMembersSet.
        /// Any exception is logged and the selection stays as it was at that point.
        /// </summary>
        private void ResultSelectedAction(MemberData model)
        {
            try
            {
                MemberObj = model;
                if (!MemberObj.IsSelected)
                {
                    MemberObj.IsSelected = true;
                    // The same highlight colours RegisterdMembercollectionData uses for
                    // pre-selected rows, so a row looks the same whether it was tapped or rebuilt.
                    MemberObj.BgColor = Color.FromHex("#F2F8FC");
                    MemberObj.TxtColor = Color.FromHex("#0071C5");


                    // Keeps one SelectedMembers entry per WWID, even if the tapped row object is
                    // not marked selected while its WWID already is.
                    if (!SelectedMembersSet.Contains(MemberObj.WWID))
                    {
                        // A separate copy is stored, so later list rebuilds, which create new row
                        // objects, do not affect the selection.
                        SelectedMembers.Add(new MemberData
                        {
                            WWID = model.WWID,
                            ImageUrl = model.ImageUrl,
                            IsSelected = model.IsSelected,
                            Name = model.Name
                        });
                        SelectedMembersSet.Add(model.WWID);
                    }
                }
                else
                {
                    MemberObj.IsSelected = false;
                    MemberObj.BgColor = Color.FromHex("#FFFFFF");
                    MemberObj.TxtColor = Color.FromHex("#252525");
                    // The entry is found by WWID because SelectedMembers holds copies, not the
                    // tapped object. The loop breaks right after Remove, since going on with a
                    // foreach over a modified ObservableCollection would throw
                    // InvalidOperationException.
                    foreach (MemberData member in SelectedMembers)
                    {
                        if (member.WWID == model.WWID)
                        {
                            SelectedMembers.Remove(member);
                            SelectedMembersSet.Remove(member.WWID);
                            break;
                        }
                    }
                    MemberObj = null;
                }
            }
            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
        }
        /// <summary>
        /// Appends the next page for the current SearchedText, so paging stays within an active
        /// search. Unlike the other loaders it does not retry when the filtered page adds nothing.
        /// A non-Success code is only written to the console, and exceptions are logged.
        /// </summary>
        public async Task GetNextPageUpcomingData()
        {
            IsInfiniteLoad = true;
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {

                try
                {
                    MemberResponseData furtherSearch = await _CoreServices.GetAllUsers(RestCallCount, PageIndexUpcoming, SearchedText);
                    if (furtherSearch.Code == HttpResponseCode.Instance.Success)
                    {
                        PageIndexUpcoming++;
                        GetUpcomingDataSuccess(furtherSearch);
                    }
                    else
                    {
                        Console.WriteLine(AppResources.ServerProblem);
                    }
                }
                catch (Exception e)
                {
                    AnalyticsSingleton.GetInstance.Analyze(e);
                }
                finally
                {
                    IsInfiniteLoad = false;
                }
            }
            else
            {
                CoreAppData.GetInstance.NoConnectivityAlert();
            }
        }
        /// <summary>
        /// Keeps the existing rows and appends the filtered new ones. For example, 50 rows plus a
        /// page of 50 that holds the current user gives 99 rows. Nothing here checks whether a WWID
        /// is already in the list.
        /// </summary>
        private void GetUpcomingDataSuccess(MemberResponseData furtherSearch)
        {
            ObservableCollection<MemberData> members = new ObservableCollection<MemberData>(RegisteredMembersCollection);

            foreach (MemberData model in furtherSearch.Data)
            {

                if (model.WWID != MyUserID)
                {

                    if (!IsGroupUpdate)
                    {
                        RegisterdMembercollectionData(model, members);
                    }
                    else
                    {
                        if (!ExistingGroupMembers.Contains(model.WWID))
                        {
                            RegisterdMembercollectionData(model, members);
                        }
                    }
                }

            }
            RegisteredMembersCollection = new ObservableCollection<MemberData>(members);
        }

        /// <summary>
        /// Submit handler, run on the main thread. When offline it only shows the connectivity
        /// alert. Otherwise it marks the page busy, hides the button and stops the load indicator,
        /// then either validates and creates a group or, in update mode, requires at least one
        /// selection before calling UpdateGroup.
        /// </summary>
        public void OnCreateGroupAction()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    IsBusy = true;
                    IsInfiniteLoad = false;
                    IsButtonVisible = false;

                    if (!IsGroupUpdate)
                        await CreateGroupConditionCheck();
                    else
                    {
                        try
                        {
                            // Adding no one is rejected before any request; busy and the button
                            // are restored here because return skips the code after it, while the
                            // finally still runs.
                            if (SelectedMembers.Count == 0)
                            {
                                AddOneMemberAlert();
                                IsBusy = false;
                                IsButtonVisible = true;
                                return;
                            }

                            await UpdateGroup();
                        }
                        catch (Exception e)
                        {
                            // Exceptions from UpdateGroup end up here: the failure is logged, a
                            // toast is shown and the button comes back.
                            AnalyticsSingleton.GetInstance.Analyze(e);
                            CoreAppData.GetInstance.InvokeToast(AppResources.CouldntAddMembers);
                            IsButtonVisible = true;
                        }
                        finally
                        {
                            IsBusy = false;
                        }
                    }
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
            });
        }
        /// <summary>
        /// Checks run in order, so when both the name and the selection are missing only the
        /// group-name toast appears. Each failed check undoes the busy and hidden-button state set
        /// by OnCreateGroupAction, and CreateGroup clears IsBusy itself in its finally.
        /// </summary>
        private async Task CreateGroupConditionCheck()
        {
            if (GroupNameEntry.Length == 0)
            {
                AddGroupNameAlert();
                IsButtonVisible = true;
                IsBusy = false;
            }
            else if (SelectedMembers.Count == 0)
            {
                AddOneMemberAlert();
                IsButtonVisible = true;
                IsBusy = false;
            }
            else
            {
                await CreateGroup();
            }
        }
        private void AddGroupNameAlert()
        {
            CoreAppData.GetInstance.InvokeToast(AppResources.PleaseAddGroupName);
        }
        private void AddOneMemberAlert()
        {
            CoreAppData.GetInstance.InvokeToast(AppResources.AddOneColleague);
        }
        /// <summary>
        /// Posts the new group and handles three outcomes: Success shows a toast and returns to the
        /// root page, InternalServerError shows the server's message and goes back one page, and
        /// any other code shows a failure toast and re-enables the button. Exceptions are logged
        /// and treated like the last case.
        /// </summary>
        private async Task CreateGroup()
        {
            try
            {
                List<CreateGroupData> memberslist = new List<CreateGroupData>();
                foreach (MemberData model in SelectedMembers)
                {

                    // Every picked member is sent as a non-admin.
                    memberslist.Add(new CreateGroupData { WWID = model.WWID, IsAdmin = 0 });

                }
                // The current user is appended as the single admin, so two picked members produce
                // three entries.
                memberslist.Add(new CreateGroupData { WWID = MyUserID, IsAdmin = 1 });
                // Encoding to UTF-8 and decoding back gives the same text for well-formed strings;
                // unpaired surrogates come back as the replacement character.
                byte[] bytes = Encoding.UTF8.GetBytes(GroupNameEntry);
                string utf8 = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                CreateGroupList postmodel = new CreateGroupList
                {
                    MemberLists = memberslist,
                    GroupName = utf8,
                    OwnerID = MyUserID
                };
                CreateGroupList result = await _CoreServices.CreateGroup(postmodel, imageAsBytes);
                if (result.Response.Code == HttpResponseCode.Instance.Success)
                {
                    GroupCreatedAlert();

                    // Set before navigating to the root page; it is read outside this class.
                    CoreAppData.RunDashFromBehind = true;
                    ForTestingParameter = 1;
                    await NavigationService.GoBackToRootAsync();
                }
                else if (result.Response.Code == HttpResponseCode.Instance.InternalServerError)
                {
                    ServerErrorAlert(result);
                    await NavigationService.GoBackAsync();
                }
                else
                {
                    CouldntCreateAlert();
                    ForTestingParameter = 101;
                    IsButtonVisible = true;
                }
            }
            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
                CouldntCreateAlert();
                IsButtonVisible = true;
            }
            finally
            {
                IsBusy = false;
            }
        }
        private void GroupCreatedAlert()
        {
            CoreAppData.GetInstance.InvokeToast(GroupNameEntry + " " + AppResources.CreatedLowerCase);
        }
        private void ServerErrorAlert(CreateGroupList result)
        {
            CoreAppData.GetInstance.InvokeToast(result.Response.Message);
        }
        private void CouldntCreateAlert()
        {
            CoreAppData.GetInstance.InvokeToast(AppResources.CouldntCreateGroup);
        }
        /// <summary>
        /// Sends only the WWIDs of SelectedMembers together with _GroupID. Exceptions are not
        /// caught here and reach the catch in OnCreateGroupAction. IsBusy is cleared in both
        /// branches and again by the caller's finally.
        /// </summary>
        private async Task UpdateGroup()
        {
            List<UpdateMemberWwid> memberlist = new List<UpdateMemberWwid>();

            foreach (MemberData model in SelectedMembers)
            {
                memberlist.Add(new UpdateMemberWwid
                {
                    WWID = model.WWID
                });
            }
            UpdateMemberPost postmodel = new UpdateMemberPost
            {
                GroupID = _GroupID,
                MemberList = memberlist
            };

            UpdateMemberPost response = await _CoreServices.AddMembers(postmodel);
            if (response.Response.Code == HttpResponseCode.Instance.Success)
            {
                CoreAppData.RunDashFromBehind = true;
                IsBusy = false;
                CoreAppData.GetInstance.InvokeToast(AppResources.MembersUpdated);
                ForTestingParameter = 1;
                await NavigationService.GoBackToRootAsync();
            }
            else
            {
                IsBusy = false;
                IsButtonVisible = true;
                ForTestingParameter = 101;
                CoreAppData.GetInstance.InvokeToast(AppResources.CouldntAddMembers);
            }
        }
        /// <summary>
        /// Runs one filtered request at the current page index and passes a Success response to
        /// GetUsersSuccess. NoData shows a toast but leaves the list and NoResultVisible unchanged,
        /// and any other code is ignored without a message. The load indicator is cleared in
        /// finally.
        /// </summary>
        public async Task SearchAction()
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                try
                {
                    ResultVisible = true;
                    NoResultVisible = false;
                    IsInfiniteLoad = true;
                    // Sends SearchedText as the filter with the shared page index, which
                    // SearchCommand has normally reset to 0.
                    MemberResponseData results = await _CoreServices.GetAllUsers(RestCallCount, PageIndexUpcoming, SearchedText);

                    if (results.Code == HttpResponseCode.Instance.Success)
                    {
                        PageIndexUpcoming++;
                        await GetUsersSuccess(results);
                    }
                    else if (results.Code == HttpResponseCode.Instance.NoData)
                    {
                        CoreAppData.GetInstance.InvokeToast(AppResources.NoSearchresultLocation);
                    }
                }
                catch (Exception e)
                {
                    AnalyticsSingleton.GetInstance.Analyze(e);
                }
                finally
                {
                    IsInfiniteLoad = false;
                }
            }
            else
            {
                CoreAppData.GetInstance.NoConnectivityAlert();
            }
        }
        /// <summary>
        /// Applies the same filters as GetMembersSuccess, starting from the current collection.
        /// When the page adds nothing, it calls SearchAction again with the already advanced page
        /// index, which repeats until a page yields rows or the response is no longer Success.
        /// </summary>
        private async Task GetUsersSuccess(MemberResponseData results)
        {
            ObservableCollection<MemberData> members = new ObservableCollection<MemberData>(RegisteredMembersCollection);

            foreach (MemberData model in results.Data)
            {

                if (!IsGroupUpdate)
                {
                    if (model.WWID != MyUserID)
                    {
                        RegisterdMembercollectionData(model, members);
                    }
                }
                else
                {
                    if (model.WWID != MyUserID)
                    {
                        if (!ExistingGroupMembers.Contains(model.WWID))
                        {
                            RegisterdMembercollectionData(model, members);
                        }
                    }
                }

            }
            if (members.Count == 0)
                await SearchAction();
            else
            {
                NoResultVisible = false;
                IsButtonVisible = true;
                RegisteredMembersCollection = new ObservableCollection<MemberData>(members);
            }

        }

        /// <summary>
        /// Creates a new row object for each entry rather than reusing the server object. If the
        /// WWID is in SelectedMembersSet, the row is pre-marked selected with the highlight colours
        /// ResultSelectedAction uses, so earlier picks stay visible after a reload or search.
        /// ImageCache is filled from ImageUrl in both cases.
        /// </summary>
        private void RegisterdMembercollectionData(MemberData model, ObservableCollection<MemberData> members)
        {
            if (SelectedMembersSet.Contains(model.WWID))
            {
                members.Add(new MemberData
                {
                    ImageUrl = model.ImageUrl,
                    Name = model.Name,
                    WWID = model.WWID,
                    IsSelected = true,
                    ImageCache = model.ImageUrl,
                    BgColor = Color.FromHex("#F2F8FC"),
                    TxtColor = Color.FromHex("#0071C5"),
                });
            }
            else
            {
                members.Add(new MemberData
                {
                    ImageUrl = model.ImageUrl,
                    Name = model.Name,
                    WWID = model.WWID,
                    ImageCache = model.ImageUrl,
                });
            }
        }


        /// <summary>
        /// Opens search mode only while results are showing. The argument must be exactly a
        /// SearchBar: a subclass fails the type test, and a null argument throws inside the try and
        /// is logged.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void SearchIconAction(object obj)
        {
            try
            {
                if (!NoResultVisible)
                {
                    if (obj.GetType() == typeof(SearchBar))
                    {
                        SearchVisibility = true;
                        NavigationBarVisibility = false;
                        // Kept so ReturnAction can unfocus the same search bar later.
                        _searchBar = (SearchBar)obj;
                        _searchBar.Focus();
                    }
                }
            }
            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
        }
        /// <summary>
        /// Leaves search mode: hides the search bar, clears the filter and the page index, and
        /// reloads the unfiltered first page through GetRegisteredMembers.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void ReturnAction()
        {
            try
            {
                SearchVisibility = false;
                NavigationBarVisibility = true;
                if (_searchBar != null)
                    _searchBar.Unfocus();
                SearchedText = string.Empty;
                PageIndexUpcoming = 0;
                RegisteredMembersCollection.Clear();
                GetRegisteredMembers();
            }
            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
        }
        [ExcludeFromCodeCoverage]
        private async Task CreateCancelAction()
        {
            await NavigationService.GoBackAsync();
        }
        /// <summary>
        /// Null until SearchIconAction stores a search bar, hence the null check in ReturnAction.
        /// </summary>
        private SearchBar _searchBar;
        private DelegateCommand _createGroupCommand;
        private DelegateCommand _searchCommand;
        private DelegateCommand<object> _searchIconCommand;
        private DelegateCommand _returnCommand;
        private DelegateCommand _createCancelCommand;
        private ICommand _loadMoreCommand;


        /// <summary>
        /// When true, OnNavigatedTo skips reading the parameters and does not start a load.
        /// </summary>
        private bool _dontRun;
        public bool DontRun
        {
            get
            {
                return _dontRun;
            }
            set
            {
                if (_dontRun == value)
                {
                    return;
                }
                _dontRun = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Reads the parameters in a fixed order, then always restarts from page 0 with an empty
        /// list. The presence of "Group_Members" alone decides update mode; ExistingGroupMembers is
        /// added to but never cleared here, so WWIDs from an earlier visit stay in it.
        /// </summary>
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (DontRun)
                return;
            if (parameters.ContainsKey("group_name"))
                GroupNameEntry = (string)parameters["group_name"];

            if (parameters.ContainsKey("image_byte"))
                imageAsBytes = (byte[])parameters["image_byte"];

            // The value must be a boxed int; the unboxing cast throws for any other type.
            if (parameters.ContainsKey("Group_ID"))
                _GroupID = (int)parameters["Group_ID"];
            if (parameters.ContainsKey("Group_Members"))
            {
                IsGroupUpdate = true;
                // The value must be this exact collection type, or the cast throws.
                ObservableCollection<EatingGroupMember> members = (ObservableCollection<EatingGroupMember>)parameters["Group_Members"];
                foreach (EatingGroupMember groupmember in members)
                {
                    ExistingGroupMembers.Add(groupmember.WWID);
                }
            }
            else
                IsGroupUpdate = false;
            PageIndexUpcoming = 0;
            RegisteredMembersCollection.Clear();

            GetRegisteredMembers();
        }
        /// <summary>
        /// Replaces the list with 10 shimmer rows that have a fixed dummy name, shown while
        /// GetRegisteredMembers waits. They are removed when that response clears the collection.
        /// </summary>
        public void LoadPlaceHolderData()
        {
            string Name = "xxxxxxxxxxxxxxxxxxxxx";
            RegisteredMembersCollection = new ObservableCollection<MemberData>();
            for (int i = 0; i < 10; i++)
            {
                var memberobj = new MemberData
                {
                    Name = Name,
                    ShowShimmer = true
                };
                RegisteredMembersCollection.Add(memberobj);
            }
        }
    }
}
