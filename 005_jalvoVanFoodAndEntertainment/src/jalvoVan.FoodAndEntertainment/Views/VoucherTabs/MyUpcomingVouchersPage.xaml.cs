/*
 * Page whose back-button press goes to the bound UpcomingVouchersViewModel's GoBackMethod rather
 * than to default navigation.
 */
using jalvoVan.FoodAndEntertainment.ViewModels.VoucherTabs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.FoodAndEntertainment.Views.VoucherTabs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyUpcomingVouchersPage : ContentPage
    {
        public MyUpcomingVouchersPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            (BindingContext as UpcomingVouchersViewModel).GoBackMethod();
            // Returning true marks the back press as handled, so Xamarin.Forms does not pop the
            // page itself.
            return true;
        }
    }
}
