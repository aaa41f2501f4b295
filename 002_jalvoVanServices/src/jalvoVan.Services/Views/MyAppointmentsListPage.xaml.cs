/*
 * Builds a tabbed page whose content and tabs are declared in its paired XAML, which is compiled
 * at build time.
 */
#pragma warning disable XW0011 // Ensure C-style comments are not used with single line comment tokens
using jalvoVan.Core.CustomRenderers;
using jalvoVan.Services.Views.AppointmentTabs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Services.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyAppointmentsListPage : TabTopPageCore
    {
        public MyAppointmentsListPage()
        {
            // Loads the compiled XAML layout, so named elements exist only after this call.
            InitializeComponent();
         }
    }
}
#pragma warning restore XW0011 // Ensure C-style comments are not used with single line comment tokens
