/*
 * Supplies the parameterless constructor of a XAML-compiled Xamarin.Forms page, which does nothing
 * except build the page from its markup.
 */
using CarouselView.FormsPlugin.Abstractions;
using jalvoVan.Core.Controls;
using jalvoVan.Core.DataModel;
using jalvoVan.Core.DataModel.Common;
using jalvoVan.Core.Helpers;
using jalvoVan.Core.Helpers.Common;
using jalvoVan.Services.PopUps;
using jalvoVan.Services.ViewModels;
using Newtonsoft.Json;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Pages;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Platform;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using FFImageLoading.Work;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using FFImageLoading.Config;
using Xamarin.Forms.Shapes;
namespace jalvoVan.Services.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServicesHomePage : ContentPage
    {
        public ServicesHomePage()
        {
            // Creates the elements declared in the page's XAML and assigns its named fields; any
            // code that uses those named elements must run after this call, or they are still
            // null.
            InitializeComponent();
        }
    }
}
