/*
 * Backs the carpool tab's toolbar with two commands: one opens the "more" popup and one opens the
 * filter popup. Both push the popup with animation through Rg.Plugins `PopupNavigation`. Each
 * popup gets this view model's navigation service, and any exception is reported to analytics
 * instead of being thrown.
 */
using System;
using System.Windows.Input;
using System.Threading.Tasks;

using Prism.Navigation;

using Xamarin.Forms;

using jalvoVan.ParkAndRide.Views.Carpool;
using jalvoVan.Core.ViewModels;
using jalvoVan.Core.CustomException;
using Rg.Plugins.Popup.Services;

namespace jalvoVan.ParkAndRide.ViewModels.Carpool
{
	public class CarpoolTabViewModel : ViewModelBase
	{
        public ICommand CarpoolMorePopUpCommand { get; private set; }

        public ICommand FilterPopUpCommand { get; private set; }

        public CarpoolTabViewModel(INavigationService navigationService)
            : base(navigationService)
        {
            CarpoolMorePopUpCommand = new Command(async () => await CarpoolMorePopUpAction());
            FilterPopUpCommand = new Command(async () => await FilterCommandAction());
        }

        async Task CarpoolMorePopUpAction()
        {
            try
            {
                // A new popup page is built on every invocation, so no popup state survives
                // between openings.
                var pg = new CarpoolPopUpPage(NavigationService);
                await PopupNavigation.Instance.PushAsync(pg, true);
            }
            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
        }

        async Task FilterCommandAction()
        {
            try
            {
                // Same pattern as the "more" popup: a new filter page receives the shared
                // navigation service each time.
                var pg = new CarpoolFilterPopupPage(NavigationService);
                await PopupNavigation.Instance.PushAsync(pg, true);
            }
            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
        }
    }
}
