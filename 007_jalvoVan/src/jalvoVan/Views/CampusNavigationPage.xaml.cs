/*
 * Shows a campus navigation image on a Xamarin.Forms page, taking the image source from shared app
 * data.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CampusNavigationPage : ContentPage
    {
        public CampusNavigationPage()
        {
            InitializeComponent();
            IsBusy = true;
            // This must run after InitializeComponent, because that call creates the
            // campusNavigation element from the XAML.
            campusNavigation.Source = SmartAppData.CampusMavigationImage;
            IsBusy = false;
        }
    }
}
