using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using jalvoVan.Core.CustomRenderers;
using Xamarin.Forms.StyleSheets;
using jalvoVan.Core;

namespace jalvoVan.MapsAndFacility.Views
{
    public partial class MapsAndFacilityHomePage : ContentPage
    {
       
    }
}
