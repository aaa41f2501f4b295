/*
 * Code-behind for the guest meal vouchers tab that only loads its XAML, which is compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using jalvoVan.Core.CustomRenderers;

namespace jalvoVan.FoodAndEntertainment.Views.VoucherTabs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GuestMealVouchers : TabTopPageCore
    {
        public GuestMealVouchers()
        {
            InitializeComponent();
        }
    }
}
