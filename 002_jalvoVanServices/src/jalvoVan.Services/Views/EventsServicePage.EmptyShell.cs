using jalvoVan.Core.Services.WaterfallService;
using jalvoVan.Services.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Navigation;

namespace jalvoVan.Services.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventsServicePage : ContentPage
    {
    }
}
