/*
 * Shows the navigation bar only on UWP, and intercepts the back button so the view model's cancel
 * action runs instead.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using jalvoVan.ParkAndRide.ViewModels.Commute;
using jalvoVan.ParkAndRide.Views.Commute;

namespace jalvoVan.ParkAndRide.Views.Commute
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommuteLocationPage : ContentPage
    {
        public CommuteLocationPage()
        {
            InitializeComponent();
            if (Device.RuntimePlatform == "UWP")
            {
                NavigationPage.SetHasNavigationBar(this, true);
            }
            else
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true cancels the default back navigation, and the cancel action is queued
            // on the main thread because this synchronous override cannot await it.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await (this.BindingContext as CommuteLocationViewModel).CreateCancelAction();
            });
            return true;
        }
    }
}
