/*
 * Gives the XAML-compiled page a parameterless constructor that only loads its controls from the
 * markup, setting no title or names.
 */
using jalvoVan.Core.Resources;
using jalvoVan.Services.Models;
using jalvoVan.Services.Views.Partials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Services.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CategorieDetailPage : ContentPage
    {
        public CategorieDetailPage()
        {

            InitializeComponent();
        }
    }
}
