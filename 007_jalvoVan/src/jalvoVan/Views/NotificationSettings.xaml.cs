/*
 * Code-behind for a notification settings page that hands the saving of notification preferences
 * to its view model whenever the page is left. On appearing, the view model's
 * NotificationAPIOperation flag is cleared. On disappearing or a hardware back press, the flag is
 * set and SaveMyNotificationPreference(true) runs on a thread-pool task that is not awaited, so
 * leaving the page does not wait for the save.
 */
using jalvoVan.ViewModels;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationSettings : ContentPage
    {
        public NotificationSettings()
        {
            InitializeComponent();

        }
        protected override bool OnBackButtonPressed()
        {
            NotificationSettingsViewModel notifyViewModel = this.BindingContext as NotificationSettingsViewModel;

            // If a notification on/off needs API operation, it completes here on back button pressed
            // Doing this because, move back from this view can happen in many ways
            notifyViewModel.NotificationAPIOperation = true;
            _ = Task.Run(async () =>
            {
                await notifyViewModel.SaveMyNotificationPreference(true);
            });


            notifyViewModel.GoBackMethod();

            // Returning true marks the back press as handled, so the platform's default navigation
            // is skipped and GoBackMethod is left to navigate.
            return true;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();           

            NotificationSettingsViewModel notifyViewModel = this.BindingContext as NotificationSettingsViewModel;
            // The as cast gives null when BindingContext is not this view model type, and the
            // reset is then skipped.
            if (notifyViewModel != null)
                notifyViewModel.NotificationAPIOperation = false;

        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            NotificationSettingsViewModel notifyViewModel = this.BindingContext as NotificationSettingsViewModel;
            if (notifyViewModel != null)
            {
                notifyViewModel.NotificationAPIOperation = true;
                _ = Task.Run(async () =>
                {
                    await notifyViewModel.SaveMyNotificationPreference(true);
                });
            }
              

        }
    }
}
