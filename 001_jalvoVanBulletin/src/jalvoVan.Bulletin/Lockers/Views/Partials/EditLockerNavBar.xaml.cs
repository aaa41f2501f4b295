/*
 * Code-behind for a compiled XAML content view that loads its markup and turns the navigation-bar
 * flag off.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Bulletin.Lockers.Views.Partials
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditLockerNavBar : ContentView
    {


        public EditLockerNavBar()
        {
            // Builds the XAML-declared elements; code touching named children must run after this.
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

        }


    }
}
