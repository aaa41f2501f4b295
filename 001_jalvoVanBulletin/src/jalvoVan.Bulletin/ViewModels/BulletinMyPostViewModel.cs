/*
 * Drives the page that lists the signed-in user's own active bulletin posts. GetActivePostList
 * first fills the list with three shimmer placeholders, then replaces them with a page fetched
 * from the list service, and it records whether the user is blocked from posting. Create, edit,
 * archive and delete are gated on that blocked flag. Archive and delete each open a confirmation
 * popup and act later: archive when navigation brings back "DoArchiveProceed", delete when the
 * popup sends a MessagingCenter message. ActivePostsList, ActiveSelectedPosts, RemovedPostsList
 * and the shared BulletinAppData post count are updated together as posts are removed or restored.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using jalvoVan.Bulletin.Constants;
using jalvoVan.Bulletin.Models;
using jalvoVan.Bulletin.Services;
using jalvoVan.Bulletin.Views;
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Resources;
using jalvoVan.Core.Services;
using jalvoVan.Core.ViewModels;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace jalvoVan.Bulletin.ViewModels
{
    /// <summary>
    /// Every server call goes through the injected list service. Each call first checks
    /// Connectivity.NetworkAccess, and failures are reported to AnalyticsSingleton instead of being
    /// rethrown.
    /// </summary>
    public class BulletinMyPostViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Service Class
        /// </summary>
        private readonly IBulletinListServices _servicesListBulletin;
        /// <summary>
        /// Shimmer controlling flag
        /// </summary>
        bool ShowShimmer { get; set; }

        /// <summary>
        /// Page size
        /// </summary>
        private const int _postLimit = 10;

        //Scroll chnage instance
        public int ActivePostListOffset { get; set; }

        //Used when for selecting  multiple posts
        public ObservableCollection<AllPostData> ActiveSelectedPosts { get; set; }

        /// <summary>
        /// Indicates whether undo was tapped
        /// </summary>
        private bool _isArchiveUndoTapped;

        #endregion

        #region Binding

        /// <summary>
        /// Set in the constructor so guests never see the create-post button. A change notification
        /// is raised on every set, even when the value is the same.
        /// </summary>
        private bool _IsFloatingButtonVisible = true;
        public bool IsFloatingButtonVisible
        {
            get { return _IsFloatingButtonVisible; }
            set
            {
                _IsFloatingButtonVisible = value;
                RaisePropertyChanged("IsFloatingButtonVisible");
            }
        }
        /// <summary>
        /// Unlike the plain setters nearby, this one raises a change only when the value actually
        /// differs.
        /// </summary>
        private bool _isPostLimit;
        public bool IsPostLimit
        {
            get { return _isPostLimit; }
            set
            {
                if (_isPostLimit != value)
                {
                    _isPostLimit = value;
                    RaisePropertyChanged("IsPostLimit");
                }
            }
        }
        private bool _noPosts;
        public bool NoPosts
        {
            get { return _noPosts; }
            set
            {
                _ = SetProperty(ref _noPosts, value);
            }
        }
        /// <summary>
        /// SetProperty already raises a change when the value differs. The explicit call after it
        /// raises a change again on every set, including when the value is unchanged.
        /// </summary>
        private bool _menuItemVisible;
        public bool MenuItemVisible
        {
            get { return _menuItemVisible; }
            set
            {
                _ = SetProperty(ref _menuItemVisible, value);
                RaisePropertyChanged(nameof(MenuItemVisible));
            }
        }

        /// <summary>
        /// Number of loaded posts, stored as text for binding. PostLimitVisibleMethod treats
        /// exactly "0" as the empty state, so this must be refreshed from ActivePostsList.Count
        /// before that method runs.
        /// </summary>
        private string _activePostLimitCount;
        public string ActivePostLimitCount
        {
            get { return _activePostLimitCount; }
            set
            {
                _ = SetProperty(ref _activePostLimitCount, value);
            }
        }
        private bool _editItemVisible;

        public bool EditItemVisible
        {
            get { return _editItemVisible; }
            set
            {
                _ = SetProperty(ref _editItemVisible, value);
                RaisePropertyChanged(nameof(EditItemVisible));
            }
        }
        /// <summary>
        /// Written by both SetNoPostsVisibility and PostLimitVisibleMethod, which use different
        /// inputs (the list count versus the count string). Whichever of them runs last decides the
        /// value.
        /// </summary>
        private bool _isNoPostsVisible;
        public bool IsNoPostsVisible
        {
            get { return _isNoPostsVisible; }
            set
            {
                _ = SetProperty(ref _isNoPostsVisible, value);
            }
        }
        /// <summary>
        /// The change notification fires only when the collection instance is swapped, which
        /// LoadPlaceHolderData, SetActivePostsData and the iOS branch of PostSelectedAction all do.
        /// Adds and removes reach the view through the collection's own events.
        /// </summary>
        private ObservableCollection<AllPostData> _activePostsList;
        public ObservableCollection<AllPostData> ActivePostsList
        {
            get { return _activePostsList; }
            set
            {
                if (_activePostsList != value)
                {
                    _activePostsList = value;
                    RaisePropertyChanged("ActivePostsList");

                }
            }
        }
        /// <summary>
        /// Holds the posts removed by the last archive so OnTapOfUndo can append them back.
        /// Assigning a different instance also clears IsBusy. The constructor writes the backing
        /// field directly, so that first assignment raises no change and leaves IsBusy alone.
        /// </summary>
        private ObservableCollection<AllPostData> _removedPostsList;
        public ObservableCollection<AllPostData> RemovedPostsList
        {
            get { return _removedPostsList; }
            set
            {
                if (_removedPostsList != value)
                {
                    _removedPostsList = value;
                    RaisePropertyChanged(nameof(RemovedPostsList));
                    IsBusy = false;
                }
            }
        }
        private string _userName;

        /// <summary>
        /// Set to false when undo is tapped and again when the archive request is sent.
        /// </summary>
        public bool UndoVisibility
        {
            get { return _undoVisibility; }
            set
            {
                _ = (SetProperty(ref _undoVisibility, value));
            }
        }
        private bool _undoVisibility;
        public string UserName
        {
            get { return _userName; }
            set
            {
                _userName = value;
                RaisePropertyChanged(nameof(UserName));
            }
        }
        private bool _IsPostLimitVisible;
        public bool IsPostLimitVisible
        {
            get { return _IsPostLimitVisible; }
            set
            {
                _IsPostLimitVisible = value;
                RaisePropertyChanged(nameof(IsPostLimitVisible));
            }
        }

        /// <summary>
        /// Holds the server's maximum post count formatted as "/ N", for example "/ 5", to sit
        /// after ActivePostLimitCount in the view.
        /// </summary>
        private string _MaxPostCount;
        public string MaxPostCount
        {
            get { return _MaxPostCount; }
            set
            {
                _MaxPostCount = value;
                RaisePropertyChanged(nameof(MaxPostCount));
            }
        }

        /// <summary>
        /// The post whose archive popup is open. OnNavigatingTo reads it when the popup confirms,
        /// so it must be set before the popup is pushed.
        /// </summary>
        AllPostData SelectedActivePost;

        /// <summary>
        /// Taken from the last successful GetActivePostList result. Until that call succeeds it
        /// stays false, so actions are not blocked before the first load.
        /// </summary>
        bool IAmBlocked = false;

        private AllPostData _selectedPost;

        /// <summary>
        /// Tapping a post lands here. Shimmer placeholders are ignored. For a real post, the index
        /// is looked up first and the description is toggled. If the post is unread, the read
        /// request runs on a background task so the tap is not held up by the network.
        /// PostSelectedAction sets SelectedPost back to null, which re-enters this setter and only
        /// raises the change.
        /// </summary>
        public AllPostData SelectedPost
        {
            get => _selectedPost;
            set
            {
                _selectedPost = value;
                if (ActivePostsList != null)
                {
                    int index = ActivePostsList.IndexOf(value);
                    RaisePropertyChanged(nameof(SelectedPost));
                    if (_selectedPost != null)
                    {
                        if (!_selectedPost.ShowShimmer)
                        {
                            PostSelectedAction(index);
                            if (!ActivePostsList[index].IsRead)
                            {
                                _ = Task.Run(async () =>
                                {
                                    await GetReadPost(ActivePostsList[index].PostId);
                                });
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Delete command
        /// </summary>
        public ICommand DeleteCommand { get; private set; }
        /// <summary>
        /// Archive command
        /// </summary>
        public ICommand ArchiveCommand { get; private set; }
        /// <summary>
        /// Edit tap command
        /// </summary>
        public ICommand EditCommand { get; private set; }

        public ICommand LoadMoreActiveItems { get; set; }
        public ICommand PostActionCommand { get; set; }

        /// <summary>
        /// Undo command
        /// </summary>
        public ICommand TapUndoCommand { get; private set; }
        #endregion

        /// <summary>
        /// Starts in the loading state: the shimmer flag is on and the menus are hidden, and the
        /// count is "0" until the first page arrives. The page loads nothing itself;
        /// GetActivePostList has to be called to fetch posts.
        /// </summary>
        public BulletinMyPostViewModel(INavigationService navigationService, IBulletinListServices servicesListBulletin, IPageDialogService dialogService) : base(navigationService)
        {

            EditItemVisible = MenuItemVisible = false;
            ActivePostLimitCount = "0";
            _servicesListBulletin = servicesListBulletin;


            // Each item command receives the tapped post as its parameter and only opens a dialog
            // or navigates. The actual server change happens later, after confirmation.
            DeleteCommand = new Command<AllPostData>(async x => await DeleteSelectedPostsAsync(x));
            ArchiveCommand = new Command<AllPostData>(async x => await ArchiveSelectedPostsAsync(x));
            EditCommand = new Command<AllPostData>(async x => await GoToEdit(x));
            PostActionCommand = new Command(async () =>
            {
                await GoToCreatePost();
            });

            ImagePopUpCommand = new Command(async x => await ImageSelectedAction(x));
            TapUndoCommand = new Command(OnTapOfUndo);

            NoPosts = false;
            ShowShimmer = true;
            UserName = AppResources.HiText + CoreAppData.UserName;

            // Uses the backing field so the setter's notification and IsBusy reset do not run
            // during construction.
            _removedPostsList = new ObservableCollection<AllPostData>();

            // Tells the create-post page which screen started it. GoToCreatePost and GoToEdit set
            // this again before navigating, in case another page changed it.
            CoreAppData.CreatingPostFrom = AppResources.MyPostCheckLabel;
            IsFloatingButtonVisible = !CoreAppData.IsGuest;

        }

        /// <summary>
        /// Toggles the tapped post's description differently on each platform so the list redraws
        /// it. iOS builds a new collection holding the same post objects, flips IsDescription on
        /// the one with a matching PostId, and swaps the collection in on the main thread. Android
        /// flips the flag in place. UWP flips it and writes the post back at its index to raise a
        /// replace notification. Each branch then clears SelectedPost; other platforms do nothing.
        /// </summary>
        private void PostSelectedAction(int index)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    ObservableCollection<AllPostData> archieveListCopyData = new ObservableCollection<AllPostData>();
                    foreach (var post in ActivePostsList)
                    {
                        if (post.PostId == SelectedPost.PostId)
                            post.IsDescription = !SelectedPost.IsDescription;
                        archieveListCopyData.Add(post);
                    }
                    // The clear and swap run on the main thread because the list is bound to the
                    // view, and the new instance makes the ActivePostsList setter raise its
                    // change.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        ActivePostsList.Clear();
                        ActivePostsList = archieveListCopyData;
                    });

                    SelectedPost = null;
                    break;
                case Device.Android:
                    SelectedPost.IsDescription = !SelectedPost.IsDescription;
                    SelectedPost = null;
                    break;
                case Device.UWP:
                    SelectedPost.IsDescription = !SelectedPost.IsDescription;
                    ActivePostsList[index] = SelectedPost;
                    SelectedPost = null;
                    break;
            }
        }

        public ICommand ImagePopUpCommand { get; set; }
        /// <summary>
        /// The command parameter is the post's image source as text. The placeholder image used by
        /// LoadPlaceHolderData is skipped, so tapping a shimmer row does not open a popup.
        /// </summary>
        async Task ImageSelectedAction(object allPostData)
        {
            if (allPostData.ToString() != "image_placeholder.png")
            {
                var navigationParam = new NavigationParameters();
                navigationParam.Add("ImageUrl", allPostData.ToString());
                _ = await NavigationService.NavigateAsync($"{NavigationData.ImagePopupPage}", navigationParam);
            }
        }

        /// <summary>
        /// Puts the last archived posts back at the end of ActivePostsList, not at their old
        /// positions. It then clears the multi-select state and hides the menus. The flag it sets
        /// is read by ArchiveSelectedPosts to decide whether to send the archive request.
        /// </summary>
        public void OnTapOfUndo()
        {
            UndoVisibility = false;
            _isArchiveUndoTapped = true;
            foreach (AllPostData post in RemovedPostsList)
            {
                ActivePostsList.Add(post);
            }
            foreach (AllPostData posts in ActiveSelectedPosts)
            {
                posts.IsMultiSelect = false;
            }
            if (ActiveSelectedPosts != null)
            {
                ActiveSelectedPosts.Clear();
            }
            EditItemVisible = MenuItemVisible = false;
            RemovedPostsList.Clear();
        }


        /// <summary>
        /// Loads one page of the user's active posts. Placeholders are shown first, then cleared
        /// once the server answers. The offset advances by one per call, not by the page size. For
        /// example, on the first call the offset is 0 and the limit is 10; if 7 posts come back,
        /// the list becomes those 7, ActivePostLimitCount becomes "7", and the offset becomes 1.
        /// </summary>
        public async Task GetActivePostList()
        {
            try
            {

                ShowShimmer = true;
                IsNoPostsVisible = false;
                LoadPlaceHolderData();
                // When offline, the three placeholders stay in the list. SetNoPostsVisibility then
                // sees three items and keeps the no-posts view hidden.
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {

                    EditItemVisible = false;
                    MenuItemVisible = false;

                    var createBulletinBody = new AllPostBody
                    {
                        wwid = CoreAppData.UserID,
                        type = 1,
                        category = 0,
                        floor = string.Empty,
                        offset = ActivePostListOffset,
                        limit = _postLimit
                    };
                    var allPostResult = await _servicesListBulletin.GetAllPostAsync(createBulletinBody, string.Empty);
                    MaxPostCount = "/ " + allPostResult.MaxPostCount.ToString();
                    IAmBlocked = allPostResult.BlockStatus;

                    // Clearing here removes the placeholders. Because the list is now empty,
                    // SetActivePostsData always replaces it rather than appending to it.
                    ActivePostsList.Clear();

                    var allActivePostResult = new ObservableCollection<AllPostData>(allPostResult.Allpostlist);
                    foreach (var obj in allActivePostResult)
                    {
                        // Rewrites each post's creation date into the app's display format before
                        // the list is bound.
                        obj.EventCreated = CoreAppData.GetInstance.ConvertStringToDateFormat(obj.EventCreated, DateConstants.DateFormats.yyyymmddString);
                    }

                    ActivePostListOffset += 1;
                    // When the server returns no posts, the list stays empty and the counts are
                    // not refreshed, so only SetNoPostsVisibility updates the empty state.
                    if (allActivePostResult.Count > 0)
                        SetActivePostsData(allActivePostResult);
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }

                SetNoPostsVisibility();

                ShowShimmer = false;


            }
            catch (Exception e)
            {
                // On failure the placeholders stay in place, but ShowShimmer is turned off so
                // create-post is no longer held back.
                ShowShimmer = false;
                AnalyticsSingleton.GetInstance.Analyze(e);
            }

        }

        /// <summary>
        /// A null list counts as empty.
        /// </summary>
        public void SetNoPostsVisibility()
        {

            if (ActivePostsList == null || ActivePostsList.Count == 0)
            {
                IsNoPostsVisible = true;
            }
            else
            {
                IsNoPostsVisible = false;
            }
        }


        /// <summary>
        /// Replaces the list when it is null, empty, or the offset is 0; otherwise it appends the
        /// new page. In GetActivePostList the offset has already been incremented and the list
        /// already cleared, so there the replace branch is taken because the list is empty.
        /// </summary>
        public void SetActivePostsData(ObservableCollection<AllPostData> allActivePostResult)
        {
            if (ActivePostsList == null || ActivePostsList.Count == 0 || ActivePostListOffset == 0)
            {
                ActivePostsList = allActivePostResult;
                ActivePostLimitCount = "0";
            }
            else
            {
                foreach (var result in allActivePostResult)
                {
                    ActivePostsList.Add(result);
                }
            }
            // This overrides the "0" set above, so the limit label and the empty state follow the
            // real count.
            ActivePostLimitCount = ActivePostsList.Count.ToString();
            PostLimitVisibleMethod();

        }


        /// <summary>
        /// Navigate to post creation
        /// </summary>
        /// <returns></returns>
        public async Task GoToCreatePost()
        {
            // Nothing happens while the list is loading. A blocked user gets an alert. Navigation
            // happens only while the shared active-post count is below the shared maximum; at or
            // above it, the limit alert is shown.
            if (!ShowShimmer)
            {
                if (IAmBlocked)
                {
                    CoreAppData.GetInstance.GenericAlert(AppResources.BlockedHeader, AppResources.YouHaveBeenBlockedToPost);
                }
                else
                {
                    if (BulletinAppData.GetInstance.MyActivePostsCount < BulletinAppData.GetInstance.MaxPostCount)
                    {
                        try
                        {
                            BulletinAppData.GetInstance.IsPostEdit = false;
                            var navigationParam = new NavigationParameters();
                            // Passing the add-post key with a null value, together with IsPostEdit
                            // being false, tells the create page to start a new post.
                            navigationParam.Add(StringConstants.AddPost, null);
                            CoreAppData.CreatingPostFrom = AppResources.MyPostCheckLabel;
                            _ = await NavigationService.NavigateAsync($"{NavigationData.BulletinCreatePostPage}", navigationParam);

                        }
                        catch (Exception ex)
                        {
                            AnalyticsSingleton.GetInstance.Analyze(ex);
                        }
                    }
                    else
                    {
                        CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.ExceededPostLimitText);
                    }
                }
            }
        }

        /// <summary>
        /// Wraps the tapped post in a one-item selection and opens the create page in edit mode
        /// with that post. The selection is cleared once navigation completes; if navigation
        /// throws, the error is logged and the selection is left in place.
        /// </summary>
        public async Task GoToEdit(AllPostData data)
        {

            if (IAmBlocked)
            {
                CoreAppData.GetInstance.GenericAlert(AppResources.BlockedHeader, AppResources.YouHaveBeenBlockedToPost);
            }
            else
            {
                ActiveSelectedPosts = new ObservableCollection<AllPostData>
                {
                    data
                };
                if (ActiveSelectedPosts != null && ActiveSelectedPosts.Count == 1)
                {
                    try
                    {
                        var navigationParam = new NavigationParameters();
                        navigationParam.Add(StringConstants.EditPost, ActiveSelectedPosts[0]);
                        BulletinAppData.GetInstance.IsPostEdit = true;
                        CoreAppData.CreatingPostFrom = AppResources.MyPostCheckLabel;
                        _ = await NavigationService.NavigateAsync($"{NavigationData.BulletinCreatePostPage}", navigationParam);
                        ActiveSelectedPosts.Clear();

                    }
                    catch (Exception ex)
                    {

                        AnalyticsSingleton.GetInstance.Analyze(ex);
                    }

                }
            }
        }
        /// <summary>
        /// Only remembers the post and shows the confirmation popup. The archive itself runs from
        /// OnNavigatingTo when navigation delivers "DoArchiveProceed".
        /// </summary>
        public async Task ArchiveSelectedPostsAsync(AllPostData data)
        {
            if (IAmBlocked)
            {
                CoreAppData.GetInstance.GenericAlert(AppResources.BlockedHeader, AppResources.YouHaveBeenBlockedToPost);
            }
            else
            {
                SelectedActivePost = data;
                var popup = new CancelPopUpForPosts(NavigationService);
                await PopupNavigation.Instance.PushAsync(popup);

            }
        }

        /// <summary>
        /// Replaces the selection with the tapped post and waits for the delete popup's
        /// "DeleteThePost" message. Unsubscribing first keeps repeated taps from stacking handlers.
        /// The handler also unsubscribes itself after one delete, and it deletes whatever
        /// ActiveSelectedPosts holds when the message arrives.
        /// </summary>
        public async Task DeleteSelectedPostsAsync(AllPostData data)
        {
            try
            {
                if (IAmBlocked)
                {
                    CoreAppData.GetInstance.GenericAlert(AppResources.BlockedHeader, AppResources.YouHaveBeenBlockedToPost);
                }
                else
                {
                    ActiveSelectedPosts = new ObservableCollection<AllPostData>
                    {
                        data
                    };

                    if (ActiveSelectedPosts != null && ActiveSelectedPosts.Count > 0)
                    {
                        MessagingCenter.Unsubscribe<Popups.DeletePostPopUp>(this, "DeleteThePost");
                        MessagingCenter.Subscribe<Popups.DeletePostPopUp>(this, "DeleteThePost", async (sender) =>
                        {
                            await DeleteSelectedPosts();
                            MessagingCenter.Unsubscribe<Popups.DeletePostPopUp>(this, "DeleteThePost");
                        });

                        var popup = new Popups.DeletePostPopUp(true);
                        await PopupNavigation.Instance.PushAsync(popup);

                    }


                }
            }
            catch (Exception ex)
            {

                AnalyticsSingleton.GetInstance.Analyze(ex);
            }


        }


        /// <summary>
        /// Archives the current selection. The posts are removed from the visible list before the
        /// server call, and copies go into RemovedPostsList for undo. When offline, nothing is
        /// removed. The finally block re-runs PostLimitVisibleMethod from ActivePostLimitCount,
        /// which only ArchiveUndoNotTapped refreshes, and only on success.
        /// </summary>
        public async Task ArchiveSelectedPosts()
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    IsBusy = true;
                    // Reset before the synchronous removal loop. No await occurs before the check
                    // below, so the check sees this reset value.
                    _isArchiveUndoTapped = false;
                    int[] postIDData = ActiveSelectedPosts.Select(x => x.PostId).ToArray();
                    var createBulletinBody = new ArchiveDeletePostData
                    {
                        wwid = CoreAppData.UserID,
                        type = 2,
                        postId = postIDData,
                    };

                    RemovedPostsList.Clear();
                    foreach (AllPostData data in ActiveSelectedPosts)
                    {
                        RemovedPostsList.Add(data);
                        _ = ActivePostsList.Remove(data);

                    }


                    if (!_isArchiveUndoTapped)
                        await ArchiveUndoNotTapped(createBulletinBody);
                    else
                        _isArchiveUndoTapped = false;
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
            }
            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
            finally
            {
                IsBusy = false;
                PostLimitVisibleMethod();
            }

        }

        /// <summary>
        /// Sends the archive request built by ArchiveSelectedPosts. On a Success message the count
        /// text is recomputed and the shared active-post count drops by one per call, whatever the
        /// number of ids. On any other message only a toast is shown; the posts stay out of
        /// ActivePostsList and remain in RemovedPostsList.
        /// </summary>
        private async Task ArchiveUndoNotTapped(ArchiveDeletePostData archivePostData)
        {
            _isArchiveUndoTapped = UndoVisibility = false;
            EditItemVisible = MenuItemVisible = false;

            var archieveStatus = await _servicesListBulletin.ArchiveOrDeletePosts(archivePostData, string.Empty);
            if (archieveStatus.Response.Message == AppResources.Success)
            {

                ActivePostLimitCount = ActivePostsList.Count.ToString();
                BulletinAppData.GetInstance.MyActivePostsCount = BulletinAppData.GetInstance.MyActivePostsCount - 1;
                CoreAppData.GetInstance.InvokeToast(AppResources.InactivatedPostSuccessText);
            }
            else
            {
                CoreAppData.GetInstance.InvokeToast(AppResources.InactivatedPostNotSuccessText);
            }



            ActiveSelectedPosts.Clear();
            IsBusy = false;
        }

        /// <summary>
        /// Drives both flags from the count text alone. "0" hides the limit label and shows the
        /// no-posts view; any other value does the reverse.
        /// </summary>
        private void PostLimitVisibleMethod()
        {
            if (ActivePostLimitCount == "0")
            {
                IsPostLimitVisible = false;
                IsNoPostsVisible = true;
            }
            else
            {
                IsPostLimitVisible = true;
                IsNoPostsVisible = false;
            }
        }

        /// <summary>
        /// Delete selected posts
        /// </summary>
        public async Task DeleteSelectedPosts()
        {
            // Uses the same list-service call as archive, but with type 3. Posts leave the list
            // only after the server reports Success. After the attempt, the menus are hidden and
            // the empty state is rechecked, both online and offline.
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    IsBusy = true;


                    int[] postIDData = ActiveSelectedPosts.Select(x => x.PostId).ToArray();
                    var createBulletinBody = new ArchiveDeletePostData
                    {
                        wwid = CoreAppData.UserID,
                        type = 3,
                        postId = postIDData,
                    };

                    var deleteStatus = await _servicesListBulletin.ArchiveOrDeletePosts(createBulletinBody, string.Empty);
                    if (deleteStatus.Response.Message == AppResources.Success)
                    {
                        DeletePostSuccess();
                    }
                    else
                    {
                        CoreAppData.GetInstance.InvokeToast(AppResources.DeleteNotSuccessText);
                    }
                    IsBusy = false;
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }

                EditItemVisible = MenuItemVisible = false;
                SetNoPostsVisibility();
            }
            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
                // Any exception shows the same failure toast as an unsuccessful response.
                CoreAppData.GetInstance.InvokeToast(AppResources.DeleteNotSuccessText);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Removes the deleted posts first so the recount, the visibility update and the shared
        /// count all reflect the list after deletion. The shared count drops by one per call.
        /// </summary>
        private void DeletePostSuccess()
        {
            foreach (AllPostData data in ActiveSelectedPosts)
            {
                _ = ActivePostsList.Remove(data);
            }

            ActivePostLimitCount = ActivePostsList.Count.ToString();
            PostLimitVisibleMethod();
            ActiveSelectedPosts.Clear();

            MenuItemVisible = false;
            EditItemVisible = false;
            CoreAppData.GetInstance.InvokeToast(AppResources.DeleteSelectedProjectsText);
            BulletinAppData.GetInstance.MyActivePostsCount = BulletinAppData.GetInstance.MyActivePostsCount - 1;
        }


        /// <summary>
        /// Runs when navigation returns to this page. The "DoArchiveProceed" key comes from the
        /// archive confirmation and makes the post stored by ArchiveSelectedPostsAsync the only
        /// item in ActiveSelectedPosts before archiving. The method is async void, so the
        /// navigation call does not wait for the archive to finish.
        /// </summary>
        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            if (parameters.ContainsKey("DoArchiveProceed"))
            {

                ActiveSelectedPosts = new ObservableCollection<AllPostData>
                {
                    SelectedActivePost
                };

                if (ActiveSelectedPosts != null && ActiveSelectedPosts.Count > 0)
                {
                    await ArchiveSelectedPosts();
                }
            }
        }

        /// <summary>
        /// Marks a post read on the server with a read count of 1. This runs on a background task
        /// started by the SelectedPost setter. Only after a Success message is the first post with
        /// that id in ActivePostsList flagged as read locally.
        /// </summary>
        public async Task GetReadPost(int postId)
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    var createPostReadBody = new PostreadAction
                    {
                        ReadPostId = postId,
                        IsReadCount = 1,
                        wwid = CoreAppData.UserID
                    };

                    var readPostStatus = await _servicesListBulletin.GetReadActionAsync(createPostReadBody, string.Empty);
                    if (readPostStatus.data != null && readPostStatus.data.Message == AppResources.Success)
                    {
                        var i = ActivePostsList.FirstOrDefault(x => x.PostId == postId);
                        if (i != null)
                        {
                            i.IsRead = true;
                        }
                    }

                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                    IsBusy = false;
                }
            }
            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
                IsBusy = false;
            }
        }

        /// <summary>
        /// Replaces ActivePostsList with three shimmer rows. All of them share PostId 1.
        /// ShowShimmer makes the SelectedPost setter ignore taps on them, and the placeholder image
        /// name makes ImageSelectedAction skip them.
        /// </summary>
        private void LoadPlaceHolderData()
        {
            var xString = "xxxxxxxxxxxx";
            ActivePostsList = new ObservableCollection<AllPostData>();

            for (int i = 0; i < 3; i++)
            {
                var activePostsListArgs = new AllPostData
                {
                    Category = "Event",
                    Title = xString,
                    ShowShimmer = true,
                    CreatorImage = null,
                    Loacation = "",
                    Time = "",
                    Image = "image_placeholder.png",
                    Name = xString,
                    Description = "",
                    PostId = 1,
                    Displays = "",
                    EventCreated = "",
                    EndingInList = new List<string>() { "", "Black" }
                };
                ActivePostsList.Add(activePostsListArgs);
            }
        }
    }
}
