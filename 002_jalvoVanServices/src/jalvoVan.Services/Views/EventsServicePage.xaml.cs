/*
 * Creates the events page from its compiled XAML and sets its title from localized resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Navigation;
using jalvoVan.Core.Resources;
using jalvoVan.Services.ViewModels;

namespace jalvoVan.Services.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventsServicePage : ContentPage
    {
        public EventsServicePage()
        {
            InitializeComponent();

            // Runs after InitializeComponent, so it replaces any Title set in XAML.
            Title = AppResources.WorkplaceServices;
        }
    }
}
