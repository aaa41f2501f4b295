/*
 * Parameterless constructor for a Xamarin.Forms content page whose XAML is compiled at build time.
 */
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using jalvoVan.Core;

namespace jalvoVan.Services.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SpecialOfferViewAllPage : ContentPage
    {
        public SpecialOfferViewAllPage()
        {
            // Builds the XAML-defined controls; without this call, the page's named elements
            // remain null.
            InitializeComponent();
        }
    }
}
