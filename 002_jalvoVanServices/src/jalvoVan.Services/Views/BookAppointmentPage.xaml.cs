/*
 * Code-behind for a Xamarin.Forms page that shows the navigation bar, reports any construction
 * exception to the analytics singleton instead of throwing it, and passes back presses to the
 * bound view model.
 */
using jalvoVan.Core;
using System;
using Xamarin.Forms;

namespace jalvoVan.Services.Views
{
    public partial class BookAppointmentPage : ContentPage
    {
        public BookAppointmentPage()
        {
            try
            {
                InitializeComponent();

                NavigationPage.SetHasNavigationBar(this, true);

                if (Device.RuntimePlatform == "UWP")
                {
                    NavigationPage.SetHasNavigationBar(this, true);
                }
            }
            catch (Exception e)
            {
                Core.CustomException.AnalyticsSingleton.GetInstance.Analyze(e);
            }
        }
        protected override bool OnBackButtonPressed()
        {
            (BindingContext as jalvoVan.Services.ViewModels.BookAppointmentViewModel).GoBack();
            // Returning false lets the default back navigation still run after GoBack.
            return false;
        }
    }
}
