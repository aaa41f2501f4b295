/*
 * Drives a bulletin board screen. It loads post categories and floors from IBulletinListServices,
 * shows them as tabs and floor filters, and pages posts in batches of ten into PostList. The
 * constructor starts the category load in the background: GetBulletinCategories stores the result
 * in BulletinAppData and calls GetCategories, which builds the tab list and then fetches floors.
 * Tab, floor and all-floors actions reset AllPostListOffset, show two shimmer placeholders and
 * call GetAllPostList. GetAllPostList replaces the list on the first page and merges later pages
 * by PostId. Selecting a post toggles its description and reports the post as read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using jalvoVan.Bulletin.Constants;
using jalvoVan.Bulletin.Models;
using jalvoVan.Bulletin.Services;
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.DateConstants;
using jalvoVan.Core.Models;
using jalvoVan.Core.Resources;
using jalvoVan.Core.ViewModels;
using Prism.Navigation;
using Prism.Services;
using System.Collections.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace jalvoVan.Bulletin.ViewModels
{
    public class BulletinHomeTabbedPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Page size, sent as the limit on every GetAllPostAsync request.
        /// </summary>
        const int _postLimit = 10;

        #region PrivateMembers
        bool _isNoPostsVisible;
        string _userName;

        readonly IBulletinListServices _servicesListBulletin;
        ObservableCollection<BulletinCategories> _categoriesPageList;
        ObservableCollection<AllPostData> _postList;
        ObservableCollection<FloorDetails> _floors;

        /// <summary>
        /// Backing store for SelectedCategory. CategorySelectedAction writes it directly, so that
        /// change raises no SelectedCategory notification. GetAllPostList sends its CategoryId, or
        /// 0 when it is null.
        /// </summary>
        public BulletinCategories _selectedCategory { get; set; }

        /// <summary>
        /// Counts pages, not posts. AllPostsValidation adds one per non-empty batch, and every
        /// filter change resets it to 0, which GetAllPostList treats as "replace the list". For
        /// example, after two batches of ten it is 2, not 20.
        /// </summary>
        public int AllPostListOffset { get; set; }

        /// <summary>
        /// Only AllPostsValidation sets it true, and only when a batch had posts. Each
        /// GetAllPostList resets it to false first, so paging stops after the first empty batch, an
        /// offline attempt or a failed request.
        /// </summary>
        public bool NextPageData { get; set; }

        #endregion

        #region public Members

        public bool IsNoPostsVisible
        {
            set { _isNoPostsVisible = value; RaisePropertyChanged(nameof(IsNoPostsVisible)); }
            get { return _isNoPostsVisible; }
        }

        public bool IsFloatingButtonVisible
        {
            set { _IsFloatingButtonVisible = value; RaisePropertyChanged(nameof(IsFloatingButtonVisible)); }
            get { return _IsFloatingButtonVisible; }
        }

        public string UserName
        {
            get
            {
                return _userName;
            }

            set
            {
                _userName = value;
                RaisePropertyChanged(nameof(UserName));
            }
        }

        public ObservableCollection<BulletinCategories> CategoriesPageList
        {
            get
            {
                return _categoriesPageList;
            }
            set
            {
                SetProperty(ref _categoriesPageList, value);
            }
        }

        public ObservableCollection<AllPostData> PostList
        {
            get { return _postList; }
            set { _postList = value; RaisePropertyChanged(nameof(PostList)); }
        }

        public ObservableCollection<FloorDetails> Floors
        {
            set
            {
                _floors = value;
                RaisePropertyChanged(nameof(Floors));
            }
            get
            {
                return _floors;
            }
        }

        public BulletinCategories SelectedCategory
        {
            get
            {
                return _selectedCategory;
            }

            set
            {
                _selectedCategory = value;
                RaisePropertyChanged(nameof(SelectedCategory));
            }
        }

        AllPostData _selectedPost;

        public AllPostData SelectedPost
        {
            set
            {
                _selectedPost = value;
                // The index is taken before PostSelectedAction runs, because that method sets
                // SelectedPost back to null. Setting null re-enters this setter, and the check
                // below skips that pass, so the same post can be tapped again.
                var index = PostList.IndexOf(value);
                RaisePropertyChanged(nameof(SelectedPost));

                // Shimmer placeholders are ignored, so taps during loading do nothing.
                if (_selectedPost != null && !_selectedPost.ShowShimmer)
                {
                    PostSelectedAction(index);
                    // The read report runs on a background task. IsRead only flips when the server
                    // answers with success, so an unread post is reported again on its next tap
                    // until that happens.
                    if (!PostList[index].IsRead)
                        Task.Run(async () => await GetReadPost(PostList[index].PostId));
                }
            }
            get { return _selectedPost; }
        }

        bool _myPostPopupVisible;

        public bool MyPostPopupVisible
        {
            set { _myPostPopupVisible = value; RaisePropertyChanged(nameof(MyPostPopupVisible)); }
            get { return _myPostPopupVisible; }
        }

        /// <summary>
        /// Toggles the tapped post's IsDescription and refreshes the list in a way that depends on
        /// the platform, then clears SelectedPost. On any other platform the switch matches no
        /// case, so nothing changes and the selection stays set.
        /// </summary>
        void PostSelectedAction(int index)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    // Copies the same post objects into a new collection. Assigning a new instance
                    // raises the PostList notification, so the bound list is rebuilt. The old
                    // collection is cleared first; the copy is a separate collection, so clearing
                    // the old one does not empty it.
                    var archieveListCopyData = new ObservableCollection<AllPostData>();
                    foreach (var post in PostList)
                    {
                        if (post.PostId == SelectedPost.PostId)
                            post.IsDescription = !SelectedPost.IsDescription;
                        archieveListCopyData.Add(post);
                    }

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        PostList.Clear();
                        PostList = archieveListCopyData;
                    });

                    SelectedPost = null;
                    break;
                case Device.Android:
                    SelectedPost.IsDescription = !SelectedPost.IsDescription;
                    SelectedPost = null;
                    break;
                case Device.UWP:
                    SelectedPost.IsDescription = !SelectedPost.IsDescription;
                    // Reassigning the slot makes the ObservableCollection raise a Replace change
                    // for that one item.
                    PostList[index] = SelectedPost;
                    SelectedPost = null;
                    break;
            }
        }

        string _eventCreatedDate;

        public string EventCreatedDate
        {
            set
            {
                SetProperty(ref _eventCreatedDate, value);
            }
            get
            {
                return _eventCreatedDate;
            }
        }

        bool _IsFloorFilterVisible;

        public bool IsFloorFilterVisible
        {
            get
            {

                return _IsFloorFilterVisible;
            }
            // When public displays are disabled, the value is forced to false whatever is
            // assigned. The empty-state logic in GetAllPostList then always picks
            // IsNoPostsVisible.
            set
            {
                if (BulletinAppData.IsPublicDisplaysEnabled)
                    SetProperty(ref _IsFloorFilterVisible, value);
                else
                    SetProperty(ref _IsFloorFilterVisible, false);
            }
        }

        /// <summary>
        /// This is the variant of the empty message that is shown while the floor filter bar is
        /// visible.
        /// </summary>
        bool _IsNoPostsVisibleWithFilter;

        public bool IsNoPostsVisibleWithFilter
        {
            get
            {
                return _IsNoPostsVisibleWithFilter;
            }
            set
            {
                _IsNoPostsVisibleWithFilter = value;
                RaisePropertyChanged(nameof(IsNoPostsVisibleWithFilter));
            }
        }

        bool _isAllFloorsSelected;

        public bool IsAllFloorsSelected
        {
            get
            {
                return _isAllFloorsSelected;
            }
            set
            {
                _isAllFloorsSelected = value;
                RaisePropertyChanged(nameof(IsAllFloorsSelected));
            }
        }

        /// <summary>
        /// Block status from the last GetAllPostAsync response. It is false until the first
        /// response arrives, and GoToCreatePost checks it.
        /// </summary>
        bool IAmBlocked;

        #endregion

        #region Commands

        public ICommand FloorSelected { set; get; }

        public ICommand LoadMoreItemCommand { set; get; }

        public ICommand CategorySelected { set; get; }

        public ICommand MyPostSelectedCommand { set; get; }

        public ICommand CreatePostCommand { set; get; }

        public ICommand ImagePopUpCommand { set; get; }

        public ICommand AllFloorsSelectedCommand { set; get; }

        #endregion

        public BulletinHomeTabbedPageViewModel(INavigationService navigationService, IPageDialogService dialogService,
           IBulletinListServices servicesListBulletin) : base(navigationService)
        {
            // The floor filter starts hidden. Only GetAllPostList turns it on, once a post is
            // shown.
            IsFloorFilterVisible = false;
            IsNoPostsVisibleWithFilter = false;

            _servicesListBulletin = servicesListBulletin;


            FloorSelected = new Command<FloorDetails>(FloorSelectedAction);
            LoadMoreItemCommand = new Command(() => LoadMoreItemsAction());
            CategorySelected = new Command<BulletinCategories>(CategorySelectedAction);
            CreatePostCommand = new Command(async () => await GoToCreatePost());
            ImagePopUpCommand = new Command(async (x) => await ImageSelectedAction(x));
            AllFloorsSelectedCommand = new Command(AllFloorsSelectedAction);

            UserName = AppResources.HiText + CoreAppData.UserName;

            // Not awaited. The constructor returns before categories and floors arrive, and both
            // finish on a background thread.
            Task.Run(async () =>
                {
                    await GetBulletinCategories();
                });
            CoreAppData.CreatingPostFrom = AppResources.AllPostCheckLabel;
            IsAllFloorsSelected = true;

            // Guests get no create-post button.
            IsFloatingButtonVisible = CoreAppData.IsGuest ? false : true;
        }

        #region Methods
        /// <summary>
        /// items stays null when the device is offline or the call throws, and it is still written
        /// to BulletinAppData. A failed load therefore clears earlier categories, and GetCategories
        /// then builds no tabs and fetches no floors.
        /// </summary>
        public async Task GetBulletinCategories()
        {
            List<BulletinCategories> items = null;

            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    var data = await _servicesListBulletin.GetBulletinCategoriesAsync(string.Empty, string.Empty);
                    items = new List<BulletinCategories>(data.CategoriesList);
                }
                else
                    CoreAppData.GetInstance.NoConnectivityAlert();
            }
            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
            }

            BulletinAppData.GetInstance.Categories = items;
            await GetCategories();
        }

        /// <summary>
        /// Checks happen in order: the block flag first, then the active post count against the
        /// maximum. Only then does it navigate, with IsPostEdit false so the page creates a post
        /// rather than editing one.
        /// </summary>
        public async Task GoToCreatePost()
        {
            if (IAmBlocked)
                CoreAppData.GetInstance.GenericAlert(AppResources.BlockedHeader, AppResources.YouHaveBeenBlockedToPost);
            else
            {
                try
                {
                    if (BulletinAppData.GetInstance.MyActivePostsCount < BulletinAppData.GetInstance.MaxPostCount)
                    {
                        BulletinAppData.GetInstance.IsPostEdit = false;
                        var nav = new NavigationParameters();
                        nav.Add(StringConstants.AddPost, null);
                        CoreAppData.CreatingPostFrom = AppResources.AllPostCheckLabel;
                        await NavigationService.NavigateAsync(NavigationData.BulletinCreatePostPage, nav);
                    }
                    else
                        CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.ExceededPostLimitText);
                }
                catch (Exception e)
                {
                    AnalyticsSingleton.GetInstance.Analyze(e);
                }
            }
        }

        /// <summary>
        /// Unselected tabs carry CategoriesSelectedTabColor and the selected tab carries
        /// WhiteClolor, so the color doubles as "not yet selected". Tapping the current tab does
        /// nothing. The "All" tab starts white, so it counts as selected at startup.
        /// </summary>
        public void CategorySelectedAction(BulletinCategories obj)
        {
            IsNoPostsVisible = false;
            IsNoPostsVisibleWithFilter = false;
            if (obj.SelectedTabColor == StringConstants.CategoriesSelectedTabColor) LoadPlaceHolderData();
            if (obj.SelectedTabColor == StringConstants.CategoriesSelectedTabColor)
            {
                // The "All" tab is not in BulletinAppData.Categories, so the lookup by name yields
                // null and GetAllPostList sends category 0. If Categories is null, the previous
                // category is kept.
                if (BulletinAppData.GetInstance.Categories != null)
                    _selectedCategory = BulletinAppData.GetInstance.Categories.FirstOrDefault(x => x.Name.Equals(obj.Name));

                for (var counter = 0; counter < CategoriesPageList.Count; counter++)
                {
                    var data = CategoriesPageList[counter];
                    if (obj.Name == data.Name)
                    {
                        data.SelectedColorr = StringConstants.WhiteClolor;
                        data.SelectedTabColor = StringConstants.WhiteClolor;
                        AllPostListOffset = 0;
                        if (PostList != null)
                            PostList.Clear();

                        // Both loads start here, and Task.WhenAll is not awaited, so this returns
                        // before they finish. GetAllPostList reads the selected floors before its
                        // first await, and GetFloors only replaces Floors later, when its reply
                        // arrives.
                        var task1 = GetFloors();

                        var task2 = GetAllPostList();

                        Task.WhenAll(task1, task2);
                    }
                    else
                    {
                        data.SelectedColorr = StringConstants.TransparentColor;
                        data.SelectedTabColor = StringConstants.CategoriesSelectedTabColor;
                    }
                }
            }


        }

        public void LoadMoreItemsAction()
        {
            // Shows the load indicator while the next page is requested.
            IsInfiniteLoad = true;
            if (NextPageData)
            {
                Task task2 = GetAllPostList();
                Task.WhenAll(task2);
            }
            // GetAllPostList resets NextPageData to false before its first await. So this usually
            // hides the indicator as soon as the request starts, and hides it at once when there
            // is no next page.
            IsInfiniteLoad = NextPageData;

        }

        /// <summary>
        /// Floors toggle independently, so several can be selected at once, and GetSelectedFloors
        /// joins their names. Deselecting the last one leaves an empty filter, which GetAllPostList
        /// turns back into IsAllFloorsSelected.
        /// </summary>
        public void FloorSelectedAction(FloorDetails floor)
        {
            if (floor != null)
            {
                try
                {
                    IsAllFloorsSelected = false;

                    floor.IsSelectedImage = !floor.IsSelectedImage;
                    AllPostListOffset = 0;
                    if (PostList != null)
                        PostList.Clear();

                    IsNoPostsVisible = false;
                    IsNoPostsVisibleWithFilter = false;
                    LoadPlaceHolderData();
                    Task task2 = GetAllPostList();
                    Task.WhenAll(task2);
                }
                catch (Exception e)
                {
                    AnalyticsSingleton.GetInstance.Analyze(e);
                }
            }
        }

        /// <summary>
        /// The placeholder name matches the image LoadPlaceHolderData gives shimmer posts, so
        /// tapping a placeholder's image opens nothing. Any other value is passed on as the
        /// ImageUrl parameter.
        /// </summary>
        async Task ImageSelectedAction(object allPostData)
        {
            if (allPostData.ToString() != "image_placeholder.png")
            {
                var navigationParam = new NavigationParameters();

                navigationParam.Add("ImageUrl", allPostData.ToString());
                await NavigationService.NavigateAsync(NavigationData.ImagePopupPage, navigationParam);
            }
        }

        public async Task GetCategories()
        {
            try
            {
                if (BulletinAppData.GetInstance.Categories != null)
                {
                    // The tab list is built on the main thread because it is bound to the UI. The
                    // floor load below does not wait for this block, so it may start first.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // "All" comes first, with CategoryId 0 and white colors that mark it as
                        // selected. It is followed only by categories whose IsEnable is 1.
                        CategoriesPageList = new ObservableCollection<BulletinCategories>();

                        CategoriesPageList.Add(new BulletinCategories
                        {
                            Name = AppResources.AllTest,
                            SelectedColorr = StringConstants.WhiteClolor,
                            SelectedTabColor = StringConstants.WhiteClolor,
                            CategoryId = 0,
                            IsSelected = false
                        });


                        foreach (var item in BulletinAppData.GetInstance.Categories)
                        {
                            if (item.IsEnable == 1)
                            {
                                CategoriesPageList.Add(item);
                            }
                        }

                        // The same collection instance is shared through
                        // BulletinAppData.CategoriesList.
                        BulletinAppData.GetInstance.CategoriesList = CategoriesPageList;
                    });

                    await GetFloors();
                }
            }
            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
        }

        public async Task GetFloors()
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    var data = await _servicesListBulletin.GetFloorListasync(string.Empty, string.Empty);

                    if (data.FloorList != null)
                    {
                        // Floors are sorted by FloorId, so the filter order does not depend on the
                        // order the server sends. If FloorList is null, the existing Floors stay.
                        var floors = new List<FloorDetails>(data.FloorList).OrderBy(f => f.FloorId).ToList();
                        Floors = new ObservableCollection<FloorDetails>(floors);
                    }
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
        }


        public async Task GetAllPostList()
        {
            NextPageData = false;
            var floors = GetSelectedFloors();
            // An empty string means no floor filter, for example after the last selected floor is
            // deselected, so the all-floors state is restored.
            if (floors == string.Empty)
                IsAllFloorsSelected = true;

            var requestId = 0;
            if (_selectedCategory != null)
                requestId = _selectedCategory.CategoryId;

            try
            {
                var networkAccess = Connectivity.NetworkAccess;
                var profiles = Connectivity.ConnectionProfiles;
                // Either reported internet access or a WiFi connection profile is enough to send
                // the request.
                if (networkAccess == NetworkAccess.Internet || profiles.Contains(ConnectionProfile.WiFi))
                {
                    var allPostBody = new AllPostBody
                    {
                        wwid = CoreAppData.UserID,
                        type = 0,
                        category = requestId,
                        floor = floors,
                        offset = AllPostListOffset,
                        limit = _postLimit
                    };

                    var data = await _servicesListBulletin.GetAllPostAsync(allPostBody, string.Empty);
                    IAmBlocked = data.BlockStatus;

                    // Offset 0 means the first page, so the list is cleared before merging, and
                    // that includes the shimmer placeholders.
                    if (AllPostListOffset == 0)
                        PostList?.Clear();


                    BulletinAppData.GetInstance.MyActivePostsCount = data.MyActivePostsCount;
                    var temp = new ObservableCollection<AllPostData>(data.Allpostlist);

                    foreach (var item in temp)
                    {
                        // Dates are reformatted in place before the items reach the list.
                        item.EventCreated = CoreAppData.GetInstance.ConvertStringToDateFormat(item.EventCreated,
                            DateFormats.yyyymmddString);
                    }

                    AllPostsValidation(temp);
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
                IsInfiniteLoad = false;

                // When nothing is listed, the filter variant of the empty message is used if the
                // filter bar is visible, and the plain one otherwise. Any post turns the filter
                // bar on (subject to its setter) and hides both messages.
                if (PostList == null || PostList.Count == 0)
                {
                    IsNoPostsVisible = !IsFloorFilterVisible;
                    IsNoPostsVisibleWithFilter = IsFloorFilterVisible;
                }
                else
                {
                    IsFloorFilterVisible = true;
                    IsNoPostsVisible = false;
                    IsNoPostsVisibleWithFilter = false;
                }
            }
            catch (Exception e)
            {
                // After a failure, NextPageData stays false from the reset above, so paging stops.
                // The list is left as it was, and only the load indicator is cleared.
                AnalyticsSingleton.GetInstance.Analyze(e);
                IsInfiniteLoad = false;
            }

        }

        /// <summary>
        /// Clears every floor toggle and reloads the first page with no floor filter.
        /// </summary>
        void AllFloorsSelectedAction()
        {
            if (Floors != null)
            {
                foreach (var floor in Floors)
                    floor.IsSelectedImage = false;
            }
            IsAllFloorsSelected = true;
            AllPostListOffset = 0;
            PostList.Clear();
            IsNoPostsVisible = false;
            IsNoPostsVisibleWithFilter = false;
            LoadPlaceHolderData();

            var task2 = GetAllPostList();

            Task.WhenAll(task2);
        }

        /// <summary>
        /// Appends only posts whose PostId is not listed yet; if PostList is null, the batch itself
        /// becomes the list. For example, with ids 1–10 listed and a batch of 9–18, only 11–18 are
        /// added, and the offset still advances by one. A null or empty batch changes nothing and
        /// leaves NextPageData false.
        /// </summary>
        public void AllPostsValidation(ObservableCollection<AllPostData> posts)
        {
            if (posts != null && posts.Count > 0)
            {
                if (PostList != null)
                {
                    foreach (var item in posts)
                    {
                        if (PostList.Where(x => x.PostId == item.PostId).ToList().Count == 0)
                            PostList.Add(item);
                    }
                }
                else
                    PostList = posts;

                NextPageData = true;

                AllPostListOffset += 1;
            }
        }

        /// <summary>
        /// Joins the names of the selected floors with commas. For example, floors "A" and "B"
        /// selected give "A,B". No selection, or no floors at all, gives an empty string.
        /// </summary>
        public string GetSelectedFloors()
        {
            var floorsStr = string.Empty;

            if (Floors != null && Floors.Count > 0)
            {
                var selectedFloors = Floors.Where(x => x.IsSelectedImage).ToList();

                if (selectedFloors != null)
                {
                    var selectedFloorsArray = selectedFloors.Select(x => x.FloorName).ToArray();
                    floorsStr = string.Join(",", selectedFloorsArray);

                }
            }

            return floorsStr;
        }

        /// <summary>
        /// Sends a read action for one post, called from the SelectedPost setter on a background
        /// task. Only when the reply's message equals AppResources.Success is the post flagged
        /// IsRead. The post is looked up by id because the list may have been replaced in the
        /// meantime.
        /// </summary>
        public async Task GetReadPost(int postId)
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    var postReadBody = new PostreadAction
                    {
                        ReadPostId = postId,
                        IsReadCount = 1,
                        wwid = CoreAppData.UserID,
                    };

                    var data = await _servicesListBulletin.GetReadActionAsync(postReadBody, string.Empty);

                    if (data.data != null && data.data.Message == AppResources.Success)
                    {
                        var post = PostList.FirstOrDefault(x => x.PostId == postId);
                        if (post != null)
                            post.IsRead = true;
                    }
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
        }

        /// <summary>
        /// Starts true; the constructor then hides the button for guests.
        /// </summary>
        bool _IsFloatingButtonVisible = true;

        BulletinCategories currentTabVm;

        /// <summary>
        /// Setting a tab marks it as the only IsSelected entry and then runs
        /// CategorySelectedAction. That action reloads posts only when the tab was not already the
        /// selected one.
        /// </summary>
        public BulletinCategories CurrentTabVm
        {
            get
            {
                return currentTabVm;
            }
            set
            {
                SetProperty(ref currentTabVm, value);
                SetSelection();
                CategorySelectedAction(currentTabVm);
            }
        }

        void SetSelection()
        {
            CategoriesPageList.ForEach(delegate (BulletinCategories vm)
            {
                vm.IsSelected = false;
            });

            CurrentTabVm.IsSelected = true;
        }

        #endregion

        #region Static Data
        /// <summary>
        /// Replaces PostList with two shimmer rows that show while posts load. Both use PostId 1,
        /// ShowShimmer true and the placeholder image, so SelectedPost and ImageSelectedAction
        /// ignore them. GetAllPostList removes them when a first-page reply arrives.
        /// </summary>
        public void LoadPlaceHolderData()
        {
            var loremIpsum = "xxxxxxxxxxxx";
            PostList = new ObservableCollection<AllPostData>();
            for (var x = 0; x < 2; x++)
            {
                var user = new AllPostData
                {
                    Category = loremIpsum,
                    Title = loremIpsum,
                    ShowShimmer = true,
                    CreatorImage = null,

                    Loacation = "",
                    Time = "",
                    Image = "image_placeholder.png",
                    Name = loremIpsum,
                    Description = "",
                    PostId = 1,
                    Displays = "",
                    EventCreated = "",

                    EndingInList = new List<string> { "", "Black" },
                };
                PostList.Add(user);
            }
        }
        #endregion
    }
}
