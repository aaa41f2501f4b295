/*
 * Code-behind of a content page that only loads its XAML layout.
 */
using Xamarin.Forms;

namespace jalvoVan.Views
{
    public partial class WebDataPage : ContentPage
    {
        public WebDataPage()
        {
            InitializeComponent();
        }
    }
}
