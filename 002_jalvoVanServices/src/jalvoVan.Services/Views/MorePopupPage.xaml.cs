/*
 * Shows a popup menu whose tap handlers route the user elsewhere in the app. Two handlers first
 * await the shared CoreAppData singleton to remove the popup, then navigate with the Prism
 * navigation service given to the constructor. A third handler only removes the popup. Each
 * handler passes any exception to the analytics singleton instead of letting it escape.
 */
using System;
using Prism.Navigation;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism;
using Xamarin.Essentials;
using jalvoVan.Core.Resources;
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using Newtonsoft.Json;
using jalvoVan.Services.Models;

namespace jalvoVan.Services.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MorePopupPage : PopupPage
    {
        /// <summary>
        /// Set once in the constructor and used by the tap handlers for navigation after the popup
        /// is removed.
        /// </summary>
        INavigationService _navigationServiceobj;
        public MorePopupPage(INavigationService navigationService)
        {

            InitializeComponent();
            _navigationServiceobj = navigationService;
        }
        private async void ActivePosts_Tapped(object sender, EventArgs e)
        {
            try
            {
               
                    // The popup is removed before navigating, so the new page is pushed only after
                    // this awaited call finishes.
                    await CoreAppData.GetInstance.RemovePopupPageMethod(false);
                   
                    await _navigationServiceobj.NavigateAsync(NavigationData.FeedBackPage);
              
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, because an async void handler has no
                // caller to receive it.
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }

        }
        private async void InactivePosts_Tapped(object sender, EventArgs e)
        {
            try
            {
                await CoreAppData.GetInstance.RemovePopupPageMethod(false);

                await _navigationServiceobj.NavigateAsync(NavigationData.AboutUsPage);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Only dismisses the popup, with no navigation.
        /// </summary>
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
    }
}
