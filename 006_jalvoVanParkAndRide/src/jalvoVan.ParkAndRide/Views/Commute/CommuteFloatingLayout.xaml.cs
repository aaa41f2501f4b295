/*
 * Shows a popup of commute modes and, when one is tapped, closes itself and navigates to the
 * create-commute page with that mode. The four mode handlers funnel into AddCommuteAction, which
 * passes the mode as "Add" and the constructor's navParams as "NavParams". The other tap handler
 * slides the layout down before closing without navigating. The shared _isTapped flag lets only
 * the first action run per instance, and CoreAppData.RgPluginWait stays true while the popup is
 * shown.
 */
using Prism.Navigation;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using jalvoVan.Core.CustomException;
using jalvoVan.Core;
using Xamarin.Forms.Internals;

namespace jalvoVan.ParkAndRide.Views.Commute
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommuteFloatingLayout : PopupPage
    {
        private readonly string _navParams;
        private readonly INavigationService _navigationServiceobj;
        /// <summary>
        /// Only ever set to true, so once any action starts the instance ignores later taps.
        /// </summary>
        private bool _isTapped = false;

        public CommuteFloatingLayout(INavigationService navigationService, string navParams = null)
        {
            try
            {
                // If this throws, the exception is only reported and both fields stay unset, so
                // later navigation has no service.
                InitializeComponent();
                _navigationServiceobj = navigationService;
                _navParams = navParams;
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        private async Task StackAnimation()
        {
            // Moves relative to the current offset: 430 units down over 500 ms at constant speed.
            await floatingStackLayout.TranslateTo(floatingStackLayout.TranslationX,
               floatingStackLayout.TranslationY + 430, 500,
                Easing.Linear);
        }

        #region private button events

        private async void Bus_Tapped(object sender, EventArgs e)
        {
            await AddCommuteAction("Bus");
        }

        private async void Train_Tapped(object sender, EventArgs e)
        {
            await AddCommuteAction("Train");
        }

        private async void Bike_Tapped(object sender, EventArgs e)
        {
            await AddCommuteAction("Bike");
        }

        private async void Car_Tapped(object sender, EventArgs e)
        {
            await AddCommuteAction("Car");
        }

        public async Task AddCommuteAction(string type)
        {
            try
            {
                // Guards against a second mode tap starting another navigation.
                if (!_isTapped)
                {
                    await PopupNavigation.Instance.PopAsync();
                    _isTapped = true;
                    var param = new NavigationParameters
                    {
                        { "Add", type },
                        { "NavParams", _navParams }
                    };

                    // UWP navigates by CreateCommutePagePath and every other platform by
                    // CreateCommutePage, with the same parameters.
                    if (Device.RuntimePlatform == "UWP")
                    {
                        await _navigationServiceobj.NavigateAsync(NavData.CreateCommutePagePath, param);
                    }
                    else
                    {
                        await _navigationServiceobj.NavigateAsync(NavData.CreateCommutePage, param);
                    }
                }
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
                if (!_isTapped)
                {
                    _isTapped = true;
                    // The slide runs before the pop so it stays visible while the popup is still
                    // open.
                    await StackAnimation();
                    await PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        #endregion

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Cleared again in OnDisappearing, so the flag tracks whether this popup is on screen.
            CoreAppData.RgPluginWait = true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            CoreAppData.RgPluginWait = false;
        }
    }
}
