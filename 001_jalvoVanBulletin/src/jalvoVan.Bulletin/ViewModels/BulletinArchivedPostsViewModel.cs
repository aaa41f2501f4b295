/*
 * Backs the page that lists the current user's archived bulletin posts. It pages them in from
 * IBulletinListServices, toggles a post's description when it is tapped, marks it read on the
 * server, and lets the user repost (edit) or delete an entry. The view first calls
 * LoadPlaceHolderData to show three shimmer rows, then GetArchivePostList, which replaces those
 * rows on the first page and appends posts without duplicates on later pages driven by
 * LoadMoreArchiveItems. The block status returned by each fetch is kept in IAmBlocked and gates
 * create, edit and delete. Deletion takes two steps: a confirmation popup sends a MessagingCenter
 * message, and only then is the selection sent to the server and removed from the list.
 */
using jalvoVan.Bulletin.Constants;
using jalvoVan.Bulletin.Models;
using jalvoVan.Bulletin.Popups;
using jalvoVan.Bulletin.Services;
using jalvoVan.Bulletin.Views;
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Resources;
using jalvoVan.Core.ViewModels;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace jalvoVan.Bulletin.ViewModels
{
    public class BulletinArchivedPostsViewModel : ViewModelBase
    {
        readonly IBulletinListServices _servicesListBulletin;

        #region Private Properties

        //Default 
        bool _archiveMenuItemVisible, _editItemVisible, _isPostLimit, _isNoPostsVisible,_undoVisibility,_IsFloatingButtonVisible = true;
        /// <summary>
        /// Page size sent as the limit of every archive fetch.
        /// </summary>
        const int _postLimit = 10;
        /// <summary>
        /// True while a fetch is in progress; GoToCreatePost does nothing during that time.
        /// </summary>
        private bool ShowShimmer { get; set; }
        private ObservableCollection<AllPostData> _archivePostsList;
        private string _NoActivePosts;
        /// <summary>
        /// Set from the BlockStatus of the most recent fetch and false until the first fetch
        /// completes, so create, edit and delete are not blocked before then.
        /// </summary>
        bool IAmBlocked;
        AllPostData _selectedPost;
        #endregion Private Properties

        #region Public Properties

        /// <summary>
        /// Offset is just to skip 10 items on scrolling down.
        /// </summary>
        public int ArchivePostListOffset { get; set; }
        /// <summary>
        /// Holds the post that an edit or delete acts on; GoToEdit and DeleteSelectedPostsAsync
        /// replace it with a one-item collection, and DeleteSelectedPosts sends every id it holds.
        /// </summary>
        public ObservableCollection<AllPostData> ArchiveSelectedPosts { get; set; }

        public ObservableCollection<AllPostData> ArchivePostsList
        {
            get { return _archivePostsList; }
            set
            {
                if(_archivePostsList != value)
                {
                    SetProperty(ref _archivePostsList, value);
                    // Assigning a different collection also clears IsBusy; assigning the same
                    // instance changes nothing.
                    IsBusy = false;
                }
            }
        }

        public bool IsFloatingButtonVisible { get => _IsFloatingButtonVisible; set { _IsFloatingButtonVisible = value; RaisePropertyChanged(); } }
        public bool ArchiveMenuItemVisible { get => _archiveMenuItemVisible; set { SetProperty(ref _archiveMenuItemVisible, value); RaisePropertyChanged(); } }
        public bool EditItemVisible { get => _editItemVisible; set { SetProperty(ref _editItemVisible , value);RaisePropertyChanged(); } }
        public bool IsPostLimit { get => _isPostLimit; set { SetProperty(ref _isPostLimit, value); } }
        public bool IsNoPostsVisible { get => _isNoPostsVisible; set => SetProperty(ref _isNoPostsVisible, value); }
        public bool UndoVisibility { get => _undoVisibility; set => SetProperty(ref _undoVisibility, value); }
        public string NoActivePostsLabel { get => _NoActivePosts; set { _NoActivePosts = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Tapping a row drives this setter: it toggles the row's description through
        /// PostSelectedAction and, for an unread post, sends a read action in the background.
        /// PostSelectedAction sets SelectedPost back to null, which re-enters this setter; with a
        /// null value IndexOf gives -1 and the inner block is skipped. Shimmer placeholders are
        /// ignored, and while ArchivePostsList is null only the field is stored, as happens with
        /// the constructor's assignment.
        /// </summary>
        public AllPostData SelectedPost
        {
            get => _selectedPost;
            set
            {
                _selectedPost = value;
                if (ArchivePostsList != null)
                {
                    // The index is taken before PostSelectedAction runs and is reused afterwards
                    // to read IsRead.
                    var index = ArchivePostsList.IndexOf(value);
                    RaisePropertyChanged();
                    if (_selectedPost != null && !_selectedPost.ShowShimmer)
                    {
                        PostSelectedAction(index);
                        if (ArchivePostsList[index].IsRead==false)
                        {
                            // GetReadPost runs on a thread-pool task and is not awaited, so the
                            // setter returns without waiting for the server.
                            Task.Run(async () => {
                                await GetReadPost(ArchivePostsList[index].PostId);
                            });
                        }
                    }
                }
            }
        }
        #endregion Public Properties

        #region Command

        public ICommand DeleteCommand { get; private set; }
        public ICommand EditCommand { get; private set; }
        public ICommand LoadMoreArchiveItems { get; set; }

        public ICommand PostActionCommand { get; set; }
        public ICommand ImagePopUpCommand { get; set; }
        #endregion Command

        #region Constructor
        public BulletinArchivedPostsViewModel(INavigationService navigationService, IBulletinListServices servicesListBulletin, IPageDialogService dialogService) : base(navigationService)
        {
            EditItemVisible = ArchiveMenuItemVisible = false;
            _servicesListBulletin = servicesListBulletin;

            DeleteCommand = new Command<AllPostData>(async (x) =>
            {
                await DeleteSelectedPostsAsync(x);
            });

            EditCommand = new Command<AllPostData>(async (x) =>
            {
                await GoToEdit(x);
            });


            PostActionCommand = new Command(async () =>
            {
                await GoToCreatePost();
            });

            ImagePopUpCommand = new Command(async (x) => { await ImageSelectedAction(x); });

            // Flags the load as infinite scroll before starting the next page; GetArchivePostList
            // resets IsInfiniteLoad when it finishes or fails.
            LoadMoreArchiveItems = new Command(() =>
            {
                IsInfiniteLoad = true;
                LoadMoreArchiveItemsAction();
            });
            // Builds the empty-state text by placing the user id between two resource strings.
            NoActivePostsLabel = AppResources.HeyLabel + CoreAppData.UserID + AppResources.YouHaveNoInactivePosts;

            CoreAppData.CreatingPostFrom = AppResources.ArchiveHeaderLabel;
            // Guests get no floating create button.
            IsFloatingButtonVisible = !CoreAppData.IsGuest;
            SelectedPost = new AllPostData();
        }
        #endregion Constructor

        /// <summary>
        /// Toggles IsDescription on the tapped post and clears the selection so the same row can be
        /// tapped again. iOS copies every item into a new collection, flipping the one with the
        /// matching PostId, and swaps it in on the main thread so the list is rebuilt. Android only
        /// flips the flag on the item. UWP also writes the item back at its index so the collection
        /// raises a replace notification. On any other platform nothing happens.
        /// </summary>
        private void PostSelectedAction(int index)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    var archieveListCopyData = new ObservableCollection<AllPostData>();
                    foreach (var item in ArchivePostsList)
                    {
                        if (item.PostId == SelectedPost.PostId)
                        {
                            item.IsDescription = !SelectedPost.IsDescription;
                        }
                        archieveListCopyData.Add(item);
                    }
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // The old collection is cleared before it is replaced; the copy holds the
                        // same item objects, so they survive the clear.
                        ArchivePostsList.Clear();
                        ArchivePostsList = archieveListCopyData;
                    });
                    SelectedPost = null;
                    break;
                case Device.Android:
                    _selectedPost.IsDescription = !SelectedPost.IsDescription;
                    SelectedPost = null;
                    break;
                case Device.UWP:
                    _selectedPost.IsDescription = !SelectedPost.IsDescription;
                    ArchivePostsList[index] = SelectedPost;
                    SelectedPost = null;
                    break;
            }
        }


        /// <summary>
        /// Opens the create-post page with a null AddPost parameter and IsPostEdit false. It does
        /// so only when no fetch is running, the user is not blocked, and MyActivePostsCount is
        /// below MaxPostCount; with a maximum of 5 and 5 active posts, for example, the limit alert
        /// is shown instead.
        /// </summary>
        public async Task GoToCreatePost()
        {
            if (!ShowShimmer)
            {
                if (IAmBlocked == true)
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
                            NavigationParameters navigationParams = new NavigationParameters();
                            navigationParams.Add(StringConstants.AddPost, null);
                            CoreAppData.CreatingPostFrom = AppResources.ArchiveHeaderLabel;
                            await NavigationService.NavigateAsync(NavigationData.BulletinCreatePostPage, navigationParams);
                        }
                        catch (Exception ex)
                        {
                            AnalyticsSingleton.GetInstance.Analyze(ex);
                        }
                    }
                    else
                    {
                        CoreAppData.GetInstance.GenericAlert("", AppResources.ExceededPostLimitText);
                    }
                }
            }
        }
        /// <summary>
        /// The parameter is the bound image path. The shimmer placeholder image is excluded so
        /// placeholder rows do not open the popup, and any other value is passed as ImageUrl.
        /// </summary>
        async Task ImageSelectedAction(Object allPostData)
        {
            if (allPostData.ToString() != "image_placeholder.png")
            {
                NavigationParameters imageString = new NavigationParameters();
                imageString.Add("ImageUrl", allPostData.ToString());
                await NavigationService.NavigateAsync(NavigationData.ImagePopupPage, imageString);
            }
        }
        /// <summary>
        /// Starts the next page load. The Task.WhenAll result is not awaited, so the method returns
        /// while GetArchivePostList continues and handles its own exceptions.
        /// </summary>
        public void LoadMoreArchiveItemsAction()
        {
            Task task = GetArchivePostList();
            Task[] loadingTasks = new Task[] { task};
            Task.WhenAll(loadingTasks);
        }
        /// <summary>
        /// Reposts an archived post by opening the create-post page with it under the Repost key
        /// and IsPostEdit set to true. The same blocked and active-post-limit checks as in
        /// GoToCreatePost apply, and navigation exceptions go to analytics. The selection is
        /// cleared only after navigation completes.
        /// </summary>
        public async Task GoToEdit(AllPostData data)
        {
            if (IAmBlocked == true)
            {
                CoreAppData.GetInstance.GenericAlert(AppResources.BlockedHeader, AppResources.YouHaveBeenBlockedToPost);
            }
            else
            {
                ArchiveSelectedPosts = new ObservableCollection<AllPostData>();
                ArchiveSelectedPosts.Add(data);
                if (ArchiveSelectedPosts != null && ArchiveSelectedPosts.Count == 1)
                {
                    try
                    {
                        if (BulletinAppData.GetInstance.MyActivePostsCount < BulletinAppData.GetInstance.MaxPostCount)
                        {
                            NavigationParameters repostdata = new NavigationParameters();
                            repostdata.Add("Repost", ArchiveSelectedPosts[0]);
                            BulletinAppData.GetInstance.IsPostEdit = true;
                            CoreAppData.CreatingPostFrom = AppResources.ArchiveHeaderLabel;
                            await NavigationService.NavigateAsync(NavigationData.BulletinCreatePostPage, repostdata);
                            ArchiveSelectedPosts.Clear();
                        }
                        else
                        {
                            CoreAppData.GetInstance.GenericAlert("", AppResources.ExceededPostLimitText);
                        }
                    }
                    catch (Exception ex)
                    {
                        AnalyticsSingleton.GetInstance.Analyze(ex);
                    }
                }
            }
        }

        /// <summary>
        /// Starts deletion of one post: it stores the post as the selection, registers a one-shot
        /// handler for the popup's confirmation message and shows the DeletePostPopUp. Nothing is
        /// sent to the server unless the popup publishes that message.
        /// </summary>
        public async Task DeleteSelectedPostsAsync(AllPostData data)
        {
            if (IAmBlocked == true)
            {
                CoreAppData.GetInstance.GenericAlert(AppResources.BlockedHeader, AppResources.YouHaveBeenBlockedToPost);
            }
            else
            {
                ArchiveSelectedPosts = new ObservableCollection<AllPostData>();
                ArchiveSelectedPosts.Add(data);
                if (ArchiveSelectedPosts != null && ArchiveSelectedPosts.Count > 0)
                {
                    // Removing any earlier subscription first keeps a single handler when delete
                    // is tapped repeatedly, so one confirmation triggers one server call.
                    MessagingCenter.Unsubscribe<DeletePostPopUp>(this, "DeleteTheArchivedPost");
                    MessagingCenter.Subscribe<DeletePostPopUp>(this, "DeleteTheArchivedPost", async (sender) =>
                    {
                        // The handler unsubscribes itself before deleting, so the next popup needs
                        // a new subscription from this method.
                        MessagingCenter.Unsubscribe<DeletePostPopUp>(this, "DeleteTheArchivedPost");
                        await DeleteSelectedPosts();
                    }, null);

                    DeletePostPopUp popUp = new DeletePostPopUp(false);
                    await PopupNavigation.Instance.PushAsync(popUp, true);
                }
            }
        }

        /// <summary>
        /// This will pull List of Archived type post from this user from the API Server
        /// </summary>
        /// <returns></returns>
        public async Task GetArchivePostList()
        {
            try
            {
                IsNoPostsVisible = false;
                ShowShimmer = true;
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    // Builds one page request; offset is the page counter and limit is _postLimit.
                    AllPostBody _data = new AllPostBody
                    {
                        wwid = CoreAppData.UserID, // it can also come from local db as AppData.UserID
                        type = 2,
                        category = 1,
                        floor = "",
                        offset = ArchivePostListOffset,
                        limit = _postLimit
                    };

                    var allPostData = await _servicesListBulletin.GetAllPostAsync(_data, "");
                    // The block status is refreshed on every fetch that returns, before the list
                    // changes.
                    IAmBlocked= allPostData.BlockStatus;

                    // On the first page the current rows, such as the shimmer placeholders, are
                    // removed. This needs ArchivePostsList to be non-null; a null list ends in the
                    // catch block.
                    if (ArchivePostListOffset == 0)
                    {
                        ArchivePostsList.Clear();
                    }

                    var allArchivedPost = new ObservableCollection<AllPostData>(allPostData.Allpostlist);
                    foreach (AllPostData item in allArchivedPost)
                    {
                        // Reformats each creation date string with the yyyymmdd format before the
                        // items reach the list.
                        item.EventCreated = CoreAppData.GetInstance.ConvertStringToDateFormat(item.EventCreated,Core.DateConstants.DateFormats.yyyymmddString);
                    }

                    // The offset grows by one per fetch, not by the page size, and it grows even
                    // when the page comes back empty; three fetches, for example, leave it at 3.
                    ArchivePostListOffset = ArchivePostListOffset + 1;
                    if (allArchivedPost.Count > 0)
                    {
                        CheckArchivedPostsList(allArchivedPost);
                    }
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }

                // The empty-state and loading flags are updated whether or not the device was
                // online; on an exception only the loading flags are reset.
                NoPostsVisibilityConditionCheck();
                ShowShimmer = IsInfiniteLoad = false;
            }
            catch (Exception ex)
            {
                ShowShimmer = IsInfiniteLoad = false;
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        /// <summary>
        /// GetArchivePostList increments the offset before calling this, so the offset test does
        /// not hold on that path; a null or empty list is what makes the first page replace the
        /// collection. On later pages each incoming post is appended only if no row has the same
        /// PostId. A page of ids 11 and 12 added to a list holding 10 and 11, for example, adds
        /// just 12.
        /// </summary>
        private void CheckArchivedPostsList(ObservableCollection<AllPostData> archivePostResult)
        {
            if (ArchivePostsList == null  ||  ArchivePostsList.Count == 0 || ArchivePostListOffset == 0)
            {
                ArchivePostsList = new ObservableCollection<AllPostData>(archivePostResult);
            }
            else
            {
                foreach (var archiveData in archivePostResult)
                {
                    var postCheck = ArchivePostsList.Where(x => x.PostId == archiveData.PostId).ToList();
                    if(postCheck.Count == 0)
                    {
                        ArchivePostsList.Add(archiveData);
                    }
                }
            }
        }
        public void NoPostsVisibilityConditionCheck()
        {
            if (ArchivePostsList == null || ArchivePostsList.Count == 0)
            {
                IsNoPostsVisible =  true;
            }
            else
            {
                IsNoPostsVisible = false;
            }
        }
        /// <summary>
        /// Sends a delete request (type 3) for every id in ArchiveSelectedPosts, taking the
        /// selection as it stands when the confirmation arrives. Success is decided by comparing
        /// the response message with the Success resource string; any other message, or an
        /// exception, shows the failure toast. IsBusy is reset in finally, so it is cleared on
        /// every path.
        /// </summary>
        public async Task DeleteSelectedPosts()
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    IsBusy = true;
                    int[] postIds = ArchiveSelectedPosts.Select(x => x.PostId).ToArray();
                    ArchiveDeletePostData postData = new ArchiveDeletePostData
                    {
                        wwid = CoreAppData.UserID, //it can also come from local db as AppData.UserID
                        type = 3,
                        postId = postIds
                    };
                    var response = await _servicesListBulletin.ArchiveOrDeletePosts(postData, "");
                    if (response.Response.Message == AppResources.Success)
                    {
                        ArchiveSuccess();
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
                // The empty-state check runs after a removal, so deleting the last row shows the
                // no-posts label.
                NoPostsVisibilityConditionCheck();
            }
            catch (Exception ex)
            {
                CoreAppData.GetInstance.InvokeToast(AppResources.DeleteNotSuccessText);
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Removes the deleted posts from the visible list by object equality, empties the
        /// selection, and hides the archive and edit menu items before showing the success toast.
        /// </summary>
        private void ArchiveSuccess()
        {
            foreach (var item in ArchiveSelectedPosts)
            {
                ArchivePostsList.Remove(item);
            }
            ArchiveSelectedPosts.Clear();
            ArchiveMenuItemVisible = EditItemVisible = false;
            CoreAppData.GetInstance.InvokeToast(AppResources.DeleteSelectedProjectsText);
        }
        /// <summary>
        /// Reports one read of the post. If the server answers with the Success message, it marks
        /// the matching row as read. The row is found by PostId rather than by index, so it is
        /// still found if the list changed in the meantime. The SelectedPost setter starts this on
        /// a background task.
        /// </summary>
        public async Task GetReadPost(int postId)
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    PostreadAction _PostreadAction = new PostreadAction
                    {
                        ReadPostId = postId,
                        IsReadCount = 1,
                        wwid = CoreAppData.UserID,
                    };

                    var ReadPost = await _servicesListBulletin.GetReadActionAsync(_PostreadAction, string.Empty);
                    // A null data payload counts as failure and leaves IsRead unchanged.
                    if (ReadPost.data != null && ReadPost.data.Message == AppResources.Success)
                    {
                        var selectedpost = ArchivePostsList.FirstOrDefault(x => x.PostId == postId);
                        if (selectedpost != null)
                        {
                            selectedpost.IsRead = true;
                        }
                    }
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
                IsBusy = false;
            }
        }
        /// <summary>
        /// This will load dummy placeholder data of three sets for shimmer
        /// </summary>
        public void LoadPlaceHolderData()
        {
            var samp = "xxxxxxxxxxxx";
            // Replaces the list with three shimmer rows, which the first-page fetch clears. They
            // share PostId 1 and set ShowShimmer, so the SelectedPost setter ignores taps on them.
            ArchivePostsList = new ObservableCollection<AllPostData>();
            for (int i = 0; i < 3; i++)
            {
                AllPostData data = new AllPostData
                {
                    ////Dynamic
                    Category = "Event",
                    Title = samp,
                    ShowShimmer = true,
                    CreatorImage = null,
                    Loacation = "",
                    Time = "",
                    //Should be static
                    Image = "image_placeholder.png",
                    Name = samp,
                    Description = "",
                    PostId = 1,
                    Displays = "",
                    EventCreated = "", //static too
                    EndingInList = new List<string>() { "", "Black" }
                };
                ArchivePostsList.Add(data);
            }
        }
    }
}
