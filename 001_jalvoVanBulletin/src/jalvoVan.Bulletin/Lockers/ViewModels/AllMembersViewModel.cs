/*
 * A Prism view model for picking up to five members from a paged, searchable user list and handing
 * the picks back to the previous page. GetAllMembers requests 50 users at the current offset with
 * the current search text, and CheckUsers merges a successful response into AllMembersCollection
 * and advances the offset. Searching and cancelling a search both reset the offset to 0 before
 * fetching, so the new results replace the list instead of extending it. Selections are kept in
 * _selectedUsers, which OnNavigatedTo can seed from the caller, and the done command returns a
 * copy of them through GoBackAsync.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using jalvoVan.Bulletin.Lockers.Models;
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Models;
using jalvoVan.Core.Resources;
using jalvoVan.Core.Services;
using jalvoVan.Core.ViewModels;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace jalvoVan.Bulletin.Lockers.ViewModels
{
    public class AllMembersViewModel : ViewModelBase
    {
        #region Private Members
        private readonly ICoreServices _coreServices;
        private bool _canNavigate = true;
        private bool _isCheckMarkVisible;
        private string _pageTitle = string.Empty;
        private bool _isSearchBarVisible;
        private string _searchedText = string.Empty;
        private bool _navigationBarVisibility = true;
        private bool _NoResultVisible;
        /// <summary>
        /// Page size sent with every GetAllUsers request.
        /// </summary>
        private readonly int _collectionLimit = 50;
        /// <summary>
        /// Incremented by one after each response with code 200, and reset to 0 by search and
        /// cancel. A value of 0 marks the first fetch of a query, which makes CheckUsers clear the
        /// list.
        /// </summary>
        private int _collectionOffset;
        /// <summary>
        /// Kept as text for binding, and refreshed from _selectedUsers.Count wherever the selection
        /// changes.
        /// </summary>
        private string _selectedUsersCount = "0";
        /// <summary>
        /// Captured by SearchIconAction so CancelSearchAction can unfocus it. It stays null until
        /// the search icon has been used.
        /// </summary>
        private SearchBar searchBar;
        #endregion
        #region Properties
        public bool CanNavigate
        {
            get { return _canNavigate; }
            set
            {
                _canNavigate = value;
                RaisePropertyChanged(nameof(CanNavigate));
            }
        }
        public bool IsCheckMarkVisible
        {
            get { return _isCheckMarkVisible; }
            set
            {
                _isCheckMarkVisible = value;
                RaisePropertyChanged(nameof(IsCheckMarkVisible));
            }
        }
        public string PageTitle
        {
            get { return _pageTitle; }
            set
            {
                _pageTitle = value;
                RaisePropertyChanged(nameof(PageTitle));
            }
        }
        public bool IsSearchBarVisible
        {
            get { return _isSearchBarVisible; }
            set
            {
                _isSearchBarVisible = value;
                RaisePropertyChanged(nameof(IsSearchBarVisible));
            }
        }
        public string SearchedText
        {
            get { return _searchedText; }
            set
            {
                _searchedText = value;
                RaisePropertyChanged(nameof(SearchedText));
            }
        }
        public bool NavigationBarVisibility
        {
            get { return _navigationBarVisibility; }
            set
            {
                _navigationBarVisibility = value;
                RaisePropertyChanged(nameof(NavigationBarVisibility));
            }
        }
        public bool NoResultVisible
        {
            get { return _NoResultVisible; }
            set
            {
                _NoResultVisible = value;
                RaisePropertyChanged(nameof(NoResultVisible));
            }
        }
        public string SelectedUsersCount
        {
            get { return _selectedUsersCount; }
            set
            {
                _selectedUsersCount = value;
                RaisePropertyChanged(nameof(SelectedUsersCount));
            }
        }
        public ObservableCollection<MemberData> AllMembersCollection
        {
            get { return _allMembersCollection; }
            set
            {
                _allMembersCollection = value;
                RaisePropertyChanged(nameof(AllMembersCollection));
            }
        }

        [SuppressMessage(@"Microsoft.Usage", @"CA2227: Collection properties should be read only")]
        List<UserHelperModel> _selectedUsers = new List<UserHelperModel>();
        [SuppressMessage(@"Microsoft.Usage", @"CA2227: Collection properties should be read only")]
        private ObservableCollection<MemberData> _allMembersCollection = new ObservableCollection<MemberData>();

        public DelegateCommand<MemberData> SelectedMemberCommand { get; set; }
        public ICommand DoneMemberSelectionCommand { get; set; }
        public DelegateCommand<object> SearchIconCommand { get; set; }
        public ICommand CancelSearchCommand { get; set; }
        public DelegateCommand SearchTextCommand { get; set; }
        public ICommand LoadMoreMembersCommand { get; set; }
        #endregion

        #region Constructor
        public AllMembersViewModel(INavigationService navigationService, ICoreServices coreServices) : base(navigationService)
        {
            _coreServices = coreServices;
            SelectedMemberCommand = new DelegateCommand<MemberData>(SelectedMemberAction);
            // ObservesCanExecute ties this command to CanNavigate. DoneMemberSelectionAction sets
            // CanNavigate to false first, so further taps are disabled while navigation is in
            // progress.
            DoneMemberSelectionCommand = new DelegateCommand(async () => await DoneMemberSelectionAction())
                .ObservesCanExecute(() => CanNavigate);
            // Each invocation requests the page at the current offset, so repeated calls walk
            // forward through the results.
            LoadMoreMembersCommand = new Command(GetAllMembers);
            SearchIconCommand = new DelegateCommand<object>(SearchIconAction);
            CancelSearchCommand = new Command(CancelSearchAction);
            SearchTextCommand = new DelegateCommand(SearchTextAction);
        }
        #endregion

        #region Get All Members
        /// <summary>
        /// Without internet it only shows an alert and leaves the offset unchanged. Otherwise it
        /// queues the fetch on the main thread and returns before the fetch finishes. IsBusy
        /// brackets the request, and any exception is logged to analytics and swallowed, so a
        /// failed page leaves the list and offset as they were.
        /// </summary>
        public void GetAllMembers()
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsBusy = true;

                    try
                    {
                        var result = await _coreServices.GetAllUsers(_collectionLimit, _collectionOffset, SearchedText);
                        CheckUsers(result);
                    }
                    catch (Exception exception)
                    {
                        AnalyticsSingleton.GetInstance.Analyze(exception);
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
            }
            else
            {
                CoreAppData.GetInstance.NoConnectivityAlert();
            }
        }

        /// <summary>
        /// A 200 response appends the data and advances the offset. For a first search fetch, the
        /// offset goes from 0 (list cleared) to 1. A 204 only shows a toast when a search is active
        /// and this is its first page. Any other code changes nothing.
        /// </summary>
        private void CheckUsers(MemberResponseData result)
        {
            if (result.Code == 200)
            {
                if (_collectionOffset == 0)
                {
                    AllMembersCollection.Clear();
                }
                PopulateAllMembers(result.Data);

                _collectionOffset++;
            }
            else if (result.Code == 204 && !string.IsNullOrEmpty(SearchedText) && _collectionOffset == 0)
            {
                CoreAppData.GetInstance.InvokeToast(AppResources.SearchResultNotFound);
            }
        }
        #endregion

        #region Search Actions
        private void SearchIconAction(object obj)
        {
            // The search icon does nothing while the no-result view is visible.
            if (!NoResultVisible)
            {
                // This is an exact type comparison, so only an object whose runtime type is
                // SearchBar itself opens the search UI.
                if (obj.GetType() == typeof(SearchBar))
                {
                    IsSearchBarVisible = true;
                    NavigationBarVisibility = false;
                    searchBar = (SearchBar)obj;
                    searchBar.Focus();
                }
            }
        }

        void SearchTextAction()
        {
            // Resetting to 0 makes CheckUsers clear the old list before the new search results are
            // added.
            _collectionOffset = 0;
            GetAllMembers();
        }

        /// <summary>
        /// Cancels the search action.
        /// </summary>
        public void CancelSearchAction()
        {
            // After the search UI is hidden and the text is cleared, the list is refetched
            // unfiltered from offset 0.
            try
            {
                IsSearchBarVisible = false;
                NavigationBarVisibility = true;
                SearchedText = string.Empty;
                if (searchBar != null)
                {
                    searchBar.Unfocus();
                }
                _collectionOffset = 0;
                GetAllMembers();
            }
            catch (Exception exception)
            {
                AnalyticsSingleton.GetInstance.Analyze(exception);
            }
        }
        #endregion

        private void PopulateAllMembers(List<MemberData> members)
        {
            // Starts from a copy of the items already shown and appends the new ones. For example,
            // 50 shown plus 50 returned gives up to 100. A new collection is then assigned, so the
            // binding is refreshed through the property's change notification.
            var newMembersList = new ObservableCollection<MemberData>(AllMembersCollection);
            foreach (var user in members)
            {
                // The signed-in user is skipped, so a page can add fewer members than the server
                // returned.
                if (user.WWID != CoreAppData.UserID)
                {
                    var defaultUserImage = "Hamburgur_Profile.png";
                    // On UWP, local images are addressed with ms-appx asset URIs. Other platforms
                    // use the bare file name.
                    if (Device.RuntimePlatform == "UWP")
                    {
                        defaultUserImage = "ms-appx:///Assets/Hamburgur_Profile.png";
                    }
                    var greenCheckMark = "checkmark.png";
                    if (Device.RuntimePlatform == "UWP")
                    {
                        greenCheckMark = "ms-appx:///Assets/checkmark.png";
                    }

                    user.ImageUrl = string.IsNullOrEmpty(user.ImageUrl) ? defaultUserImage : user.ImageUrl;
                    // Every listed member gets the checkmark image, whether or not it is selected.
                    user.ImageCache = greenCheckMark;
                    // This reapplies existing selections to freshly fetched items, so members
                    // picked before a search, or passed in by the caller, still show as selected.
                    if (CheckIfUserSelected(user))
                    {
                        user.IsSelected = true;
                    }
                    newMembersList.Add(user);
                }
            }
            AllMembersCollection = new ObservableCollection<MemberData>(newMembersList);
        }

        /// <summary>
        /// Tapping a member toggles it. Deselecting removes the first entry with the same WWID; the
        /// break stops the foreach right after the list is modified. Selecting only happens while
        /// fewer than five are chosen, so a sixth tap is ignored. The count and checkmark are
        /// refreshed in every case.
        /// </summary>
        private void SelectedMemberAction(MemberData selectedMember)
        {
            if (CheckIfUserSelected(selectedMember))
            {
                selectedMember.IsSelected = false;
                foreach (var item in _selectedUsers)
                {
                    if (item.UserWWID == selectedMember.WWID)
                    {
                        _selectedUsers.Remove(item);
                        break;
                    }
                }
            }
            else
            {
                if (_selectedUsers.Count < 5)
                {
                    selectedMember.IsSelected = true;
                    _selectedUsers.Add(new UserHelperModel { UserName = selectedMember.Name, UserWWID = selectedMember.WWID });
                }
            }
            SelectedUsersCount = _selectedUsers.Count.ToString();
            IsCheckMarkVisible = true;
        }

        private async Task DoneMemberSelectionAction()
        {
            CanNavigate = false;
            try
            {
                // A copy is sent, so the receiving page gets a list separate from this view
                // model's field.
                List<UserHelperModel> selectedUsersModifiedList = new List<UserHelperModel>(_selectedUsers);
                var navigationParams = new NavigationParameters
                {
                    { "SelectedMembersList", selectedUsersModifiedList}
                };
                await NavigationService.GoBackAsync(navigationParams);
            }
            catch (Exception exception)
            {
                AnalyticsSingleton.GetInstance.Analyze(exception);
                // CanNavigate is only re-enabled when navigation fails. After a successful
                // GoBackAsync, the command stays disabled.
                CanNavigate = true;
            }
        }

        /// <summary>
        /// This is a linear scan comparing WWID only; names are not considered.
        /// </summary>
        private bool CheckIfUserSelected(MemberData selectedMember)
        {
            foreach (var item in _selectedUsers)
            {
                if (item.UserWWID == selectedMember.WWID)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Ons the navigated to.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // The caller's list becomes the selection and the count is updated. Items already in
            // AllMembersCollection are not re-marked here; marking happens when PopulateAllMembers
            // processes fetched members.
            if (parameters.ContainsKey("SharedMembersList"))
            {
                _selectedUsers = (List<UserHelperModel>)parameters["SharedMembersList"];
                SelectedUsersCount = _selectedUsers.Count.ToString();
            }
        }
    }
}
