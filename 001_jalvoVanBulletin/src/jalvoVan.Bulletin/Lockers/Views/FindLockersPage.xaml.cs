/*
 * Code-behind for a compiled XAML page that sets DontRun on its bound FindLockersViewModel
 * whenever the page disappears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using jalvoVan.Bulletin.Lockers.ViewModels;

namespace jalvoVan.Bulletin.Lockers.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FindLockersPage : ContentPage
    {
        public FindLockersPage()
        {
            InitializeComponent();
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The as-cast gives null for an unset or differently typed binding context, which the
            // check below skips.
            var viewModel = BindingContext as FindLockersViewModel;
            if (viewModel != null)
            {
                viewModel.DontRun = true;
            }
        }
	}
}
