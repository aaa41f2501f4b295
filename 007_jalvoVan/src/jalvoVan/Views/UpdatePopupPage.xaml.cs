/*
 * Shows the latest version string in a popup that asks the user to update or be reminded later.
 * The constructor flag makes the update forced or optional. A forced update hides the cancel
 * button, and pressing back exits the app. Choosing update opens the store, asks the platform to
 * close the app, clears essential preferences and dismisses the popup.
 */
using System;
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Interfaces;
using jalvoVan.Core.Resources;
using jalvoVan.Interfaces;
using jalvoVan.Services;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdatePopupPage : PopupPage
    {
        bool _isForceUpdate;
        /// <summary>
        /// When the flag is true the cancel button is hidden, so the user can only update or exit.
        /// </summary>
        public UpdatePopupPage(bool var)
        {
            InitializeComponent();
            Updatestatic.Text = CoreAppData.LatestVersion;
            _isForceUpdate = var;
            if (var)
            {
                cancelButton.IsVisible = false;
            }
            else
            {
                cancelButton.IsVisible = true;
            }


        }

        void RemindMe_Button_Clicked(object sender, EventArgs e)
        {
            try
            {
                PopupNavigation.Instance.PopAsync(true);
                // The time of the reminder request is stored under a key that includes the user
                // ID, so each user keeps their own reminder time.
                Application.Current.Properties[$"UpdatePopupVisible{AppData.UserID}"] = DateTime.Now;

            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        void Update_Button_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (Device.RuntimePlatform != Device.UWP)
                {
                    DependencyService.Get<IForceUpdate>().OpenAppInStore();
                }
                else
                {
                    // UWP has no store service here, so the link is opened with the launcher on
                    // the main thread.
                    Device.BeginInvokeOnMainThread(() => {
                        Launcher.OpenAsync(new Uri(NavigationData.Google));
                    });
                }
                DependencyService.Get<IForceUpdate>().Closeapp();
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            finally
            {
                // This runs even if the store or close call throws, so preferences are still
                // cleared and the popup is still dismissed.
                CoreAppData.GetInstance.ClearEssentialPreferences();
                PopupNavigation.Instance.PopAsync(false);
            }
        }
        void CloseApplication()
        {
            // If no implementation is registered, the null-conditional call does nothing.
            DependencyService.Get<ICloseApplication>()?.ExitApplication();
        }
        protected override bool OnBackButtonPressed()
        {
            try
            {
                if (_isForceUpdate)
                {
                    CloseApplication();
                }
                else
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            return base.OnBackButtonPressed();
        }
    }

}
