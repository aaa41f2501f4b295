/*
 * Code-behind for a popup menu that dismisses itself and then opens a commute location page or a
 * commute settings page. Each tap handler first removes the popup through CoreAppData, then
 * navigates with the injected Prism navigation service, using a path constant on UWP and a page
 * constant on other platforms. Exceptions are logged through AnalyticsSingleton instead of being
 * rethrown.
 */
using System;
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using Prism.Navigation;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.ParkAndRide.Views.Commute
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MorePopupPage : PopupPage
    {
        /// <summary>
        /// Set once by the constructor and used by both navigation handlers.
        /// </summary>
        INavigationService _navigationServiceobj;
        public MorePopupPage(INavigationService navigationService)
        {
            InitializeComponent();
            _navigationServiceobj = navigationService;
        }
        async void Location_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The removal is awaited, so navigation starts only after it finishes.
                await CoreAppData.GetInstance.RemovePopupPageMethod(false);
                // On UWP the navigation target is a path constant, and the handler returns early
                // so only one navigation runs.
                if (Device.RuntimePlatform == "UWP")
                {
                    await _navigationServiceobj.NavigateAsync(NavData.CommuteLocationPagePath);
                    return;
                }
                await _navigationServiceobj.NavigateAsync(NavData.CommuteLocationPage);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        async void CommuteSettings_Tapped(object sender, EventArgs e)
        {
            try
            {
                await CoreAppData.GetInstance.RemovePopupPageMethod(false);

                if (Device.RuntimePlatform == "UWP")
                {
                    await _navigationServiceobj.NavigateAsync(NavData.CommuteSettingsPagePath);
                    return;
                }
                await _navigationServiceobj.NavigateAsync(NavData.CommuteSettingsPage);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Only removes the popup, with no navigation.
        /// </summary>
        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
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
    }
}
