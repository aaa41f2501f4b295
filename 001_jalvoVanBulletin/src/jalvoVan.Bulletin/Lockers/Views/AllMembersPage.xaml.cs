/*
 * Code-behind that drives an AllMembersViewModel: each time the page appears it sets the title,
 * allows navigation and reloads the members, and the back button closes an open search before
 * leaving.
 */
using jalvoVan.Bulletin.Lockers.ViewModels;
using jalvoVan.Core.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Bulletin.Lockers.Views
{
    public partial class AllMembersPage : ContentPage
    {
        public AllMembersPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // BindingContext must be an AllMembersViewModel; otherwise viewModel is null and the
            // next line throws.
            var viewModel = (BindingContext as AllMembersViewModel);
            viewModel.PageTitle = AppResources.AllMembersTitle;
            viewModel.CanNavigate = true;
            viewModel.GetAllMembers();
        }

        protected override bool OnBackButtonPressed()
        {
            var viewModel = (BindingContext as AllMembersViewModel);
            if (viewModel.IsSearchBarVisible)
            {
                viewModel.CancelSearchCommand.Execute(null);
                // Returning true consumes the back press and keeps the page open; returning false
                // lets normal back navigation run.
                return true;
            }
            return false;
        }
    }
}
