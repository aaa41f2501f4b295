/*
 * Popup with buttons that either close the popup or open the device settings page and then try to
 * exit the app.
 */
using System;
using Xamarin.Forms;

namespace jalvoVan.Views.Popups {
    
    
    public partial class IOSNotificationPopUp : global::Rg.Plugins.Popup.Pages.PopupPage {
        
        public IOSNotificationPopUp() {
            this.InitializeComponent();
        }
        private async void Button_Clicked(object sender, System.EventArgs e)
        {
            // A ClassId of "0" dismisses the popup; any other ClassId takes the settings path.
            if ((sender as Button).ClassId == "0")
            {
                await Core.CoreAppData.GetInstance.RemovePopupPageMethod(true);
            }
            else
            {
                Xamarin.Forms.DependencyService.Get<jalvoVan.Interfaces.IDeviceHelper>().GoToSettingsPage();
                // The null-conditional call means the app keeps running if no exit service is
                // registered.
                Xamarin.Forms.DependencyService.Get<Core.Interfaces.ICloseApplication>()?.ExitApplication();
            }
        }
    }
}
