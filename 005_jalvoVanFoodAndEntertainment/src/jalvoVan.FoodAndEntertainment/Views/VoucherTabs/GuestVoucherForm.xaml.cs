/*
 * Code-behind for a Xamarin.Forms page defined entirely by its XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.FoodAndEntertainment.Views.VoucherTabs
{
    public partial class GuestVoucherForm : ContentPage
    {
        public GuestVoucherForm()
        {
            // Builds the XAML-declared controls; without this call the page stays empty.
            InitializeComponent();
        }
    }
}
