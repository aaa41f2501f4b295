/*
 * Drives the environment desk screen on top of the shared desk-control base, always passing false
 * for the light flag so desk cards get no light-button adjustment. The constructor wires the
 * inherited commands and passes itself as the environment view model, so after a default desk
 * change or a favourite deletion the base class refreshes through GetEntities. GetEntities loads
 * the desk list first and then the outdoor temperature. Temperature changes are posted through the
 * shared PostEwcChange, with IsBusy blocking overlapping requests.
 */
namespace jalvoVan.ParkAndRide.ViewModels.DeskControl
{
    using jalvoVan.Core;
    using jalvoVan.ParkAndRide.Models.DeskControl;
    using jalvoVan.ParkAndRide.Services;
    using Prism.Commands;
    using Prism.Navigation;
    using System;
    using System.Threading.Tasks;
    using Xamarin.Essentials;
    using CustomException = jalvoVan.Core.CustomException;

    public class EnvironmentViewModel : BaseDeskControl
    {
        public EnvironmentViewModel(INavigationService navigationService, IEwcServices eWCServices)
            : base(navigationService, eWCServices)
        {
            try
            {
                IsDefaultVisible = false;
                MainView = false;
                IsFloatingButtonVisible = true;
                // This second assignment sets the final value, so guests get no floating button.
                IsFloatingButtonVisible = !CoreAppData.IsGuest;
                // With isNew true the base sends DeskAllocated as false, and it adds
                // IsNewEwcEnabled only when EWCPostObj has been set by a desk load.
                ControlOthersCommand = new DelegateCommand(async () => await ControlOthersCommandAction(EWCPostObj, UserFavDeskList, false, true)).ObservesCanExecute(() => CanNavigate);
                ChangeDefaultCommand = new DelegateCommand(async () => await ChangeDefaultAction(this, null)).ObservesCanExecute(() => CanNavigate);
                EditFavDeskCommand = new DelegateCommand<EwcModel>(async x => await EditFavDeskAction(x, false)).ObservesCanExecute(() => CanNavigate);
                DeleteFavDeskCommand = new DelegateCommand<EwcModel>(async x => await DeleteFavDeskAction(x, this, null)).ObservesCanExecute(() => CanNavigate);
            }
            catch (Exception ex)
            {
                CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Gets the entities.
        /// </summary>
        /// <param name="isLight">if set to <c>true</c> [is light].</param>
        public async Task GetEntities(bool isLight)
        {
            // GetDeskInformation clears IsBusy in its own finally block, so GetCurrentTemperature
            // sets it again.
            await GetDeskInformation(isLight);
            await GetCurrentTemperature();
        }

        /// <summary>
        /// Gets the current temperature.
        /// </summary>
        private async Task GetCurrentTemperature()
        {
            IsBusy = true;
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                try
                {
                    OpenWeatherForecastModel weatherResponse = await _eWCServices.OpenWeatherForecastCall();
                    if (weatherResponse == null || weatherResponse._OpenWeatherLists.Count == 0)
                    {
                        // An empty forecast leaves the earlier temperature text and visibility as
                        // they were, while the finally block still clears IsBusy.
                        return;
                    }

                    // The integer part is kept by cutting at the first dot, so a day temperature
                    // of 23.7 shows as "23".
                    TemparatureValueText = weatherResponse._OpenWeatherLists[0].TemperatureInformation.DayTemperature.ToString().Split('.')[0];
                    IsTemperatureVisible = true;
                }
                catch (Exception ex)
                {
                    CustomException.AnalyticsSingleton.GetInstance.Analyze(ex);
                }
                finally
                {
                    IsBusy = false;
                }
            }
            else
            {
                IsBusy = false;
                CoreAppData.GetInstance.NoConnectivityAlert();
            }
        }

        /// <summary>
        /// Temparatures the command action.
        /// </summary>
        /// <param name="desk">The desk.</param>
        public async Task TemparatureCommandAction(EwcModel desk)
        {
            EwcPostModel ewcCard = new EwcPostModel(desk);
            // Taps that come while another request is running are dropped, not queued.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            // PostEwcChange catches its own exceptions, so the reset below is still reached when
            // the call fails.
            await PostEwcChange(EwcType.Temperature, ewcCard);
            IsBusy = false;
        }
    }
}
