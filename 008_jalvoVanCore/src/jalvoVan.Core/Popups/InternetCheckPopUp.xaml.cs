/*
 * Popup page whose OK handler closes the topmost popup with animation. Any failure while closing
 * goes to the analytics logger instead of escaping the async void handler.
 */
using System;
using jalvoVan.Core.CustomException;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

namespace jalvoVan.Core.Popups
{
    public partial class InternetCheckPopUp : PopupPage
    {
        public InternetCheckPopUp()
        {
            InitializeComponent();
        }

        private async void OkayButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                await PopupNavigation.Instance.PopAsync(true);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
    }
}
