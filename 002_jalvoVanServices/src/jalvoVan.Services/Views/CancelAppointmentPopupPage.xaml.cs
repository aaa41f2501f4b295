/*
 * Shows a confirmation popup whose wording depends on whether the given module string matches the
 * service resource text. The decline handler only dismisses the popup, while the proceed handler
 * reports true to the caller's callback and then dismisses it. Exceptions in either handler go to
 * analytics.
 */
using System;
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Services.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CancelAppointmentPopupPage
    {
        /// <summary>
        /// CancelText fills both service-mode labels, so "request" gives "Cancel request?". Any
        /// other moduleString shows fixed delete wording and ignores CancelText and isHome.
        /// </summary>
        public CancelAppointmentPopupPage(string moduleString, bool isHome, Action<bool> callback, string CancelText = "appointment")
        {
            InitializeComponent();
            Callback = callback;
            if (moduleString == AppResources.Service_Text)
            {
                cancelappointmentText.Text = "This action will cancel your " + CancelText + " and can’t be undone.";
                labelText.Text = "Cancel " + CancelText + "?";
            }
            else
            {
                cancelappointmentText.Text = "Your service request and all its details will be permanently deleted.";
                labelText.Text = "Delete request?";
            }
        }
        /// <summary>
        /// Only ever raised with true; declining never invokes it.
        /// </summary>
        private event Action<bool> Callback;

        private async void CancelAppointmentCommand(object sender, EventArgs e)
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
        private async void ProceedAppointmentCommand(object sender, EventArgs e)
        {
            try
            {
                // Runs before dismissal, so a null or throwing callback skips removal and only
                // reaches analytics.
                Callback.Invoke(true);
                await CoreAppData.GetInstance.RemovePopupPageMethod(true);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
    }
}
