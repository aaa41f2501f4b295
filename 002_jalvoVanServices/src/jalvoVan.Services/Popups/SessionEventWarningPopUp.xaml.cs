/*
 * Shows a popup that reports the user's choice through a caller-supplied callback, passing true
 * when the pressed button's ClassId is "Proceed" and false for any other button, then asks the
 * shared app data to close it.
 */
using jalvoVan.Core;
using jalvoVan.Core.Resources;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Services.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SessionEventWarningPopUp : PopupPage
    {
        public event Action<bool> CallBack;

        public SessionEventWarningPopUp(Action<bool> callback)
        {
            InitializeComponent();
            // Assignment replaces any earlier handlers, so only this callback hears the choice
            // unless others are added later.
            CallBack = callback;
        }

        private async void Button_Clicked(object sender, EventArgs e)
        {
            if ((sender as Button).ClassId == "Proceed")
            {
                CallBack?.Invoke(true);
            }
            else
            {
                CallBack?.Invoke(false);
            }
            // Removal runs only after the callback returns.
            await CoreAppData.GetInstance.RemovePopupPageMethod();
        }
    }
}
