/*
 * Gives the XAML-compiled view cell, derived from BaseTemplate, a parameterless constructor that
 * builds its markup.
 */
using System.Runtime.CompilerServices;
using jalvoVan.Core;
using jalvoVan.ParkAndRide.Views.Popup;
using jalvoVan.Services.Models;
using Prism.Common;
using Prism.Modularity;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.ParkAndRide.Views.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CurrentRideViewCell : jalvoVan.ParkAndRide.Helpers.BaseTemplate
	{
        public CurrentRideViewCell ()
		{
            // Loads the cell's XAML-defined elements; they stay unset until this call returns.
            InitializeComponent ();
		}
	}
}
