/*
 * Shows a carpool popup where the user picks passenger or driver, then closes it and uses Prism
 * navigation to open the matching page, passing along the string given at construction. A tap
 * outside the choices slides the panel down and closes the popup without navigating. All three tap
 * handlers share one flag, so only the first tap on a page instance has any effect. While the page
 * is visible, CoreAppData.RgPluginWait is true.
 */
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.ParkAndRide.Views.Carpool
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CarpoolFloatingLayout : Rg.Plugins.Popup.Pages.PopupPage
    {
        #region "Private Members"

        private INavigationService _navigationServiceobj;

        /// <summary>
        /// Set by whichever handler runs first and never cleared, so double taps and later taps on
        /// this instance do nothing.
        /// </summary>
        bool _isTapped;
        /// <summary>
        /// Forwarded unchanged under the "NavParam" key to either destination page.
        /// </summary>
        private string _navParams;
        #endregion "Private Members"

        #region "Constructor"

        public CarpoolFloatingLayout(INavigationService navigationService, string navParams)
        {
            try
            {
                InitializeComponent();
                _navigationServiceobj = navigationService;
                _navParams = navParams;
            }
            catch (Exception ex)
            {
                // Failures are sent to analytics instead of thrown, so the page can still open
                // with fields unset.
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        #endregion "Constructor"

        #region "Private Methods"

        private async Task StackAnimation()
        {
            // Moves the panel 380 units down from where it is now, linearly over 500 ms.
            await floatingStackLayout.TranslateTo(floatingStackLayout.TranslationX, floatingStackLayout.TranslationY + 380, 500, Easing.Linear);
        }
        #endregion "Private Methods"

        #region "Event"

        private async void Passenger_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (!_isTapped)
                {
                    _isTapped = true;
                    // The popup is closed before navigating, so the new page is not shown under
                    // it.
                    await PopupNavigation.Instance.PopAsync();
                    var navParams = new NavigationParameters
                        {
                            { Core.Resources.AppResources.AddLabel, "Request Ride - Passenger" },
                            { "NavParam" , _navParams }
                        };
                    await _navigationServiceobj.NavigateAsync(NavData.CreatePassenger, navParams);

                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        private async void Driver_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (!_isTapped)
                {
                    _isTapped = true;
                    await PopupNavigation.Instance.PopAsync();
                    var navParams = new NavigationParameters
                        {
                            { Core.Resources.AppResources.AddLabel, "Offer Ride - Driver" },
                            { "NavParam" , _navParams }
                        };
                    await _navigationServiceobj.NavigateAsync(NavData.CreateDriver, navParams);

                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }

        }

        /// <summary>
        /// Dismisses without navigating, and also sets the shared flag so the choice taps are
        /// ignored afterwards.
        /// </summary>
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (!_isTapped)
                {
                    try
                    {
                        _isTapped = true;
                        // Awaited so the popup closes only after the slide finishes.
                        await StackAnimation();
                        await PopupNavigation.Instance.PopAsync();
                    }
                    catch (Exception ex)
                    {
                        AnalyticsSingleton.GetInstance.Analyze(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        #endregion "Event"

        #region Disable Back Button
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Set on appearing and cleared on disappearing, so it stays true only while this popup
            // is visible.
            CoreAppData.RgPluginWait = true;
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            CoreAppData.RgPluginWait = false;
        }
        #endregion Disable Back Button
    }
}
