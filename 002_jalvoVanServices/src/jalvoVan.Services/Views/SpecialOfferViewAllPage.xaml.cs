/*
 * Page code-behind that loads its XAML layout and, whenever it appears, sets CanNavigate on its
 * bound view model.
 */
using jalvoVan.Services.ViewModels;
using Xamarin.Forms;

namespace jalvoVan.Services.Views
{
    public partial class SpecialOfferViewAllPage : ContentPage
    {
        public SpecialOfferViewAllPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // Runs on every appearance, so CanNavigate is turned back on each time the page is
            // shown again.
            base.OnAppearing();
            (BindingContext as SpecialOfferViewAllViewModel).CanNavigate = true;
        }
    }
}
