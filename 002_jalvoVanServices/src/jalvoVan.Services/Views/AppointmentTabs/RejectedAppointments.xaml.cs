/*
 * Code-behind for a compiled XAML page that sends the hardware back button to its view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Services.Views.AppointmentTabs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RejectedAppointments : ContentPage
    {
        public RejectedAppointments()
        {
            InitializeComponent();
        }
        protected override bool OnBackButtonPressed()
        {

            (this.BindingContext as ViewModels.AppointmentTabs.RejectedAppointmentsViewModel).GoBackMethod();
            // Returning true marks the back press as handled, so the page is not popped
            // automatically and GoBackMethod decides the navigation.
            return true;
        }
    }
}
