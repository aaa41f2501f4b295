/*
 * Popup page where one button opens the food preferences page, sets a shared flag and closes the
 * popup, and the other only closes it; both handlers log exceptions to analytics so none escapes
 * an async void handler.
 */
using Prism.Navigation;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.FoodAndEntertainment.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetFoodPreferencePopup : PopupPage
    {
        private INavigationService _navigationService;
        public SetFoodPreferencePopup(INavigationService navigationService)
        {
            _navigationService = navigationService;
            InitializeComponent();
        }

        /// <summary>
        /// Navigates, then sets SetPref, then removes the popup, so the flag is set only if
        /// navigation did not throw.
        /// </summary>
        private async void DeleteButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                await _navigationService.NavigateAsync(NavigationData.FoodPreferencesPage);
                FoodAndDiningAppData.SetPref = true;
                await Core.CoreAppData.GetInstance.RemovePopupPageMethod(true);
            }
            catch (Exception ex)
            {
                Core.CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Closes the popup without navigating or changing SetPref.
        /// </summary>
        private async void CancelButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                await Core.CoreAppData.GetInstance.RemovePopupPageMethod(true);
            }
            catch (Exception ex)
            {
                Core.CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
    }
}
