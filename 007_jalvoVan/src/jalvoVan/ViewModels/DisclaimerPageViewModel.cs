/*
 * Drives the disclaimer screen: the agree button is enabled only while both the terms and privacy
 * items are toggled on. Accepting posts the answer with a timestamp to the server. On success the
 * answer is stored in CoreAppData; for a yes, the user ID is saved unless testUser is 1. The user
 * is then sent home if a building is already stored, or to building selection if not. Declining or
 * pressing back shows the exit popup without posting, and the two links open one shared page told
 * which text to show through a "Title" parameter.
 */
using jalvoVan.Core;
using jalvoVan.Core.Constants;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.DateConstants;
using jalvoVan.Core.Models;
using jalvoVan.Core.Resources;
using jalvoVan.Core.ViewModels;
using jalvoVan.Models;
using jalvoVan.Services;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace jalvoVan.ViewModels
{
    public class DisclaimerPageViewModel : ViewModelBase
    {
        private string _DisclaimerHeaderText;
        private string _DisclaimerBodyText;
        private readonly IMainServices _MainServices;
        private bool _isTermsSelected;
        private bool _isPrivacySelected;

        private bool _agreeEnabled;
        /// <summary>
        /// Bound to the agree button and recomputed on every EULASelectedCommand.
        /// </summary>
        public bool AgreeEnabled { get { return _agreeEnabled; } set { _agreeEnabled = value; RaisePropertyChanged(nameof(AgreeEnabled)); } }

        public bool IsTermsSelected { get { return _isTermsSelected; } set { _isTermsSelected = value; RaisePropertyChanged(nameof(IsTermsSelected)); } }

        public bool IsPrivacySelected { get { return _isPrivacySelected; } set { _isPrivacySelected = value; RaisePropertyChanged(nameof(IsPrivacySelected)); } }
        public string DisclaimerHeaderText { get { return _DisclaimerHeaderText; } set { _DisclaimerHeaderText = value; RaisePropertyChanged(nameof(DisclaimerHeaderText)); } }

        public string DisclaimerBodyText { get { return _DisclaimerBodyText; } set { _DisclaimerBodyText = value; RaisePropertyChanged(nameof(DisclaimerBodyText)); } }

        public ICommand AcceptDisclaimerCommand { get; set; }
        public ICommand DeclineDisclaimerCommand { get; set; }
        public ICommand TermsOfServiceClickCommand { get; set; }
        public ICommand PrivacyPolicyClickCommand { get; set; }
        public ICommand EULASelectedCommand { get; set; }


        public DisclaimerPageViewModel(INavigationService navigationService, IMainServices mainServices, IPageDialogService dialogService)
            : base(navigationService)
        {
            _MainServices = mainServices;
            DisclaimerHeaderText = "Hello, " + AppData.UserName;
            DisclaimerBodyText = AppResources.DisclaimerInfo;
            AcceptDisclaimerCommand = new Command(async () => await AcceptDisclaimer());
            DeclineDisclaimerCommand = new Command(async () => await DeclineDisclaimer());
            TermsOfServiceClickCommand = new Command(async () => await TermsOfServiceClickAction());
            PrivacyPolicyClickCommand = new Command(async () => await PrivacyPolicyClickAction());
            EULASelectedCommand = new Command<string>(EULASelectedAction);
        }

        /// <summary>
        /// Clears AgreeEnabled, toggles the flag whose label equals str, then re-enables only if
        /// both flags are true. For example, tapping terms (true, false) leaves it disabled, and
        /// tapping privacy then gives (true, true), which enables it. Tapping terms again gives
        /// (false, true) and disables it. A string matching neither label changes no flag but still
        /// recomputes.
        /// </summary>
        void EULASelectedAction(string str)
        {
            AgreeEnabled = false;
            if (str == AppResources.TermsofService)
            {
                IsTermsSelected = !IsTermsSelected;
            }
            if (str == AppResources.PrivacyPolicy)
            {
                IsPrivacySelected = !IsPrivacySelected;
            }
            if (IsTermsSelected && IsPrivacySelected)
            {
                AgreeEnabled = true;
            }
        }
        /// <summary>
        /// Failures are reported to analytics only, with no alert, and IsBusy is never set here.
        /// </summary>
        async Task AcceptOrRejectCall(string stringData)
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    var request = new DisclaimerData()
                    {
                        Wwid = CoreAppData.UserID,
                        TermsAccepted = stringData,
                        TermsAcceptedDate = DateTime.Now.ToString(DateFormats.FullDateString),
                    };
                    var data = await _MainServices.PostDisclaimerInfo(request);
                    if (data.Response.Code == HttpResponseCode.Instance.Success)
                    {
                        // Recorded only after the server reports success. Any value other than
                        // YesUpperCase is stored without navigating.
                        CoreAppData.IsTermsAccepted = stringData;
                        if (stringData == AppResources.YesUpperCase)
                        {
                            // When testUser is 1 the user ID is not written to Preferences.
                            if (CoreAppData.testUser != 1)
                            {
                                Xamarin.Essentials.Preferences.Set("UserID", AppData.UserID);
                            }
                            // An empty BuildingName means no building has been chosen yet, so
                            // building selection comes next instead of home.
                            if (CoreAppData.BuildingName != "")
                            {
                                await NavigationService.NavigateAsync(NavigationData.HomePageFullPath);
                            }
                            else
                            {
                                await NavigationService.NavigateAsync(NavigationData.BuildingLocationsPageFullPath);
                            }
                        }
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert(string.Empty, AppResources.SomethingWentWrongText, AppResources.OkayText);
                    }
                }
                else
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        CoreAppData.GetInstance.NoConnectivityAlert();
                    });
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        private async Task AcceptDisclaimer()
        {
            await AcceptOrRejectCall(AppResources.YesUpperCase);
        }

        /// <summary>
        /// Declining posts nothing and shows the same exit popup as the back button.
        /// </summary>
        private async Task DeclineDisclaimer()
        {
            try
            {
                Core.Popups.ExitAppPopUp popuppage = new Core.Popups.ExitAppPopUp(AppResources.DisclaimerText);
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(popuppage);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }

        }
        /// <summary>
        /// Both link commands open TermsAndPrivacyPolicyPage, and the "Title" parameter tells that
        /// page which document was requested.
        /// </summary>
        private async Task TermsOfServiceClickAction()
        {
            NavigationParameters navparam = new NavigationParameters();
            navparam.Add("Title", AppResources.TermsofService);
            await NavigationService.NavigateAsync(NavigationData.TermsAndPrivacyPolicyPage, navparam);
        }

        private async Task PrivacyPolicyClickAction()
        {
            NavigationParameters navparam = new NavigationParameters();
            navparam.Add("Title", AppResources.PrivacyPolicy);
            await NavigationService.NavigateAsync(NavigationData.TermsAndPrivacyPolicyPage, navparam);
        }

        /// <summary>
        /// PushAsync is not awaited, so the catch handles only exceptions thrown while creating or
        /// starting the popup.
        /// </summary>
        public void BackButtonPressed()
        {
            try
            {
                Core.Popups.ExitAppPopUp popuppage = new Core.Popups.ExitAppPopUp(AppResources.DisclaimerText);
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(popuppage);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
    }
}
