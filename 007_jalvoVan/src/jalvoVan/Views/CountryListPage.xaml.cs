/*
 * Code-behind for a Xamarin.Forms page that loads its XAML and passes hardware back-button presses
 * to its CountryListViewModel binding context.
 */
using jalvoVan.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CountryListPage : ContentPage
    {
        public CountryListPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            (base.BindingContext as CountryListViewModel).BackButtonPressed();
            // Returning true marks the press as handled, so Xamarin.Forms does not pop the page
            // itself.
            return true;
        }
    }
}
