/*
 * Sets the list's item and footer templates once the XAML loads, and hands the back button to the
 * view model's GoBack.
 */
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Services.Views.AppointmentTabs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpcomingAppointments : ContentPage
    {
        public UpcomingAppointments()
        {
            InitializeComponent();
            // Each list item's content is built by calling LoadDataTemplate.
            listView.ItemTemplate = new DataTemplate(LoadDataTemplate);
            listView.FooterTemplate = CreateLoadingTemplate();
        }
        protected override bool OnBackButtonPressed()
        {
            (BindingContext as ViewModels.AppointmentTabs.UpcomingAppointmentsViewModel).GoBack();
            // Returning true stops the default back navigation.
            return true;
        }
    }
}
