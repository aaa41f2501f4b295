/*
 * Code-behind for a XAML page compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace jalvoVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewLoginPage
    {
        public NewLoginPage()
        {
            // Builds the controls declared in this page's XAML markup.
            InitializeComponent();
        }
    }
}
