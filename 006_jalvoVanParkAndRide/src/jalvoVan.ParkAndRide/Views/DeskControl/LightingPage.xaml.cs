/*
 * Reloads desk information from the bound view model whenever the page appears, and hands hardware
 * back presses to the view model.
 */
using jalvoVan.ParkAndRide.ViewModels.DeskControl;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.ParkAndRide.Views.DeskControl
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LightingPage : ContentPage
    {      
        public LightingPage()
        {             
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (BindingContext is LightingViewModel viewModel)
            {
                // Emptied before every reload, so an earlier visit's desks aren't shown.
                viewModel.NewDeskCollection.Clear();

                // UWP starts the load on the main thread, other platforms on a pool thread;
                // neither is awaited.
                if (Device.RuntimePlatform == Device.UWP)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await viewModel.GetDeskInformation(true);
                    });
                }
                else
                {
                    System.Threading.Tasks.Task.Run(async () =>
                    {
                        await viewModel.GetDeskInformation(true);
                    });                    
                }
            }
        }

        protected override bool OnBackButtonPressed()
        {
            (BindingContext as LightingViewModel).GoBackMethod();
            // True marks the press handled, skipping the default pop.
            return true;
        }
    }
}
