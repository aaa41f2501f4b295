/*
 * Routes the hardware back button to the bound TodayVouchersViewModel's GoBackMethod instead of
 * the default page navigation.
 */
using jalvoVan.FoodAndEntertainment.ViewModels.VoucherTabs;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.FoodAndEntertainment.Views.VoucherTabs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyTodayVouchersPage : ContentPage
    {
        public MyTodayVouchersPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            (BindingContext as TodayVouchersViewModel).GoBackMethod();
            // Returning true marks the back press as handled, so Xamarin.Forms does not pop the
            // page itself.
            return true;
        }
    }
}
