/*
 * Shows a confirmation popup whose text and button actions depend on a mode string given to the
 * constructor: confirm a building location, confirm logout, or, for any other value, a login error
 * offering retry or close. The constructor fills the labels and buttons once. The shared click
 * handler reads the same stored mode and the clicked button's ClassId to decide whether to
 * broadcast a MessagingCenter message, close the popup or exit the app.
 */
using jalvoVan.Core.Interfaces;
using jalvoVan.Core.Resources;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LogoutPopUp : PopupPage
    {
        /// <summary>
        /// Set once in the constructor and read again by Button_Clicked, so the text and the click
        /// behaviour branch on the same value.
        /// </summary>
        private string titleData;

        /// <summary>
        /// buildingName is used only in the "BuildingLocationPopup" mode.
        /// </summary>
        public LogoutPopUp(string title, string buildingName)
        {
            InitializeComponent();

            titleData = title;
            // Matching is exact, so a title such as "Logout" with a capital L falls through to the
            // error mode.
            if (titleData == "BuildingLocationPopup")
            {
                proceedButton.Text = AppResources.ProceedText;
                cancelButton.Text = AppResources.CancelText;
                warningLabel.Text = "";
                bodyLabel.Text = "Are you sure you want to set " + buildingName + " as your building location?";
            }
            else if (titleData == "logout")
            {
                proceedButton.Text = AppResources.ProceedText;
                cancelButton.Text = AppResources.CancelText;
                warningLabel.Text = AppResources.WarningLabel;
                bodyLabel.Text = AppResources.LogoutBody;
            }
            else
            {
                proceedButton.Text = AppResources.TryAgainLabel;
                cancelButton.Text = AppResources.CloseText;
                warningLabel.Text = "";
                bodyLabel.Text = "Something went wrong";
            }
        }

        /// <summary>
        /// A ClassId of "0" skips the message; any other ClassId, including null, sends it.
        /// </summary>
        private void Button_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (titleData == "BuildingLocationPopup")
                {
                    if ((sender as Button).ClassId != "0")
                    {                  
                        MessagingCenter.Send(this, "BuildingLocationMessage");
                    }
                    // PopAsync is not awaited, and the popup closes whether or not the message was
                    // sent.
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
                }
                else if (titleData == "logout")
                {
                    //Logout
                    if ((sender as Button).ClassId != "0")
                    {                        
                        MessagingCenter.Send(this, "LogoutFromIntelSmartCampus");
                    }

                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
                }
                else
                {
                    // In error mode neither branch closes the popup. ClassId "0" exits through the
                    // ICloseApplication dependency service, and nothing happens if no service is
                    // registered.
                    if ((sender as Button).ClassId != "0")
                    {
                        //try again to login                       
                        MessagingCenter.Send(this, "LoginErrorTryAgain");
                    }
                    else
                    {
                        //close application
                        DependencyService.Get<ICloseApplication>()?.ExitApplication();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a NullReferenceException when the sender is not a
                // Button, is passed to analytics and then swallowed.
                jalvoVan.Core.CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);

            }
        }
    }
}
