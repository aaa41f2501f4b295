/*
 * Backs a page that lists the user's food orders in two groups, upcoming and previous, each
 * fetched from IFoodAndDiningServices by user id, type, a limit of 10 and offset 0. The
 * constructor wires the commands and starts both fetches. Each fetch replaces its
 * ObservableCollection and sets the empty-state and visibility flags the view binds to. Feedback
 * is a round trip: PostFeedbackAction stores the tapped order in _selectedOrder and opens the
 * feedback page, whose "PostMessage" reply OnNavigatedTo posts against that same order before
 * reloading the previous list.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Resources;
using jalvoVan.Core.ViewModels;
using jalvoVan.FoodAndEntertainment.Models;
using jalvoVan.FoodAndEntertainment.Services;
using Newtonsoft.Json;
using Prism.Navigation;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace jalvoVan.FoodAndEntertainment.ViewModels
{
    public class MyOrdersListViewModel : ViewModelBase
    {
        private readonly IFoodAndDiningServices _servicesListFoodandDining;
        /// <summary>
        /// Starts as true, so the order button shows until the constructor applies the app data and
        /// guest rules.
        /// </summary>
        private bool _isFoodOrderButtonVisible = true;
        public bool IsFoodOrderButtonVisible
        {
            get => _isFoodOrderButtonVisible;
            // Like the list and empty-state setters, this one also sets IsBusy to false, so
            // assigning it ends the busy indicator as a side effect.
            set
            {
                _isFoodOrderButtonVisible = value;
                RaisePropertyChanged(nameof(IsFoodOrderButtonVisible));
                IsBusy = false;
            }
        }

        private bool _isNoOrdersPage;
        public bool IsNoOrdersPage
        {
            get => _isNoOrdersPage;
            set
            {
                _isNoOrdersPage = value;
                RaisePropertyChanged(nameof(IsNoOrdersPage));
                IsBusy = false;
            }
        }

        /// <summary>
        /// Each fetch replaces this collection with a new one instead of changing it in place, and
        /// the setter raises the change so the view rebinds.
        /// </summary>
        private ObservableCollection<MyOrderDetails> _upcomingOrdersList;
        public ObservableCollection<MyOrderDetails> UpcomingOrdersList
        {
            get => _upcomingOrdersList;
            set
            {
                _upcomingOrdersList = value;
                RaisePropertyChanged(nameof(UpcomingOrdersList));
                IsBusy = false;
            }
        }

        private ObservableCollection<MyOrderDetails> _previousOrdersList;
        public ObservableCollection<MyOrderDetails> PreviousOrdersList
        {
            get => _previousOrdersList;
            set
            {
                _previousOrdersList = value;
                RaisePropertyChanged(nameof(PreviousOrdersList));
                IsBusy = false;
            }
        }

        /// <summary>
        /// True when the previous-orders fetch returned no items, which makes the view show its
        /// empty-state text.
        /// </summary>
        private bool _noAppointmentsTextPrevious;
        public bool NoAppointmentsTextPrevious
        {
            get => _noAppointmentsTextPrevious;
            set
            {
                _noAppointmentsTextPrevious = value;
                RaisePropertyChanged(nameof(NoAppointmentsTextPrevious));
                IsBusy = false;
            }
        }

        private bool _noAppointmentsTextUpcoming;
        public bool NoAppointmentsTextUpcoming
        {
            get => _noAppointmentsTextUpcoming;
            set
            {
                _noAppointmentsTextUpcoming = value;
                RaisePropertyChanged(nameof(NoAppointmentsTextUpcoming));
                IsBusy = false;
            }
        }

        /// <summary>
        /// Bound to pull-to-refresh. Each fetch sets it back to false on every exit path: success,
        /// no network and exception.
        /// </summary>
        private bool _isRefreshingPreviousList = false;
        public bool IsRefreshingPreviousList
        {
            get => _isRefreshingPreviousList;
            set => SetProperty(ref _isRefreshingPreviousList, value);
        }


        private bool _isRefreshingUpcomingList = false;
        public bool IsRefreshingUpcomingList
        {
            get => _isRefreshingUpcomingList;
            set => SetProperty(ref _isRefreshingUpcomingList, value);
        }

        /// <summary>
        /// The order the user chose for feedback. OnNavigatedTo reads its OrderId when the feedback
        /// page returns, so PostFeedbackAction must have set it first.
        /// </summary>
        private MyOrderDetails _selectedOrder;

        public ICommand LikeCommand { get; private set; }
        public ICommand PostFeedbackCommand { get; private set; }
        public ICommand RefreshCommandPreviousAppointmentsList { get; private set; }
        public ICommand RefreshCommandUpcomingAppointmentsList { get; private set; }

        bool _IsUpcomingOrdersVisible;
        public bool IsUpcomingOrdersVisible
        {
            get => _IsUpcomingOrdersVisible;
            set
            {
                _IsUpcomingOrdersVisible = value;
                RaisePropertyChanged(nameof(IsUpcomingOrdersVisible));
            }
        }

        bool _IsPreviousOrdersVisible;
        public bool IsPreviousOrdersVisible
        {
            get => _IsPreviousOrdersVisible;
            set
            {
                _IsPreviousOrdersVisible = value;
                RaisePropertyChanged(nameof(IsPreviousOrdersVisible));
            }
        }

        public MyOrdersListViewModel(INavigationService navigationService, IFoodAndDiningServices servicesListFoodandDining) : base(navigationService)
        {

            try
            {
                _servicesListFoodandDining = servicesListFoodandDining;
                IsNoOrdersPage = false;
                IsUpcomingOrdersVisible = false;
                IsPreviousOrdersVisible = false;

                // The command parameter x is passed through: an order item for feedback and the
                // tapped Button for like.
                PostFeedbackCommand = new Xamarin.Forms.Command(async (x) => await PostFeedbackAction(x));
                LikeCommand = new Xamarin.Forms.Command(async (x) => await LikeAction(x));
                RefreshCommandUpcomingAppointmentsList = new Xamarin.Forms.Command(async () => await OrderListUpcoming());
                RefreshCommandPreviousAppointmentsList = new Xamarin.Forms.Command(async () => await OrderListPrevious());
                IsBusy = true;

                // Runs both fetches at the same time. The combined task is not awaited, so the
                // constructor goes on while the requests are still running.
                Task.WhenAll(OrderListUpcoming(), OrderListPrevious());

                IsFoodOrderButtonVisible = FoodAndDiningAppData.IsOrderButtonVisible;
                // Guests never see the order button, whatever the app data says.
                if (CoreAppData.IsGuest)
                {
                    IsFoodOrderButtonVisible = false;
                }
            }
            catch (Exception ex)
            {
                // Any failure during setup is logged and the busy state is cleared.
                AnalyticsSingleton.GetInstance.Analyze(ex);
                IsBusy = false;
            }
        }


        /// <summary>
        /// Fetches only when there is internet access. For a UserID of "123" the query is
        /// "wwid=123&amp;type=upcoming&amp;limit=10&amp;offset=0". Without access it only stops the
        /// refresh and busy indicators, so the current contents stay on screen.
        /// </summary>
        public async Task OrderListUpcoming()
        {
            try
            {

                var networkAccess = Connectivity.NetworkAccess;
                if (networkAccess == NetworkAccess.Internet)
                {
                    MyOrdersList myOrdersListResults = await _servicesListFoodandDining.GetOrdersListAsync("wwid=" + CoreAppData.UserID + "&type=upcoming&limit=10&offset=0", string.Empty);
                    UpcomingOrdersList = new ObservableCollection<MyOrderDetails>(myOrdersListResults.OrderList);
                    IsRefreshingUpcomingList = false;
                    // An empty result shows the no-orders text and hides the list; any other
                    // result does the opposite.
                    if (UpcomingOrdersList.Count == 0 || UpcomingOrdersList == null)
                    {
                        NoAppointmentsTextUpcoming = true;
                        IsUpcomingOrdersVisible = false;
                    }
                    else
                    {
                        NoAppointmentsTextUpcoming = false;
                        IsUpcomingOrdersVisible = true;
                    }
                    IsBusy = false;
                }
                else
                {
                    IsRefreshingUpcomingList = false;
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
                IsRefreshingUpcomingList = false;
                IsBusy = false;
            }
        }

        /// <summary>
        /// Works like OrderListUpcoming with type=previous, but it only updates
        /// NoAppointmentsTextPrevious and leaves IsPreviousOrdersVisible unchanged.
        /// </summary>
        public async Task OrderListPrevious()
        {
            try
            {
                var networkAccess = Connectivity.NetworkAccess;
                if (networkAccess == NetworkAccess.Internet)
                {
                    MyOrdersList myOrdersListResults = await _servicesListFoodandDining.GetOrdersListAsync("wwid=" + CoreAppData.UserID + "&type=previous&limit=10&offset=0", string.Empty);
                    PreviousOrdersList = new ObservableCollection<MyOrderDetails>(myOrdersListResults.OrderList);
                    IsRefreshingPreviousList = false;
                    Console.WriteLine("Prv data");
                    if (PreviousOrdersList.Count == 0 || PreviousOrdersList == null)
                    {
                        NoAppointmentsTextPrevious = true;
                    }
                    else
                    {
                        NoAppointmentsTextPrevious = false;
                    }
                    IsBusy = false;
                }
                else
                {
                    IsRefreshingPreviousList = false;
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
                IsRefreshingPreviousList = false;
                IsBusy = false;
            }
        }

        /// <summary>
        /// The sender is the Button that raised the command. Its ClassId carries the appointment
        /// id, and the file name of its current image tells whether the order is already liked.
        /// </summary>
        public async Task LikeAction(object sender)
        {
            try
            {
                Button view = (Button)sender;
                // The like state depends on the image being a FileImageSource. Any other source
                // makes the cast return null, and the exception that follows is caught below.
                string imageType = (view.ImageSource as FileImageSource).File;
                // Only the outlined icon triggers a like. The icon is switched to the filled one
                // before the request, so a second tap does nothing.
                if (imageType == "blue_outlined_likes.png")
                {
                    view.ImageSource = "blue_likes.png";
                    PostFeedbackLike postFeedbackLike = new PostFeedbackLike()
                    {
                        FeedbackType = "fd",
                        FeedbackPostAppointmentId = view.ClassId,
                        FeedbackPostLiked = "1",
                        Wwid = CoreAppData.UserID
                    };
                    var results = await _servicesListFoodandDining.PostFeedbackLikeAsync(postFeedbackLike,string.Empty);
                    // The reply counts as success when its message equals the localized Success
                    // text, ignoring case.
                    var res = results.Message.ToLower() == AppResources.Success.ToLower();
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }

        }

        /// <summary>
        /// The sender is the order item. Its existing Comments go to the feedback page as
        /// "Messages" so the editor opens prefilled.
        /// </summary>
        public async Task PostFeedbackAction(object sender)
        {
            _selectedOrder = sender as MyOrderDetails;
            NavigationParameters navigationParam = new NavigationParameters();
            navigationParam.Add("Messages", _selectedOrder.Comments);
            await NavigationService.NavigateAsync(NavigationData.PostFeedbackFoodAndDiningPage, navigationParam);
        }

        /// <summary>
        /// The "PostMessage" key is present only when the feedback page returns through its done
        /// command. Cancelling returns without it and nothing is posted. All exceptions are caught
        /// here, so none escapes this async void handler.
        /// </summary>
        public override async void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            try
            {
                if (parameters.ContainsKey("PostMessage"))
                {
                    string postMessage = parameters["PostMessage"] as string;
                    PostFeedbackComment postFeedbackComment = new PostFeedbackComment()
                    {
                        FeedbackType = "fd",
                        FeedbackPostAppointmentId = _selectedOrder.OrderId.ToString(),
                        FeedbackPostDesc = postMessage,
                        Wwid = CoreAppData.UserID
                    };
                    var results = await _servicesListFoodandDining.PostFeedbackCommentAsync(postFeedbackComment,string.Empty);
                    var res = results.Message.ToLower() == AppResources.Success.ToLower();
                    // On success the previous list is reloaded so the new comment appears.
                    if (res)
                    {
                        await Task.WhenAll(OrderListPrevious());
                    }
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
    }
}
