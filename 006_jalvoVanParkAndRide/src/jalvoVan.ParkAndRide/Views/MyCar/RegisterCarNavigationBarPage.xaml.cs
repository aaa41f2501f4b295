/*
 * Code-behind for a XAML-compiled content view that builds its markup and flags itself to hide the
 * navigation bar.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.ParkAndRide.Views.MyCar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegisterCarNavigationBarPage : ContentView
    {
        public RegisterCarNavigationBarPage()
        {
            InitializeComponent();
            // Sets an attached NavigationPage property on this view; the view itself does not read
            // it.
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
