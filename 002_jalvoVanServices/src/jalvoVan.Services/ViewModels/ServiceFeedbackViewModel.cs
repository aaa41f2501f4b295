/*
 * Shows the feedback for the vendor service in AppData.VendorServiceId: a feedback count, a likes
 * count and a list of feedback entries. The constructor fills the list with placeholder rows, then
 * starts GetFeedbackList. It does not wait for that call to finish. When the service answers, the
 * placeholders are replaced by a new collection built from the first DataList entry. Any exception
 * in construction or loading goes to AnalyticsSingleton and is not rethrown.
 */
using System;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.ViewModels;
using jalvoVan.Services.Models;
using jalvoVan.Services.Services;
using Prism.Navigation;
using Prism.Services;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using jalvoVan.Core;

namespace jalvoVan.Services.ViewModels
{
    public class ServiceFeedbackViewModel : ViewModelBase
    {
        private readonly IServicesListService _servicesListService;
        private bool _noCommentsText;
        private ObservableCollection<FeedBackDataDetails> feedbackList;

        private string likesCount;

        public ObservableCollection<FeedBackDataDetails> FeedbackList
        {
            get => feedbackList;
            set
            {
                // Assigning a new collection also clears IsBusy, so both the placeholder load and
                // a successful fetch end the busy state.
                if (feedbackList != value)
                {
                    feedbackList = value;
                    RaisePropertyChanged("FeedbackList");
                    IsBusy = false;
                }
            }
        }

        public string LikesCount
        {
            get => likesCount;
            set => SetProperty(ref likesCount, value, "LikesCount");
        }

        private bool _isPageVisible;

        public bool IsPageVisible
        {
            get => _isPageVisible;
            set => SetProperty(ref _isPageVisible, value, "IsPageVisible");
        }

        private string feedbackCount;

        public string FeedbackCount
        {
            get => feedbackCount;
            set => SetProperty(ref feedbackCount, value, "FeedbackCount");
        }

        public bool NoCommentsText
        {
            get { return _noCommentsText; }
            set
            {
                if (_noCommentsText != value)
                {
                    _noCommentsText = value;
                    RaisePropertyChanged("NoCommentsText");
                }
            }
        }

        /// <summary>
        /// IsPageVisible becomes true as soon as GetFeedbackList reaches its first await, not when
        /// its data arrives.
        /// </summary>
        public ServiceFeedbackViewModel(INavigationService navigationService,
            IPageDialogService dialogService, IServicesListService servicesListService)
            : base(navigationService)
        {
            try
            {
                _servicesListService = servicesListService;
                IsPageVisible = false;
                LoadPlaceHolderData();
                // The task is not awaited, so placeholder rows stay visible until the fetch
                // replaces them.
                Task.WhenAll(GetFeedbackList());
                IsPageVisible = true;
            }
            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
        }

        public async Task GetFeedbackList()
        {
            try
            {
                IsBusy = true;
                // Without a network, FeedbackList keeps the placeholder rows and a connectivity
                // alert is shown.
                if (AppData.IsNetworkAvailable)
                {
                    string request = $"vendorServiceId={AppData.VendorServiceId}";
                    var result = await _servicesListService.GetServicesFeedbackListAsync(request, "");

                    // Only DataList[0] is read, so an empty DataList throws here and is logged by
                    // the catch below. The count is wrapped in parentheses, e.g. 7 becomes "(7)".
                    FeedbackCount = "("+result.DataList[0].feedbackCount+")";
                    LikesCount = result.DataList[0].likes;
                    FeedbackList = new ObservableCollection<FeedBackDataDetails>(result.DataList[0].FeedbackList);
                    // Drives the empty-comments message: true only when the server returned zero
                    // entries.
                    NoCommentsText = FeedbackList.Count == 0;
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
                // Runs after success, failure or no network, so the busy flag is always cleared.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Builds five shimmer rows with filler text for display while the real feedback loads.
        /// </summary>
        private void LoadPlaceHolderData()
        {
            const string ctValue = "xxxxxxxxxxx";
            FeedbackList = new ObservableCollection<FeedBackDataDetails>();
            for (int itr = 0; itr < 5; ++itr)
            {
                var item = new FeedBackDataDetails
                {
                    DispName = ctValue,
                    Desc = ctValue,
                    Date = ctValue,
                    ShowShimmer = true
                };
                FeedbackList.Add(item);
            }
        }
    }
}
