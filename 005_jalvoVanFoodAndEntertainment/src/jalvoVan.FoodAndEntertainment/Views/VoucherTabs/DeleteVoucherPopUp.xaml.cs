/*
 * Asks the user to confirm a voucher deletion. Cancel only closes the popup and logs any error.
 * Proceed closes the popup, then passes a DeleteVoucher=Proceed parameter straight to the current
 * page's view model by calling its OnNavigatingTo, without actually navigating.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using jalvoVan.Core.ViewModels;
using Prism.Navigation;
using jalvoVan.Core;
using jalvoVan.Core.Resources;
using jalvoVan.Core.CustomException;

namespace jalvoVan.FoodAndEntertainment.Views.VoucherTabs
{
    public partial class DeleteVoucherPopUp : PopupPage
    {
        INavigationService _navigationServiceobj;

        public DeleteVoucherPopUp(INavigationService navigationService)
        {
            InitializeComponent();
            _navigationServiceobj = navigationService;
            deleteVoucher.Text = AppResources.AreYouSureVoucherLabel;
        }

        async void CancelCarCommand(object sender, EventArgs e)
        {
            try
            {
                await CoreAppData.GetInstance.RemovePopupPageMethod(false);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }            
        }

        async void ProceedCarCommand(object sender, EventArgs e)
        {
            await CoreAppData.GetInstance.RemovePopupPageMethod(false);

            var navigationParams = new NavigationParameters();
            // The navigation service must implement Prism's IPageAware or the cast below throws;
            // if the binding context isn't INavigatingAware, the null-conditional call skips it.
            navigationParams.Add("DeleteVoucher", "Proceed");
            (((Prism.Common.IPageAware)_navigationServiceobj).Page.BindingContext as INavigatingAware)?.OnNavigatingTo(navigationParams);
        }

    }
}
