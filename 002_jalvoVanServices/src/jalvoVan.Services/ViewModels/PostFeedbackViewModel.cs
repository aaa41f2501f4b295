/*
 * Edits a feedback text and returns it to the previous page. On arrival the text is prefilled from
 * the "Message" parameter. Done goes back with the text under "PostMessage", while Cancel and
 * GoBack go back with no parameters.
 */
using jalvoVan.Core.CustomException;
using jalvoVan.Services.Models;
using jalvoVan.Services.Services;
using Prism.Navigation;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Services.ViewModels
{
    public class PostFeedbackViewModel : Core.ViewModels.ViewModelBase
    {
        #region Private variables


        #endregion

        #region Public Properties
        string feedbackDesc;
        public string FeedbackDesc
        {
            get { return feedbackDesc; }
            set { SetProperty(ref feedbackDesc, value); }
        }
        public ICommand PostFeedbackCancelCommand { get; private set; }
        public ICommand PostFeedbackDoneCommand { get; private set; }

        #endregion

        #region Commands


        #endregion

        #region Constructor
        public PostFeedbackViewModel(INavigationService navigationService, IServicesListService servicesListService) : base(navigationService)
        {
            try
            {
                PostFeedbackCancelCommand = new Command(async () => await CloseFeedbackAction());
                // Done returns whatever FeedbackDesc holds, including null or empty text, without
                // validating it.
                PostFeedbackDoneCommand = new Command(async () => await PostFeedbackAction());
            }
            catch (System.Exception es)
            {
                AnalyticsSingleton.GetInstance.Analyze(es);
            }
        }
        [ExcludeFromCodeCoverage]
        private async Task CloseFeedbackAction()
        {
            await NavigationService.GoBackAsync();
        }
        [ExcludeFromCodeCoverage]
        private async Task PostFeedbackAction()
        {
            NavigationParameters navigationParam = new NavigationParameters();
            // The page being returned to receives the text under "PostMessage", a different key
            // from the incoming "Message".
            navigationParam.Add("PostMessage", FeedbackDesc);
            await NavigationService.GoBackAsync(navigationParam);
        }

        #endregion

        #region Methods

        public void GoBack()
        {
            // Navigation is marshalled onto the UI thread, so GoBack returns before the back
            // navigation completes.
            Device.BeginInvokeOnMainThread(async () => await CloseFeedbackAction());
        }
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters.ContainsKey("Message"))
            {
                // The "as" cast gives null if the parameter is not a string, which clears the text
                // field.
                FeedbackDesc = parameters["Message"] as string;
            }
        }

        #endregion
    }
}
