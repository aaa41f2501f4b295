/*
 * Builds this Xamarin.Forms page from its XAML layout and keeps the navigation bar shown.
 */
using jalvoVan.Core.CustomRenderers;
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Services.Views
{
	public partial class SpecialOfferDetailPage : ContentPage
	{

		public SpecialOfferDetailPage ()
		{
			InitializeComponent ();

			// Takes effect only when this page is hosted inside a NavigationPage.
			NavigationPage.SetHasNavigationBar ( this, true );
		}
	}
}
