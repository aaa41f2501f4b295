/*
 * Asks the platform IForceUpdate service whether the installed app is the latest version and, if
 * it is not, shows an UpdatePopupPage built from the second tuple item. The handler for the
 * popup's message is registered before the popup is pushed. When the popup sends that message, the
 * app opens the store, or a web page on UWP, and then closes. Unsubscribing first means repeated
 * calls leave only one handler.
 */
using jalvoVan.Core.ViewModels;
using jalvoVan.Interfaces;
using jalvoVan.Views;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace jalvoVan.ViewModels
{
    public class AppUpdateVM : ViewModelBase
    {
        public AppUpdateVM(INavigationService navigationService)
            : base(navigationService)
        {
        }

        public async Task UpdateAsync()
        {
            var upgradeInfo = DependencyService.Get<IForceUpdate>().IsUsingLatestVersion();
            // Item1 false means an update is needed; when it is true the method returns without
            // showing anything.
            if (!upgradeInfo.Item1)
            {
                MessagingCenter.Unsubscribe<UpdatePopupPage>(this, "UpdateIntelSmartCampus");
                MessagingCenter.Subscribe<UpdatePopupPage>(this, "UpdateIntelSmartCampus", async (sender) =>
                {
                    if (Device.RuntimePlatform != Device.UWP)
                    {
                        await DependencyService.Get<IForceUpdate>().OpenAppInStore();
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            Launcher.OpenAsync(new Uri("https://www.google.com/"));
                        });
                    }
                    // The handler removes itself before closing the app, so one confirmation acts
                    // only once.
                    MessagingCenter.Unsubscribe<UpdatePopupPage>(this, "UpdateIntelSmartCampus");
                    DependencyService.Get<IForceUpdate>().Closeapp();
                });
                var popupPage = new UpdatePopupPage(upgradeInfo.Item2);
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(popupPage);
            }
        }
    }
}
