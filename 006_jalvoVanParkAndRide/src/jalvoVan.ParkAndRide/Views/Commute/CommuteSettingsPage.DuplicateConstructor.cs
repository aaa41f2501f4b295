/*
 * Gives the XAML-compiled page a parameterless constructor that builds its controls from the
 * page's markup.
 */
using jalvoVan.Services.Helpers;
using Newtonsoft.Json;
using Prism.Navigation;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


using Prism.Common;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.GoogleMaps;


using System.Net.Http;
using jalvoVan.Services;

namespace jalvoVan.ParkAndRide.Views.Commute
{ 
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommuteSettingsPage : ContentPage
    {
		public CommuteSettingsPage()
        { 
			// Run this before touching any element named in the XAML, because those fields stay
			// null until the markup is loaded.
			InitializeComponent();
    }
}
}
