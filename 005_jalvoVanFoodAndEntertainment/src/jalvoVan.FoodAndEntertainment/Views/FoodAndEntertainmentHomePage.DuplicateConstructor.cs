/*
 * Builds the home page by loading its XAML layout, which is compiled at build time because of the
 * XamlCompilation attribute.
 */
#region Using Directives

using jalvoVan.Core;
using jalvoVan.Core.Controls;
using jalvoVan.Core.CustomRenderers;
using jalvoVan.Core.Helpers;
using jalvoVan.Core.Models;
using jalvoVan.Core.Resources;
using jalvoVan.FoodAndEntertainment.Helpers;
using jalvoVan.FoodAndEntertainment.Controls;
using jalvoVan.FoodAndEntertainment.Models;
using jalvoVan.FoodAndEntertainment.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Svg;

#endregion

namespace jalvoVan.FoodAndEntertainment.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FoodAndEntertainmentHomePage : ContentPage
	{
		public FoodAndEntertainmentHomePage ()
		{
			// Loads the XAML-defined controls into this partial class, so any elements named in
			// the XAML stay null until this call runs.
			InitializeComponent ();
		}
	}
}
