/*
 * Hands this page's hardware back press to its bound view model and suppresses default navigation.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using jalvoVan.ViewModels;

namespace jalvoVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BuildingLocationsPage : ContentPage
    {
        public BuildingLocationsPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            var context = this.BindingContext as BuildingLocationViewModel;
            context.BackButtonPressed();
            // Returning true marks the press as handled, so Xamarin.Forms does not pop the page
            // itself.
            return true;
        }
    }
}
