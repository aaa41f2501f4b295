/*
 * Constructs a page whose layout comes from XAML, processed when the app is built.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Services.Views.AppointmentTabs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PreviousAppointments : ContentPage
    {
        public PreviousAppointments ()
        {
			// Loads the controls defined in XAML; without this call the page shows nothing.
			InitializeComponent ();
        }
    }
}
