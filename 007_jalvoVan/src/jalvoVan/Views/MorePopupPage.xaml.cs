/*
 * A popup page that keeps the navigation service and parameters it is built with for its two tap
 * handlers. Both handlers await RemovePopupPageMethod(false) on the shared CoreAppData instance.
 * One of them then navigates to the widget list path with the stored parameters. Each handler
 * passes any exception to the analytics singleton.
 */
using Prism.Navigation;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Animations;
using jalvoVan.Core;
using jalvoVan.Core.CustomException;

namespace jalvoVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MorePopupPage : PopupPage
    {
        INavigationService _navigationServiceobj;
        /// <summary>
        /// Kept as given and passed unchanged to the later navigation.
        /// </summary>
        Prism.Navigation.NavigationParameters _keyValuePairs;
        public MorePopupPage(Prism.Navigation.INavigationService navigationService, Prism.Navigation.NavigationParameters keyValuePairs)
        {
            InitializeComponent();
            this._navigationServiceobj = navigationService;
            this._keyValuePairs = keyValuePairs;

        }
        async void HomeSettings_Tapped(object sender, EventArgs e)
        {
            try
            {
                await CoreAppData.GetInstance.RemovePopupPageMethod(false);
                // Runs only after the awaited removal call has completed.
                await _navigationServiceobj.NavigateAsync(NavigationData.WidgetListPagePath, _keyValuePairs);

            }
            catch (Exception ex)
            {
                // An async void handler has no caller to observe a thrown exception, so it is
                // caught and reported here.
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                // This handler does no navigation; only the removal call runs.
                await CoreAppData.GetInstance.RemovePopupPageMethod(false);
                }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
    }
}
