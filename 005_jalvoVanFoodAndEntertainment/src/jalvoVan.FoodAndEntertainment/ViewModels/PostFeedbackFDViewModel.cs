/*
 * Backs the feedback editor opened from the orders list. Any existing comment arrives under
 * "Messages" and prefills FeedbackDesc. Done navigates back with the edited text as "PostMessage",
 * which the orders list then posts. Cancel navigates back with no parameters, so nothing is
 * posted.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.ViewModels;
using jalvoVan.FoodAndEntertainment.Services;
using Prism.Navigation;
using Xamarin.Forms;

namespace jalvoVan.FoodAndEntertainment.ViewModels
{
    public class PostFeedbackFDViewModel : ViewModelBase
    {
        private string _feedbackDesc;
        public string FeedbackDesc
        {
            get => _feedbackDesc;
            set => SetProperty(ref _feedbackDesc, value);
        }

        public ICommand PostFeedbackCancelCommand { get; private set; }
        public ICommand PostFeedbackDoneCommand { get; private set; }


        /// <summary>
        /// Sets the page busy and wires the done and cancel commands. A setup failure clears busy
        /// and is logged.
        /// </summary>
        public PostFeedbackFDViewModel(INavigationService navigationService, IFoodAndDiningServices servicesListFoodandDining) : base(navigationService)
        {
            try
            {
                IsBusy = true;
                PostFeedbackDoneCommand = new Command(async () => await PostFeedbackAction());
                PostFeedbackCancelCommand = new Command(async () => await CloseFeedbackAction());
            }
            catch (Exception ex)
            {
                IsBusy = false;
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        private async Task CloseFeedbackAction()
        {
            await NavigationService.GoBackAsync();
        }

        /// <summary>
        /// FeedbackDesc is sent back as it stands, so it is null if nothing was prefilled or typed.
        /// </summary>
        private async Task PostFeedbackAction()
        {
            NavigationParameters navigationParam = new NavigationParameters();
            navigationParam.Add("PostMessage", FeedbackDesc);
            await NavigationService.GoBackAsync(navigationParam);
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Without the key, FeedbackDesc keeps its current value.
            if (parameters.ContainsKey("Messages"))
            {
                FeedbackDesc = parameters["Messages"] as string;
            }
        }
    }
}
