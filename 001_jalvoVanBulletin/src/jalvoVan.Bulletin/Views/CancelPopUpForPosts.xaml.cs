/*
 * Confirms archiving a post from a popup. Cancelling only closes the popup. Proceeding closes it
 * and then navigates back with "DoArchiveProceed" set to "Proceed", which Prism passes to the page
 * being returned to. Both handlers send any exception to analytics rather than letting it escape
 * the async void method.
 */
using System;
using jalvoVan.Core.CustomException;
using Rg.Plugins.Popup.Pages;
using jalvoVan.Core;
using Prism.Navigation;
using jalvoVan.Core.Resources;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Bulletin.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CancelPopUpForPosts : PopupPage
    {
        /// <summary>
        /// Injected navigation service, used only by the proceed handler for its back navigation.
        /// </summary>
        INavigationService _navigationServiceobj;

        public CancelPopUpForPosts(INavigationService navigationService)
        {
            InitializeComponent();
            _navigationServiceobj = navigationService;
            removeCarText.Text = "This means your post won’t be shown anywhere. You’ll be able to restore it from the archive by posting again.";

        }
        async void CancelArchiveCommand(System.Object sender, System.EventArgs e)
        {
            try
            {
                await CoreAppData.GetInstance.RemovePopupPageMethod(true);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        async void ProceedArchiveCommand(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Removal is awaited before navigating back; if it throws, no navigation happens
                // and the exception is only logged.
                await CoreAppData.GetInstance.RemovePopupPageMethod(true);
                var navigationParams = new NavigationParameters();
                navigationParams.Add("DoArchiveProceed", "Proceed");
                await _navigationServiceobj.GoBackAsync(navigationParams);
              
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
    }
}
