/*
 * Lets the user dismiss this compiled-XAML popup with its close button or the back button; both
 * paths go through the shared CoreAppData instance and send any exception to AnalyticsSingleton.
 */
using System;

using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using jalvoVan.Core.Resources;
using jalvoVan.Core;
using jalvoVan.Core.CustomException;

namespace jalvoVan.ParkAndRide.Views.DeskControl
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TemperaturePopUp : PopupPage
    {
        public TemperaturePopUp()
        {
            InitializeComponent();
        }

        /// <summary>
        /// As an async void handler, exceptions must be caught here because no caller can observe
        /// them.
        /// </summary>
        private async void CloseButton_Clicked(object sender, EventArgs e)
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

        protected override bool OnBackButtonPressed()
        {
            try
            {
                // This call is not awaited, so the catch sees only exceptions thrown before its
                // first await.
                CoreAppData.GetInstance.RemovePopupPageMethod(false);

            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }

            return base.OnBackButtonPressed();
        } 
    }
}
