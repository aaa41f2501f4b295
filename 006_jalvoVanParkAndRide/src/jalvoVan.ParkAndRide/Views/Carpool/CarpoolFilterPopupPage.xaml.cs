/*
 * Works as a popup where each tap handler first awaits CoreAppData's RemovePopupPageMethod(false).
 * The two look-for handlers then navigate to NavData.LookForCarpool with a one-entry parameter
 * naming the chosen role. Every handler is async void, so each catches any exception and hands it
 * to AnalyticsSingleton rather than letting it escape.
 */
using jalvoVan.Core.CustomException;
using Prism.Navigation;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using jalvoVan.Core;
using jalvoVan.Services;
using jalvoVan.Core.Resources;

namespace jalvoVan.ParkAndRide.Views.Carpool
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CarpoolFilterPopupPage : PopupPage
    {
        /// <summary>
        /// Injected by the constructor and used only by the two look-for handlers.
        /// </summary>
        INavigationService _navigationServiceobj;
        public CarpoolFilterPopupPage(INavigationService navigationService)
        {
            InitializeComponent();
            _navigationServiceobj = navigationService;
        }

        #region RemoveFilterPopupPageMethod
        /// <summary>
        /// The button and the tap gesture run the same body: they only remove the popup and never
        /// navigate.
        /// </summary>
        private async void Button_Clicked(object sender, EventArgs e)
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

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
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
        private async void LookForDriver_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Removal is awaited before navigating. If it throws, the navigation below is
                // skipped and the exception goes to Analyze.
                await CoreAppData.GetInstance.RemovePopupPageMethod(false);

                NavigationParameters navigationParams = new NavigationParameters();
                // The driver and passenger handlers differ only in this parameter, whose key and
                // value are the same string.
                navigationParams.Add("LookForDriver", "LookForDriver");

                await _navigationServiceobj.NavigateAsync(NavData.LookForCarpool, navigationParams);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        private async void LookForPassenger_Tapped(object sender, EventArgs e)
        {
            try
            {
                await CoreAppData.GetInstance.RemovePopupPageMethod(false);

                NavigationParameters navigationParams = new NavigationParameters();
                // Same steps as LookForDriver_Tapped, with the passenger key and value.
                navigationParams.Add("LookForPassenger", "LookForPassenger");

                await _navigationServiceobj.NavigateAsync(NavData.LookForCarpool, navigationParams);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        #endregion

    }
}
