/*
 * Backs a standalone page that shows either the terms of service or the privacy notes. Which one
 * is chosen from the Title navigation parameter once navigation completes, and the URL is built
 * from the building name and country ID. The busy indicator is raised on construction and when
 * navigating to the page. It is lowered by the WebViewNavigated command, a two-second timer or the
 * back button.
 */
using System;
using System.Timers;
using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Forms;

namespace jalvoVan.ViewModels
{
    public class TermsAndPrivacyPolicyViewModel : Core.ViewModels.ViewModelBase
    {
        #region Properites

        WebViewSource orderWebLink;
        bool isProgress;
        string webpageTitle;
        /// <summary>
        /// Shown only for the privacy notes.
        /// </summary>
        bool _isPrivacyMetaVisible;


        public WebViewSource OrderWebLink
        {
            get => orderWebLink;
            set
            {
                orderWebLink = value;
                RaisePropertyChanged(nameof(OrderWebLink));
            }
        }

        public bool IsProgress
        {
            get => isProgress;
            set
            {
                isProgress = value;
                RaisePropertyChanged(nameof(IsProgress));
            }
        }
        public string WebPageTitle
        {
            get { return webpageTitle; }
            set
            {
                webpageTitle = value;
                RaisePropertyChanged(nameof(WebPageTitle));
            }
        }

        public bool IsPrivacyMetaVisible
        {
            get { return _isPrivacyMetaVisible; }
            set
            {
                _isPrivacyMetaVisible = value;
                RaisePropertyChanged(nameof(IsPrivacyMetaVisible));
            }
        }

        #endregion

        #region ICommand
        public ICommand WebViewNavigated { get; private set; }
        public ICommand BackButtonCommand { get; private set; }

        #endregion

        ///<summary> 
        ///Constructor
        ///</summary>
        ///<param name="navigationService">Navigates between views</param>
        public TermsAndPrivacyPolicyViewModel(INavigationService navigationService) : base(navigationService)
        {
            IsBusy = true;
            IsPrivacyMetaVisible = false;
            WebViewNavigated = new Command(WebViewNavigatedAction);
            BackButtonCommand = new Command(BackButtonAction);
        }
        /// <summary>
        /// (For the back navigation)When  Backbutton is pressed, will call the GoBack() in navigation services. 
        /// </summary>
        public void BackButtonAction()
        {
            IsBusy = false;
            // The navigation task is not awaited, so the method returns before the page has gone.
            NavigationService.GoBackAsync();
        }
        public void WebViewNavigatedAction()
        {
            IsBusy = false;
        }
        /// <summary>
        /// Stops its own timer after the first tick, so the indicator is cleared once, two seconds
        /// after the URL was set.
        /// </summary>
        void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            IsBusy = false;
            (sender as Timer).Stop();
        }

        /// <summary>
        /// Shows the busy indicator while navigating to the page
        /// </summary>
        /// <param name="parameters"></param>
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            // Sets busy before the page appears; the base handler is not called here.
            IsBusy = true;
        }

        /// <summary>
        /// Write URL that is required to load based on what is the parameter
        /// </summary>
        /// <param name="parameters">To get title based on key. </param>
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            try
            {
                // Without a Title parameter no URL is set and no timer starts, so the indicator
                // stays up until WebViewNavigated runs.
                if (parameters.ContainsKey("Title"))
                {
                    WebPageTitle = parameters["Title"] as string;
                    // Only an exact match with the TermsofService resource text picks the terms.
                    // Any other title, including null when the parameter is not a string, picks
                    // the privacy notes.
                    if (webpageTitle == Core.Resources.AppResources.TermsofService)
                    {
                        OrderWebLink = "https://terms.campus.example/SmartCampusTermsAndConditions_" +
                            Core.CoreAppData.BuildingName + "_" + Core.CoreAppData.CountryId;
                        IsPrivacyMetaVisible = false; 
                    }
                    else
                    {
                        IsPrivacyMetaVisible = true;
                        OrderWebLink = "https://terms.campus.example/SmartCampusPrivacyNotes_" +
                            Core.CoreAppData.BuildingName + "_" + Core.CoreAppData.CountryId;
                    }
                    // Fallback for when WebViewNavigated does not fire: the timer clears IsBusy
                    // after 2000 ms.
                    Timer timer = new Timer(2000);
                    timer.Elapsed += Timer_Elapsed;
                    timer.Start();                    
                }
            }
            catch (Exception ex)
            {
                // Errors while reading parameters or building the source are logged, and the page
                // is left without a document.
                Core.CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }        
    }
}
