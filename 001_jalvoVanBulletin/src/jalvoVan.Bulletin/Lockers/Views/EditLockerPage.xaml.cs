/*
 * Shows the locker edit screen without a navigation bar and sends the hardware back button to the
 * view model's back command.
 */
using jalvoVan.Bulletin.Lockers.ViewModels;
using Xamarin.Forms;

namespace jalvoVan.Bulletin.Lockers.Views
{
    public partial class EditLockerPage : ContentPage
    {
        public EditLockerPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override bool OnBackButtonPressed()
        {
            (BindingContext as EditLockerViewModel).BackButtonCommand.Execute(null);
            // Returning true marks the press as handled, so the platform does not pop the page;
            // the command decides what happens.
            return true;
        }
    }
}
