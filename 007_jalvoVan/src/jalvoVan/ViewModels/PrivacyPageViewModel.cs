/*
 * Shows the terms of service or the privacy notes inside the same page. Each action builds a URL
 * from the building name and country ID, then shows the web view and the busy indicator. The
 * indicator is cleared by whichever comes first: the WebViewNavigated command or a one-shot
 * two-second timer. Back navigation first hides the web view and leaves the page only when none is
 * shown.
 */
using System;
using System.Timers;
using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Forms;
using Task = System.Threading.Tasks.Task;

namespace jalvoVan.ViewModels
{
    public class PrivacyPageViewModel : Core.ViewModels.ViewModelBase
    {
        #region Properties

        WebViewSource orderWebLink;
        /// <summary>
        /// True while a document is on screen; GoBack and BackButtonAction close it by clearing
        /// this.
        /// </summary>
        bool termsWebView;
        /// <summary>
        /// True for the privacy notes, false for the terms of service.
        /// </summary>
        bool _isPrivacy;

        public WebViewSource OrderWebLink
        {
            get => orderWebLink;
            set
            {
                orderWebLink = value;
                RaisePropertyChanged(nameof(OrderWebLink));
            }
        }

        public bool TermsWebView
        {
            get => termsWebView;
            set
            {
                termsWebView = value;
                RaisePropertyChanged(nameof(TermsWebView));
            }
        }

        public bool IsPrivacy
        {
            get { return _isPrivacy; }
            set
            {
                _isPrivacy = value;
                RaisePropertyChanged(nameof(IsPrivacy));
            }
        }

        #endregion

        #region Command

        public ICommand BackButtonCommand { get; private set; }
        public ICommand TermsOfServiceCommand { get; private set; }
        public ICommand PrivacyPolicayCommand { get; private set; }
        public ICommand WebViewNavigated { get; private set; }
        #endregion

        ///<summary> 
        ///Constructor
        ///</summary>
        ///<param name="navigationService">Navigates between views</param>
        public PrivacyPageViewModel(INavigationService navigationService) 
            : base(navigationService)
        {
            TermsOfServiceCommand = new Command(TermsOfServiceAction);
            PrivacyPolicayCommand = new Command(PrivacyPolicayAction);
            BackButtonCommand = new Command(BackButtonAction);
            WebViewNavigated = new Command(WebViewNavigatedAction);
            IsPrivacy = false;
        }

        /// <summary>
        /// When the back button is pressed, hides the web view.
        /// </summary>
        public void BackButtonAction()
        {
            IsBusy = false;
            TermsWebView = false;
        }

        /// <summary>
        /// Display the url that contains info about terms of service
        /// </summary>
        public void TermsOfServiceAction()
        {
            IsBusy = true;
            TermsWebView = true;
            IsPrivacy = false;
            // The URL ends in the building name, an underscore and the country ID, so the document
            // shown depends on the current campus data.
            OrderWebLink = "https://terms.campus.example/SmartCampusTermsAndConditions_" + 
                Core.CoreAppData.BuildingName + "_" + Core.CoreAppData.CountryId;
            // System.Timers.Timer counts in milliseconds and raises Elapsed on a pool thread. A
            // new timer is created on each call, so rapid taps start several, and each stops
            // itself on its first tick.
            Timer timer = new Timer(2000);
            timer.Elapsed += Timer_Elapsed;
            timer.Start();
        }

        /// <summary>
        /// Display the url that contains info about private policy
        /// </summary>
        public void PrivacyPolicayAction()
        {
            IsBusy = true;
            TermsWebView = true;
            IsPrivacy = true;
            OrderWebLink = "https://terms.campus.example/SmartCampusPrivacyNotes_" +
                Core.CoreAppData.BuildingName + "_" + Core.CoreAppData.CountryId;
            Timer timer = new Timer(2000);
            timer.Elapsed += Timer_Elapsed;
            timer.Start();
        }
        void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Stopping the sender makes each timer fire once; the busy indicator is cleared even
            // if the page has not finished loading.
            IsBusy = false;
            (sender as Timer).Stop();
        }

        public void WebViewNavigatedAction()
        {
            IsBusy = false;
        }
        /// <summary>
        /// (For the back navigation) Hides the web view if shown, otherwise calls GoBackAsync() in navigation services. 
        /// </summary>
        public async Task GoBack()
        {
            // A shown document counts as one back step: the first back hides it, the second leaves
            // the page.
            if (TermsWebView)
            {
                TermsWebView = false;
            }
            else
            {
                await NavigationService.GoBackAsync();
            }
        }
    }
}
