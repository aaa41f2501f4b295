/*
 * Shows a carpool popup whose handlers each first await closing the popup through the shared
 * CoreAppData instance, then may navigate with the injected Prism navigation service. The location
 * handler opens the change-location page in single-location mode, and the manage-rides handler
 * opens the manage-rides tabbed page. Every handler catches any exception and passes it to the
 * analytics singleton instead of rethrowing.
 */
#pragma warning disable RCS1031 // Remove unnecessary blank line quoted from warning.
#pragma warning disable XF0002 
#pragma warning disable RECS0031 // Remove unnecessary blank line.
#pragma warning disable RCS1043 
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.CustomRenderers;
using Prism.Navigation;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.ParkAndRide.Views.Carpool
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CarpoolPopUpPage : PopupPage
    {
        /// <summary>
        /// Set once in the constructor and used only by the two handlers that navigate.
        /// </summary>
        INavigationService _navigationServiceobj;
        public CarpoolPopUpPage(INavigationService navigationService)
        {
            InitializeComponent();
            _navigationServiceobj = navigationService;

        }

		async void Button_Clicked(object sender, EventArgs e)
		{
			try
			{
                await CoreAppData.GetInstance.RemovePopupPageMethod(false);

            }
            catch (Exception exception)
			{
				AnalyticsSingleton.GetInstance.Analyze(exception);
			}
		}

		async void Location_Tapped(object sender, EventArgs e)
		{
			try
			{
                await CoreAppData.GetInstance.RemovePopupPageMethod(false);

				var navigationParameters = new NavigationParameters();
                navigationParameters.Add("IsSingleLocation", true);
                // Read at tap time, so it carries whatever carpool location id the shared app data
                // holds then.
                navigationParameters.Add("SingleLocation", ParkAndRideAppData.GetInstance.CarpoolLocationMasterId);
				// Runs only after the popup removal above has completed.
				await _navigationServiceobj.NavigateAsync(NavData.ChangeLocationPage, navigationParameters);


            }
            catch (Exception exception)
			{
				AnalyticsSingleton.GetInstance.Analyze(exception);
			}
		}

		async void ManageRides_Tapped(object sender, EventArgs e)
		{
			try
			{
                await CoreAppData.GetInstance.RemovePopupPageMethod(false);
                await _navigationServiceobj.NavigateAsync(NavData.ManageRidesTabbedPage);
            }
            catch (Exception exception)
			{
				AnalyticsSingleton.GetInstance.Analyze(exception);
			}
		}
		/// <summary>
		/// Closes the popup without navigating, the same as Button_Clicked.
		/// </summary>
		async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
		{
			try
			{
               await  CoreAppData.GetInstance.RemovePopupPageMethod(false);

            }
            catch (Exception exception)
			{
				AnalyticsSingleton.GetInstance.Analyze(exception);
			}
		}

	}
}
