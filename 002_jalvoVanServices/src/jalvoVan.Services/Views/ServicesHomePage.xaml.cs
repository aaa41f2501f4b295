/*
 * Code-behind for the services home screen: it builds the XAML layout, then on appearing,
 * disappearing and back-press works through the ServicesHomeViewModel held in BindingContext.
 * Exceptions from building the layout or rebinding the carousel go to the analytics singleton
 * instead of propagating.
 */
using System;
using jalvoVan.Core.CustomException;
using jalvoVan.Services.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Services.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServicesHomePage : ContentPage
    {
        public ServicesHomePage()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            try
            {
                var viewModel = BindingContext as ServicesHomeViewModel;
                // Each time the page disappears, the carousel's items are reassigned from the view
                // model's upcoming appointments.
                appointmentsCarousel.ItemsSource = viewModel.UpComingAppointments;
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            var viewModel = BindingContext as ServicesHomeViewModel;
            // Navigation is re-enabled on the view model every time the page is shown.
            viewModel.CanNavigate = true;
        }

        protected override bool OnBackButtonPressed()
        {
            var viewModel = BindingContext as ServicesHomeViewModel;
            viewModel.GoBackMethod();
            // Returning true marks the back press as handled, so Xamarin.Forms skips its default
            // back navigation and GoBackMethod alone decides what happens.
            return true;
        }
       
    }
}
