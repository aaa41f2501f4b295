using jalvoVan.MapsAndFacility.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace jalvoVan.MapsAndFacility.Views
{
	public partial class MapsAndFacilityHomePage : ContentPage
	{
	}
}
