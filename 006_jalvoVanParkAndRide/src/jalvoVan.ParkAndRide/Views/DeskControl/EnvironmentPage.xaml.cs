/*
 * Routes the page's back button and appearance to its bound EnvironmentViewModel, which it empties
 * and reloads each time the page appears.
 */
using jalvoVan.ParkAndRide.ViewModels.DeskControl;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.ParkAndRide.Views.DeskControl
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EnvironmentPage : ContentPage
    {
        public EnvironmentPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returning true consumes the back press so the view model's GoBackMethod handles it; this
        /// assumes BindingContext is an EnvironmentViewModel.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            (this.BindingContext as EnvironmentViewModel).GoBackMethod();
            return true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (this.BindingContext is EnvironmentViewModel viewModel)
            {
                viewModel.NewDeskCollection.Clear();
                // UWP posts the reload to the main thread; elsewhere it runs on an unawaited
                // thread-pool task, so OnAppearing returns before loading finishes.
                if (Device.RuntimePlatform is "UWP")
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await viewModel.GetEntities(false);
                    });
                }
                else
                {
                    Task.Run(async () =>
                    {
                        await viewModel.GetEntities(false);
                    });
                }
            }
        }
    }
}
