/*
 * Drives a page listing the signed-in user's completed carpool rides and lets them like, comment
 * on, and block or unblock the other riders. Init loads the list through GetCarpoolCompletedRides,
 * which fetches from IParkAndRideServices only when the device reports internet access, and tags
 * every ride as a completed cell. Like, comment and block actions post through LikeOrCommentStatus
 * or BlockOrUnblockUser, which reload the whole list after a response instead of patching single
 * items. The comment popup spans two calls: CommentCommandAction stores the ride id in _id and
 * prefills CommentText, then ProceedCommandAction posts the trimmed text for that same id. IsBusy
 * keeps the row-level like and block commands from starting a second request while one is running.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Interfaces;
using jalvoVan.Core.Models;
using jalvoVan.Core.Resources;
using jalvoVan.ParkAndRide.Helpers;
using jalvoVan.ParkAndRide.Models.Carpool;
using jalvoVan.ParkAndRide.Services;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace jalvoVan.ParkAndRide.ViewModels.Carpool
{
    public class CarpoolCompletedViewModel : BaseMainViewModel
    {
        readonly IParkAndRideServices _parkAndRideServices;
        /// <summary>
        /// Set to true while CommentCommandAction fills the popup and cleared when it finishes, so
        /// a call arriving during that work is ignored.
        /// </summary>
        public bool CanNavigate { get; set; }
        /// <summary>
        /// Character counter shown under the comment box, rewritten by the CommentText setter; it
        /// starts at "0 / 50" to match an empty comment.
        /// </summary>
        private string _commentsTextLength = "0 / 50";
        public string CommentsTextLength
        {
            get { return _commentsTextLength; }
            set { SetProperty(ref _commentsTextLength, value);
                  RaisePropertyChanged("CommentsTextLength"); }
        }

        private string _commentText;
        public string CommentText
        {
            get { return _commentText; }
            set
            {
                SetProperty(ref _commentText, value);
                RaisePropertyChanged("CommentText");
                // A null comment leaves the counter as it was; any other value rewrites it, so
                // "hello" gives "5 / 50" and string.Empty gives "0 / 50".
                if(CommentText != null)
                {
                    CommentsTextLength = _commentText.Length.ToString() + " / 50";
                }
            }
        }

        private string _commentTitle;
        public string CommentTitle
        {
            get { return _commentTitle; }
            set
            {
                SetProperty(ref _commentTitle, value);
                RaisePropertyChanged("CommentTitle");
            }
        }

        private bool _commentPopUpVisible;
        public bool CommentPopUpVisible
        {
            get { return _commentPopUpVisible; }
            set { SetProperty(ref _commentPopUpVisible, value);
                  RaisePropertyChanged("CommentPopUpVisible"); }
        }

        /// <summary>
        /// Ride id captured when the comment popup opens and read later by ProceedCommandAction, so
        /// CommentCommandAction has to run before Proceed for the comment to reach the right ride.
        /// </summary>
        private int _id;

        private ObservableCollection<GetUserCarpoolCompletedData> _completedRides = new ObservableCollection<GetUserCarpoolCompletedData>();
        public ObservableCollection<GetUserCarpoolCompletedData> CompletedRides
        {
            get
            {
                return _completedRides;
            }
            set
            {
                SetProperty(ref _completedRides, value);
                RaisePropertyChanged("CompletedRides");
            }
        }

        public ICommand LikeCommand { get; set; }
        public ICommand CommentCommand { get; set; }
        public ICommand BlockUserCommand { get; set; }
        public ICommand PassengerLikeCommand { get; set; }
        public ICommand PassengerCommentCommand { get; set; }
        public ICommand PassengerBlockUserCommand { get; set; }
        public ICommand CloseCommand { get; set; }
        public ICommand ProceedCommand { get; set; }
        public ICommand CustomCreateCommuteCommand { get; private set; }
        public CarpoolCompletedViewModel(INavigationService navigationService,
                                         IParkAndRideServices parkAndRideServices,
                                         IPageDialogService pageDialogService) : base(navigationService, parkAndRideServices, pageDialogService)
        {
            _parkAndRideServices = parkAndRideServices;
            // Any exception while the commands are being created is sent to analytics, so later
            // command properties may stay null.
            try
            {
                LikeCommand = new Command<GetUserCarpoolCompletedData>(async (x) => await LikeCommandAction(x));
                CommentCommand = new Command<GetUserCarpoolCompletedData>(CommentCommandAction);
                BlockUserCommand = new Command<GetUserCarpoolCompletedData>(async (x) => await BlockUserCommandAction(x));
                // Passenger like and comment only show an alert with data the row already holds;
                // they do not call the service.
                PassengerLikeCommand = new Command<PassengerInformation>((x) => PassengerLikeCommandAction(x));
                PassengerCommentCommand = new Command<PassengerInformation>(PassengerCommentCommandAction);
                PassengerBlockUserCommand = new Command<PassengerInformation>(async (x) => await PassengerBlockUserCommandAction(x));
                ProceedCommand = new Command( async () => await ProceedCommandAction());
                // Closing the popup only hides it and leaves CommentText and _id in place, so the
                // next CommentCommandAction overwrites them.
                CloseCommand = new Command( () => { CommentPopUpVisible = false;});
                // Passes NavData.CarpoolCompletedPage to the inherited CreateCommuteCommandAction.
                CustomCreateCommuteCommand = new Command(async () => { await CreateCommuteCommandAction(NavData.CarpoolCompletedPage); });
            }
            catch(Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
        }
        /// <summary>
        /// GetCarpoolCompletedRides does not change IsBusy, so this method alone sets it for the
        /// load; if the load throws, the catch runs and IsBusy stays true.
        /// </summary>
        public async Task Init()
        {
            try
            {
                NoDataTextVisibility = false;
                // Helper.CarpoolMainView is assigned to the base class's MainView before the load
                // starts.
                MainView = Helper.CarpoolMainView;
                IsBusy = true;
                await GetCarpoolCompletedRides();
                IsBusy = false;
               
            }
            catch (Exception s)
            {
                AnalyticsSingleton.GetInstance.Analyze(s);
            }
        }
        public async Task LikeCommandAction(GetUserCarpoolCompletedData obj)
        {
            try
            {
                // Ignores taps while another like or block request is running.
                if (!IsBusy)
                {
                    IsBusy = true;
                    // Sends the opposite of the row's current state: Like 0 posts 1, and Like 1
                    // (or any other non-zero value) posts 0.
                    if (obj.Like == 0)
                    {
                        await LikeOrCommentStatus(true, string.Empty, obj.ID,1);
                    }
                    else
                    {
                        await LikeOrCommentStatus(true, string.Empty, obj.ID,0);
                    }
                    // LikeOrCommentStatus already resets IsBusy when it finishes, so this
                    // assignment repeats a value that is already false.
                    IsBusy = false;
                }
            }
            catch(Exception s)
            {
                AnalyticsSingleton.GetInstance.Analyze(s);
            }
        }
        public void CommentCommandAction(GetUserCarpoolCompletedData obj)
        {
            try
            {
                if(!CanNavigate)
                {
                    CanNavigate = true;
                    CommentPopUpVisible = true;
                    // The popup itself holds no ride reference, so the id is kept here for
                    // ProceedCommandAction.
                    _id = obj.ID;
                    CommentText = obj.Comment;
                    // The title follows whether the ride already has a comment: none gives
                    // AddYourComment, existing text gives EditYourComment. The existing text stays
                    // in the box for editing.
                    if (string.IsNullOrEmpty(CommentText))
                    {
                        CommentTitle = AppResources.AddYourComment;
                    }
                    else
                    {
                        CommentTitle = AppResources.EditYourComment;
                    }
                    CanNavigate = false;
                }               
            }
            catch(Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
        }
        public async Task BlockUserCommandAction(GetUserCarpoolCompletedData obj)
        {
            try
            {
                if(!IsBusy)
                {
                    IsBusy = true;
                    // Picks the other party on the ride. When the user rode as driver
                    // (RideAsDriver 1), the passenger is the target. In every other case it is the
                    // driver.
                    if (obj.RideAsDriver == 1)
                    {
                        // Toggles the block: IsUserBlocked 0 sends status 1 to block, and any
                        // other value sends status 0 to unblock.
                        if (obj.IsUserBlocked == 0)
                        {
                            await BlockOrUnblockUser(obj.PassengerWwid, 1);
                        }
                        else
                        {
                            await BlockOrUnblockUser(obj.PassengerWwid, 0);
                        }
                    }
                    else
                    {
                        if (obj.IsUserBlocked == 0)
                        {
                            await BlockOrUnblockUser(obj.DriverWwid, 1);
                        }
                        else
                        {
                            await BlockOrUnblockUser(obj.DriverWwid, 0);
                        }
                    }
                    // BlockOrUnblockUser has already reset IsBusy on return, and it does so even
                    // when its own call fails.
                    IsBusy = false;                    
                }               
            }
            catch(Exception s)
            {
                AnalyticsSingleton.GetInstance.Analyze(s);
            }
        }

        public void PassengerLikeCommandAction(PassengerInformation obj)
        {
            try
            {
                // Only Like equal to 1 counts as liked. Any other value shows the "hasn't liked"
                // text after the passenger's name.
                if(obj.Like == 1)
                {
                    CoreAppData.GetInstance.GenericAlert(string.Empty, obj.PassengerName + AppResources.CarpoolLike);
                }
                else
                {
                    CoreAppData.GetInstance.GenericAlert(string.Empty, obj.PassengerName + AppResources.CapoolHasntLike);
                }
            }
            catch(Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
        }
        public void PassengerCommentCommandAction(PassengerInformation obj)
        {
            try
            {
                // Only IsCommentAvailable equal to 1 shows the comment, with "Comment by " and the
                // passenger name as the title. Any other value shows the no-comments message.
                if(obj.IsCommentAvailable == 1)
                {
                    CoreAppData.GetInstance.GenericAlert("Comment by " + obj.PassengerName, obj.Comment);
                }
                else
                {
                    CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.NoCommentsforRide);
                }               
            }
            catch(Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
        }
        /// <summary>
        /// Unlike BlockUserCommandAction, there is no IsBusy check here, so a tap sends a request
        /// even while another is running.
        /// </summary>
        public async Task PassengerBlockUserCommandAction(PassengerInformation obj)
        {
            try
            {
                if (obj.IsUserBlocked == 0)
                {
                    await BlockOrUnblockUser(obj.PassengerWwid, 1);
                }
                else
                {
                    await BlockOrUnblockUser(obj.PassengerWwid, 0);
                }
            }
            catch(Exception s)
            {
                AnalyticsSingleton.GetInstance.Analyze(s);
            }
        }
        public async Task ProceedCommandAction()
        {
            try
            {
                // Trimming first means a whitespace-only comment such as "   " becomes empty and
                // goes to the empty-comment alert branch.
                if(!string.IsNullOrEmpty(CommentText))
                {
                    CommentText = CommentText.Trim();
                }
                if (!string.IsNullOrEmpty(CommentText))
                {
                    CommentPopUpVisible = false;
                    // The like argument is not used on the comment path of LikeOrCommentStatus, so
                    // the 0 here has no effect.
                    await LikeOrCommentStatus(false, CommentText, _id,0);
                }
                else
                {
                    // The popup closes in both branches, so an empty entry dismisses it and shows
                    // an alert rather than keeping it open.
                    CommentPopUpVisible = false;
                    CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.EmptyComment);
                }
            }
            catch(Exception s)
            {
                AnalyticsSingleton.GetInstance.Analyze(s);
            }
        }

        public async Task GetCarpoolCompletedRides()
        {
            try
            {
                // When offline, the list is cleared so stale rides are not shown, and an alert is
                // raised. No request is made.
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    CarpoolCompletedModel carpoolCompletedModel = await _parkAndRideServices.GetCarpoolUserCompletedRides(CoreAppData.UserID);
                    // A null model or any Message other than Success leaves the current list and
                    // NoDataTextVisibility as they were.
                    if(carpoolCompletedModel != null && carpoolCompletedModel.Message == AppResources.Success)
                    {
                        CompletedRides = carpoolCompletedModel.Data;
                        foreach(var item in CompletedRides)
                        {
                            // Every fetched ride gets the completed cell type, whatever value the
                            // service sent.
                            item.CellType = AppResources.Completed_Text;
                        }
                        if(CompletedRides.Count > 0)
                        {
                            NoDataTextVisibility = false;
                            // On iOS the same items are copied into a new collection, which is
                            // assigned back so the bound list gets a new instance.
                            if(Device.RuntimePlatform == Device.iOS)
                            {
                                ObservableCollection<GetUserCarpoolCompletedData> carpoolCompleted = new ObservableCollection<GetUserCarpoolCompletedData>();
                                foreach(var item in CompletedRides)
                                {
                                    carpoolCompleted.Add(item);
                                }
                                CompletedRides = carpoolCompleted;
                            }
                        }
                        else
                        {
                            NoDataTextVisibility = true;
                        }
                    }
                }
                else
                {
                    CompletedRides.Clear();
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
            }
            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
                // The failure alert is posted to the main thread because this method may resume on
                // a background thread after the awaited service call.
                Device.BeginInvokeOnMainThread(() => { CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.FailedToFetch); });
            }
        }
        /// <summary>
        /// Posts either a like (isLike true, with like as the new value) or a comment (isLike
        /// false, with the comment text). On a Success reply it clears CommentText and reloads the
        /// list. IsBusy is set here and reset after the catch, so it ends false even when a request
        /// throws.
        /// </summary>
        public async Task LikeOrCommentStatus(bool isLike, string comment, int id, int like)
        {
            try
            {
                IsBusy = true;
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    UserInteractionModel carpoolResponseModel;
                    if (isLike)
                    {
                        UserInteractionModel userInteractionModel = new UserInteractionModel()
                        {
                            ID = id,
                            Wwid = CoreAppData.UserID,
                            Like = like,
                            Comment = string.Empty
                        };
                        carpoolResponseModel = await _parkAndRideServices.PostUserLikeAndCommentStatus(userInteractionModel, true);
                    }
                    else
                    {
                        UserInteractionModel userInteractionModel = new UserInteractionModel()
                        {
                            ID = id,
                            Wwid = CoreAppData.UserID,
                            Comment = comment
                        };
                        carpoolResponseModel = await _parkAndRideServices.PostUserLikeAndCommentStatus(userInteractionModel, false);
                    }
                    if (carpoolResponseModel != null)
                    {
                        // Clearing CommentText also resets the counter to "0 / 50" through its
                        // setter. A reply other than Success leaves both the text and the list
                        // unchanged.
                        if(carpoolResponseModel.Message == AppResources.Success)
                        {
                            CommentText = string.Empty;
                            await GetCarpoolCompletedRides();
                        }
                    }
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
            }
            catch(Exception s)
            {
                AnalyticsSingleton.GetInstance.Analyze(s);
            }
            // Sits outside the try, so it runs after both a normal finish and a caught exception.
            IsBusy = false; ;
        }
        /// <summary>
        /// Sends a block (status 1) or an unblock (status 0) of blockedUserWwid on behalf of the
        /// current user, then shows an alert that depends on the reply. A null blockedUserWwid
        /// throws here, and the catch sends the exception to analytics.
        /// </summary>
        public async Task BlockOrUnblockUser(string blockedUserWwid, int status)
        {
            try
            {
                IsBusy = true;
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    CarpoolBlockUserModel blockUserModel = new CarpoolBlockUserModel()
                    {
                        Wwid = CoreAppData.UserID,
                        BlockedUserWwid = blockedUserWwid.ToString(),
                        Status = status
                    };
                    var blockedUserModel = await _parkAndRideServices.PostBlockUser(blockUserModel);
                    if (blockedUserModel != null)
                    {
                        // A Conflict code shows the server's own message. Only a Success reply
                        // without Conflict shows the block or unblock confirmation.
                        if(blockedUserModel.Code == HttpResponseCode.Instance.Conflict)
                        {
                            CoreAppData.GetInstance.GenericAlert(string.Empty, blockedUserModel.Message);
                        }
                        else if(blockedUserModel.Message == AppResources.Success)
                        {
                            if(status == 0)
                            {
                                CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.UnblockedUser);
                            }
                            else
                            {
                                CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.BlockedUser);
                            }
                        }
                        // The list reloads after any non-null reply, including Conflict, so the
                        // row's blocked state matches the server. A null reply skips the reload.
                        await GetCarpoolCompletedRides();
                    }
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
            }
            catch (Exception s)
            {
                AnalyticsSingleton.GetInstance.Analyze(s);
            }
            IsBusy = false;
        }
        /// <summary>
        /// Replaces the list with five shimmer rows typed as Available. Each row carries the same
        /// filler title and no ride id. A later successful GetCarpoolCompletedRides replaces these
        /// rows with real data.
        /// </summary>
        public void LoadPlaceHolderData()
        {
            string message = "xxxxxxxxxx";
            CompletedRides = new ObservableCollection<GetUserCarpoolCompletedData>();
            for (int i = 0; i < 5; i++)
            {
                GetUserCarpoolCompletedData obj = new GetUserCarpoolCompletedData()
                {
                    Title = message,
                    CellType = AppResources.Available,
                    ShowShimmer = true
                };
                CompletedRides.Add(obj);
            }
        }
    }
}
