/*
 * A confirmation popup that reports the user's choice through the callback passed to its
 * constructor. The delete button passes true to that callback and then asks the shared app data to
 * close the popup. The cancel button only closes the popup and never invokes the callback. Each
 * handler catches any exception and reports it to the analytics singleton.
 */
using jalvoVan.Core.CustomException;

using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Core.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeleteGroupPopUp : Rg.Plugins.Popup.Pages.PopupPage
    {
        public event Action<bool> CallBack;

        public DeleteGroupPopUp(Action<bool> callBack)
        {
            this.InitializeComponent();
            this.CallBack = callBack;
        }

        private async void DeleteButton_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                // The callback runs before the popup is closed, so if it throws (or is null), the
                // close call is skipped, the popup stays open and the exception is only reported.
                CallBack(true);
                await CoreAppData.GetInstance.RemovePopupPageMethod(true); ;
            }
            catch (System.Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        private async void CancelButton_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                await CoreAppData.GetInstance.RemovePopupPageMethod(true);
            }
            catch (System.Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
    }
}
