/*
 * Xamarin.Forms page that loads its compiled XAML layout and sends hardware back-button presses to
 * its bound view model instead of the default navigation.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.FoodAndEntertainment.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AutomaticOrder : global::Xamarin.Forms.ContentPage
    {
        public AutomaticOrder()
        {
            InitializeComponent ();
        }

        protected override bool OnBackButtonPressed() {
            (BindingContext as ViewModels.AutomaticOrderViewModel).GoBackMethod();
            // Returning true marks the press as handled, so the page is not popped automatically;
            // BindingContext must already be an AutomaticOrderViewModel.
            return true;
        }
    }
}
