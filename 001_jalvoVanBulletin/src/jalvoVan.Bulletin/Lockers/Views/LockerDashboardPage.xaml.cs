/*
 * Each time the page appears, it marks its view model busy and loads the user's locker details in
 * the background; back presses go to the view model.
 */
using jalvoVan.Bulletin.Lockers.ViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Bulletin.Lockers.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LockerDashboardPage : ContentPage
    {
        public LockerDashboardPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // BindingContext must already be a LockerDashboardViewModel, or context is null and
            // the next line throws.
            var context = BindingContext as LockerDashboardViewModel;
            context.IsBusy = context.CanNavigate = true;
            // Starts the fetch off the UI thread without awaiting it, so the page shows before the
            // details arrive.
            Task.Run(async () =>
            {
                await context.FetchUserLockerDetails();
            });
        }

        protected override bool OnBackButtonPressed()
        {
            (BindingContext as LockerDashboardViewModel).GoBackMethod();
            // Returning true consumes the press, so leaving happens only through GoBackMethod.
            return true;
        }
    }
}
