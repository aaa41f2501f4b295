/*
 * Popup that reports a failed login and offers two buttons, each closing the popup; the retry
 * button then broadcasts "TryLoginAgain" for subscribers.
 */
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Resources;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginError : PopupPage
    {
        public LoginError(bool pwd)
        {
            InitializeComponent();
            // True selects the password-specific message; false selects the general login error
            // text.
            if (pwd)
            {
                LoginLabel.Text = AppResources.LoginPasswordError;
            }
            else
            {
                LoginLabel.Text = AppResources.LoginErrorBody;
            }
        }

        private async void CancelButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                await CoreAppData.GetInstance.RemovePopupPageMethod(false);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        private async void TryButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                await CoreAppData.GetInstance.RemovePopupPageMethod(false);
                // This is sent only after the popup has been removed; if removal throws, no retry
                // message goes out and the exception is passed to analytics instead.
                MessagingCenter.Send(this, "TryLoginAgain");
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
    }
}
