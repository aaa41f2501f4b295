/*
 * Loads the country list in the background, lets the user highlight one country, and then moves on
 * to building selection. Picking a country immediately stores its ID in CoreAppData and
 * Preferences and its name in SmartAppData, which the building screen's country-based query relies
 * on. The save command only checks that a choice exists, records that country's EULA page name and
 * navigates. PreviousData tracks the highlighted row and is preset from the stored CountryId when
 * the list loads.
 */
using jalvoVan.Core;
using jalvoVan.Core.Constants;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Models;
using jalvoVan.Core.Resources;
using jalvoVan.Core.ViewModels;
using jalvoVan.Models;
using jalvoVan.Services;
using jalvoVan.Views;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace jalvoVan.ViewModels
{
    public class CountryListViewModel : ViewModelBase
    {
        private readonly IMainServices _MainServices;

        private ObservableCollection<CountryInfoDetailsList> _countryCollection;
        public ObservableCollection<CountryInfoDetailsList> CountryCollection { get { return _countryCollection; } set { _countryCollection = value; RaisePropertyChanged(nameof(CountryCollection)); } }

        public ICommand BuildingLocationSelectedCommand { get; set; }
        public ICommand SaveBuildingLocation { get; set; }
        /// <summary>
        /// The highlighted country, shared by the tap command, the loader and save; while it is
        /// null, save shows an alert instead of navigating.
        /// </summary>
        private CountryInfoDetailsList PreviousData;


        public CountryListViewModel(INavigationService navigationService, IMainServices mainServices, IPageDialogService dialogService)
            : base(navigationService)
        {
            _MainServices = mainServices;
            BuildingLocationSelectedCommand = new Command<CountryInfoDetailsList>(BuildingLocationSelectedAction);
            SaveBuildingLocation = new Command(async () => await SaveBuildingLocationAction());
            // Fire-and-forget load on a thread-pool task; the collection is assigned on the main
            // thread inside.
            Task.Run(async () => await BuildingLocationAPI());
        }

        /// <summary>
        /// Resets the previous row's colours, highlights the tapped one and persists its CountryId
        /// right away, so the choice is stored even before save is pressed.
        /// </summary>
        void BuildingLocationSelectedAction(CountryInfoDetailsList data)
        {
            if (PreviousData != null)
            {
                PreviousData.IsSelectedColor = "White";
                PreviousData.IsTextColor = "#252525";
            }
            data.IsSelectedColor = "#00AEEF";
            data.IsTextColor = "White";
            SmartAppData.SelectedCountryName = data.CountryName;
            CoreAppData.CountryId = data.CountryId;
            Xamarin.Essentials.Preferences.Set("CountryId", CoreAppData.CountryId);
            PreviousData = data;
        }
        async Task SaveBuildingLocationAction()
        {
            if (PreviousData == null)
            {
                await Application.Current.MainPage.DisplayAlert(string.Empty, AppResources.ChooseCountry, AppResources.OkayText);
            }
            else
            {
                // EULAPageName is taken from the chosen country; the building screen later
                // navigates to it when no building was stored before.
                CoreAppData.EULAPageName = PreviousData.EulaPagename;
                await NavigationService.NavigateAsync(NavigationData.BuildingLocationsPage);
            }
        }

        async Task BuildingLocationAPI()
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    IsBusy = true;
                    var ssoResponse = await _MainServices.GetCountryListInfo();
                    if (ssoResponse.Response.Code == HttpResponseCode.Instance.Success)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // Replaces the collection, then preselects the first row whose
                            // CountryId equals the stored CoreAppData.CountryId so a returning
                            // user can save without tapping.
                            CountryCollection = new ObservableCollection<CountryInfoDetailsList>(ssoResponse.Response.BuildingLocationList);
                            foreach (var data in CountryCollection)
                            {
                                if (data.CountryId == CoreAppData.CountryId)
                                {
                                    data.IsSelectedColor = "#00AEEF";
                                    data.IsTextColor = "White";
                                    PreviousData = data;
                                    break;
                                }
                            }
                        });

                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert(string.Empty, AppResources.SomethingWentWrongText, AppResources.OkayText);
                    }
                }
                else
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        CoreAppData.GetInstance.NoConnectivityAlert();
                    });
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Back on this screen always offers the exit popup. PushAsync is not awaited, so only
        /// synchronous failures reach the catch block.
        /// </summary>
        public void BackButtonPressed()
        {
            try
            {
                Core.Popups.ExitAppPopUp popuppage = new Core.Popups.ExitAppPopUp("Disclaimer");
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(popuppage);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
    }
}
