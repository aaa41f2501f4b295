/*
 * Loads and shows feedback for one food item, whose name arrives as the "FoodName" navigation
 * parameter. OnNavigatedTo sets IsBusy and starts GetFeedbackList without awaiting it. That method
 * fetches up to 50 entries, fills FeedbackList, and sets NoCommentsText and IsFeedbackAvailable to
 * opposite values. Every path through GetFeedbackList clears IsBusy, and replacing FeedbackList
 * clears it as well.
 */
using jalvoVan.Core.CustomException;
using jalvoVan.Core.ViewModels;
using jalvoVan.FoodAndEntertainment.Models;
using jalvoVan.FoodAndEntertainment.Services;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace jalvoVan.FoodAndEntertainment.ViewModels
{
    /// <summary>
    /// Represents the Food And Dining Feedback View Model class.
    /// </summary>
    /// <seealso cref="ViewModelBase" />
    public class FoodAndDiningFeedbackViewModel : ViewModelBase
    {
        #region Private Fields
        private readonly IFoodAndDiningServices _servicesListFoodandDining;
        private bool _noCommentsText;
        private ObservableCollection<FeedBackDataDetails> _feedbackList;
        private bool _IsFeedbackAvailable;
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the no comments text.
        /// </summary>
        /// <value>
        /// The no comments text.
        /// </value>
        public bool NoCommentsText
        {
            get
            {
                return _noCommentsText;
            }
            set
            {
                if (_noCommentsText != value)
                {
                    _noCommentsText = value;
                    RaisePropertyChanged(nameof(NoCommentsText));
                }
            }
        }

        /// <summary>
        /// Gets or sets the feedback list.
        /// </summary>
        /// <value>
        /// The feedback list.
        /// </value>
        public ObservableCollection<FeedBackDataDetails> FeedbackList
        {
            get
            {
                return _feedbackList;
            }
            set
            {
                if (_feedbackList != value)
                {
                    _feedbackList = value;
                    RaisePropertyChanged(nameof(FeedbackList));
                    // Replacing the list also ends the busy state, so the loading indicator stops
                    // as soon as results are assigned.
                    IsBusy = false;
                }
            }
        }

        public bool IsFeedbackAvailable
        {
            get
            {
                return _IsFeedbackAvailable;
            }
            set
            {
                _IsFeedbackAvailable = value;
                RaisePropertyChanged(nameof(IsFeedbackAvailable));
            }
        }

        #endregion

        #region Public Command Properties
        public ICommand FeedbackCancelCommand { get; private set; }

        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FoodAndDiningFeedbackViewModel"/> class.
        /// </summary>
        /// <param name="navigationService">The navigation service.</param>
        /// <param name="servicesListFoodandDining">The services list foodand dining.</param>
        public FoodAndDiningFeedbackViewModel(INavigationService navigationService, IFoodAndDiningServices servicesListFoodandDining) : base(navigationService)
        {
            try
            {
                _servicesListFoodandDining = servicesListFoodandDining;
                // Starts false until a fetch returns at least one entry.
                IsFeedbackAvailable = false;

                FeedbackCancelCommand = new Command(async () => await FeedbackCancelAction());
            }
            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
            }


        }
        #endregion

        #region Feedback Cancel action
        /// <summary>
        /// Feedbacks the cancel action.
        /// </summary>        
        private async Task FeedbackCancelAction()
        {
            await NavigationService.GoBackAsync();
        }
        #endregion

        #region Get Feedback List
        /// <summary>
        /// Gets the list of feedback.
        /// </summary>                
        public async Task GetFeedbackList(string name)
        {
            try
            {
                #region Check Network Connection
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    // The query is built by concatenation; for a name "Pasta" it becomes
                    // "foodItem=Pasta&limit=50&offset=0", so only the first 50 entries are
                    // requested.
                    var _getFeedbackResponse = await _servicesListFoodandDining.GetFeedbackListAsync("foodItem=" + name + "&limit=50&offset=0", "");

                    // A new ObservableCollection is always a new instance, so the setter's change
                    // check passes and PropertyChanged fires; a null list in the response throws
                    // into the catch.
                    FeedbackList = new ObservableCollection<FeedBackDataDetails>(_getFeedbackResponse.FeedbackList);

                    // The two flags always end up opposite: NoCommentsText is set for an empty
                    // result, and IsFeedbackAvailable for a non-empty one.
                    if (FeedbackList.Count == 0 || FeedbackList == null)
                    {
                        NoCommentsText = true;

                        IsFeedbackAvailable = false;
                    }
                    else
                    {
                        NoCommentsText = false;

                        IsFeedbackAvailable = true;
                    }

                    IsBusy = false;
                }
                else
                {
                    // Offline, the page only stops being busy; no list is loaded, and the flags
                    // keep their values.
                    IsBusy = false;
                }
                #endregion
            }
            catch (Exception e)
            {
                // On failure, busy is cleared and the error logged; the list and flags keep their
                // previous values.
                IsBusy = false;
                AnalyticsSingleton.GetInstance.Analyze(e);
            }


        }
        #endregion

        #region OnNavigatedTo
        /// <summary>
        /// Called when the page is navigated to.
        /// </summary>
        /// <param name="parameters">The navigation parameters.</param>
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            try
            {
                if (parameters.ContainsKey("FoodName"))
                {
                    var allPostData = parameters["FoodName"] as string;

                    // Busy is set here, before the fetch starts, and is cleared inside
                    // GetFeedbackList.
                    IsBusy = true;

                    // Task.WhenAll on a single task just wraps it, and the result is discarded, so
                    // navigation doesn't wait for the fetch; GetFeedbackList catches its own
                    // exceptions.
                    _ = Task.WhenAll(GetFeedbackList(allPostData));
                }
            }
            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
        }
        #endregion
    }
}
