/*
 * Shows a popup with an optional header and a body message; the button closes it, and closing it
 * sets CoreAppData.CanRun back to true.
 */
using System;

using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Resources;

namespace jalvoVan.Core.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GenericInfoPopUp : PopupPage
    {
        public GenericInfoPopUp(string header, string body)
        {
            InitializeComponent();

            // An empty header hides the label rather than leaving a blank row; a null header is
            // not empty, so it is still assigned.
            if (header != "")
            {
                headerLabel.Text = header;
            }
            else
            {
                headerLabel.IsVisible = false;
            }

            bodyLabel.Text = body;

            if (Device.RuntimePlatform == "UWP")
            {
                okayButton.Text = AppResources.CloseText;
            }
            else
            {
                okayButton.Text = AppResources.OkayText;
            }
        }

        private void OkayButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The returned task is not awaited, so this catch sees only exceptions thrown
                // during the call itself.
                PopupNavigation.Instance.PopAsync(true);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Runs however the popup is dismissed, not just by the button.
            CoreAppData.CanRun = true;
        }
    }
}
