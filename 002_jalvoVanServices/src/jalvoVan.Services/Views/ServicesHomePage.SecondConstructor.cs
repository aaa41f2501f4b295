/*
 * Builds the services home page, loading its XAML layout compiled ahead of time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Services.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServicesHomePage : ContentPage
    {
        public ServicesHomePage()
        {
            // Creates the elements declared in XAML, so it must run before using them.
            InitializeComponent();
        }
    }
}
