/*
 * A view that builds its compiled XAML layout, then sets NavigationPage's HasNavigationBar to
 * false on itself.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Services.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommonNavBarView : ContentView
    {
        public CommonNavBarView()
        {
            // Creates the child elements declared in the XAML markup.
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }
    }
}
