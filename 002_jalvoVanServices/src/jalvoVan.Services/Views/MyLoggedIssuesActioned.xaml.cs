/*
 * Code-behind for a Xamarin.Forms page; it adds no logic beyond loading its XAML layout.
 */
using Xamarin.Forms;
using jalvoVan.Core.Models;
using jalvoVan.Core.Helpers;
using jalvoVan.Core.Services;
using Newtonsoft.Json;
using jalvoVan.Core.Interfaces;
using Prism.Navigation;
using Prism.Services;
using jalvoVan.Services.ViewModels;
using System.Timers;

namespace jalvoVan.Services.Views
{
    public partial class MyLoggedIssuesActioned : ContentPage
	{
        public MyLoggedIssuesActioned ()
		{
			// Builds the page from its XAML, so named elements are null until this call returns.
			InitializeComponent ();
		}
	}
}
