/*
 * Switches the page between a default view showing a search icon and a search mode that shows the
 * search frame and hides the navigation bar. Cancelling the search or leaving the page restores
 * the default state and calls the view model's ReturnAction.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.GoogleMaps;
using jalvoVan.ParkAndRide.ViewModels.Carpool;
using jalvoVan.Core.Interfaces;
using jalvoVan.Core.CustomRenderers;
using Newtonsoft.Json;
using jalvoVan.Core.Resources;

namespace jalvoVan.ParkAndRide.Views.Carpool
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ChangeLocationPage : ContentPage
	{
		public ChangeLocationPage()
		{
			InitializeComponent();
			searchFrame.IsVisible = false;
		}
		protected override void OnDisappearing()
		{
			var vm = BindingContext as ChangeLocationViewModel;

			// Resets to the default state so the page reopens without search mode.
			searchFrame.IsVisible = false;
			saveLocationIcon.IsVisible = false;
			searchIcon.IsVisible = true;
			NavigationPage.SetHasNavigationBar(this, true);
			vm.ReturnAction();
			base.OnDisappearing();
		}

		void searchIcon_Clicked(object sender, EventArgs e)
		{
			// On UWP the navigation bar stays visible during search.
			if (Device.RuntimePlatform != "UWP")
			{
				NavigationPage.SetHasNavigationBar(this, false);
			}
			searchFrame.IsVisible = true;
			searchIcon.IsVisible = false;
			// Focusing voyager lets the user type right away.
			voyager.Focus();
		}
		void cancelSearchBtn_Clicked(object sender, EventArgs e)
		{
			var vm = BindingContext as ChangeLocationViewModel;
			searchFrame.IsVisible = false;
			searchIcon.IsVisible = true;
			NavigationPage.SetHasNavigationBar(this, true);
			vm.ReturnAction();
		}
	}
}
