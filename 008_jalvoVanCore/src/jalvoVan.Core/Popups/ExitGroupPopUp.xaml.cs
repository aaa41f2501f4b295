/*
 * Asks the user to confirm leaving a group. The exit button passes true to the callback given to
 * the constructor and then closes the popup; cancel closes it without calling the callback. Errors
 * in either handler go to analytics and are not rethrown.
 */
using System;
using jalvoVan.Core.CustomException;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Core.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExitGroupPopUp : Rg.Plugins.Popup.Pages.PopupPage
    {
        public event Action<bool> CallBack;

        public ExitGroupPopUp (Action<bool> callBack)
        {
            InitializeComponent ();
            CallBack = callBack;
        }

        private async void ExitGroupButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The callback runs before the popup is removed. A null callback throws here and
                // is caught below, so the popup stays open.
                CallBack.Invoke(true);
                await CoreAppData.GetInstance.RemovePopupPageMethod(true);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }


        }

        private async void CancelButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                await CoreAppData.GetInstance.RemovePopupPageMethod(true);
            }
            catch (Exception ex)
            {               
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
    }
}
