/*
 * Shows a popup that confirms deleting car information. Proceeding passes true to the caller's
 * callback and then closes the popup, while cancelling only closes it. The shared flag
 * CoreAppData.RgPluginWait is set while the popup is on screen. Errors in either button handler
 * are sent to analytics.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using jalvoVan.Core;
using jalvoVan.Core.Models;
using Prism.Navigation;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Resources;

namespace jalvoVan.ParkAndRide.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CancelPopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        private event Action<bool> Callback;

        public CancelPopupPage(Action<bool> callback)
        {
            InitializeComponent();
            Callback = callback;
            removeCarText.Text = "Your car information will be deleted.";
        }

        /// <summary>
        /// The handler is async void, so the try/catch is the only place its exceptions can be
        /// handled.
        /// </summary>
        private async void CancelCarCommand(object sender, EventArgs e)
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

        private async void ProceedCarCommand(object sender, EventArgs e)
        {
            try
            {
                // The callback runs before the popup is removed; if it throws, the popup stays
                // open.
                Callback(true);
                await CoreAppData.GetInstance.RemovePopupPageMethod(false);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            CoreAppData.RgPluginWait = true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Resets the flag set in OnAppearing, so it is true only while this popup is shown.
            CoreAppData.RgPluginWait = false;
        }
    }
}
