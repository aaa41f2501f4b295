using Prism.Events;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using jalvoVan.MapsAndFacility.ViewModel;
using jalvoVan.Core.CustomRenderers;
using Xamarin.Forms.StyleSheets;
using jalvoVan.Core;

namespace jalvoVan.MapsAndFacility.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MapsAndFacilityHomePage : ContentPage
    {
       
    }
}
