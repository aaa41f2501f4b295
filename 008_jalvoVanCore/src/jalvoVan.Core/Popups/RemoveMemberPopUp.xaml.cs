/*
 * Confirmation popup for removing a member: the constructor shows the member's name and stores the
 * caller's callback, Proceed reports true to that callback and then closes the popup, and Cancel
 * only closes it.
 */
using System;
using jalvoVan.Core.CustomException;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Core.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RemoveMemberPopUp : PopupPage
    {
        public event Action<bool> CallBack;
        public RemoveMemberPopUp(string member, Action<bool> callBack)
        {
            InitializeComponent();
            CallBack = callBack;
            removeMemberHeader.Text = "Removing " + member;
        }

        async void ProceedButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The callback runs before the popup closes; if it throws, the close is skipped
                // and the exception goes to analytics.
                CallBack.Invoke(true);
                await CoreAppData.GetInstance.RemovePopupPageMethod(true);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        async void CancelButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The callback is never invoked with false, so cancelling leaves the caller
                // uninformed.
                await CoreAppData.GetInstance.RemovePopupPageMethod(true);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
    }
}
