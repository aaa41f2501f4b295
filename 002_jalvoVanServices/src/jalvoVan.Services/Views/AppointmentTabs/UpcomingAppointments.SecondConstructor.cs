/*
 * Adds a parameterless constructor that builds this partial view from its XAML, compiled at build
 * time.
 */
using Xamarin.Forms.Xaml;

namespace jalvoVan.Services.Views.AppointmentTabs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpcomingAppointments
    {
        public UpcomingAppointments()
        {
            // Builds the XAML-defined elements; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
