/*
 * Lets the user pick a building, saves the choice on the server, and copies the building's details
 * into CoreAppData and device Preferences. Construction fills the list with shimmer placeholders,
 * then fetches the real list in the background and replaces the collection on the main thread,
 * preselecting the stored building. PreviousData holds the current selection and is shared by the
 * tap command, the loader and the save path. Saving first asks for confirmation through a
 * LogoutPopUp message. It posts only after that message arrives, then routes to the EULA page for
 * a first choice or to home otherwise.
 */
using jalvoVan.Core;
using jalvoVan.Core.Constants;
using jalvoVan.Core.Controls;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Models;
using jalvoVan.Core.Popups;
using jalvoVan.Core.Resources;
using jalvoVan.Core.ViewModels;
using jalvoVan.Models;
using jalvoVan.Services;
using jalvoVan.Views.Popups;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace jalvoVan.ViewModels
{
    public class BuildingLocationViewModel : ViewModelBase
    {
        private readonly IMainServices _MainServices;

        private ObservableCollection<BuildingLocationListModel> _buildingLocationCollection;
        /// <summary>
        /// The highlighted item. It is null until the user taps a row or the loaded list contains
        /// the stored BuildingId, and saving is refused while it is null.
        /// </summary>
        private BuildingLocationListModel PreviousData;
        public ObservableCollection<BuildingLocationListModel> BuildingLocationCollection { get { return _buildingLocationCollection; } set { _buildingLocationCollection = value; RaisePropertyChanged(nameof(BuildingLocationCollection)); } }

        public ICommand BuildingLocationSelectedCommand { get; set; }
        public ICommand SaveBuildingLocation { get; set; }

        public BuildingLocationViewModel(INavigationService navigationService, IMainServices mainServices, IPageDialogService dialogService)
            : base(navigationService)
        {
            Title = AppResources.Selectbuilding;
            _MainServices = mainServices;
            BuildingLocationSelectedCommand = new Command<BuildingLocationListModel>(BuildingLocationSelectedAction);
            SaveBuildingLocation = new Command(async () => await SaveBuildingLocationAction());
            // Placeholders make the list render shimmer rows while the request runs.
            // BuildingLocationAPI replaces the whole collection only on success, so the
            // placeholders remain when the request fails or there is no connection.
            LoadPlaceHolderData();
            // Runs on a thread-pool task without being awaited, so the constructor returns before
            // data arrives. The collection update inside is marshalled to the main thread.
            Task.Run(async () => await BuildingLocationAPI());
        }

        /// <summary>
        /// Keeps a single highlighted row: the previous item gets the unselected colour pair back
        /// before the tapped item gets the highlighted pair. Tapping the same row twice leaves it
        /// highlighted.
        /// </summary>
        void BuildingLocationSelectedAction(BuildingLocationListModel data)
        {
            if (PreviousData != null)
            {
                PreviousData.IsSelectedColor = "White";
                PreviousData.IsTextColor = "#252525";
            }
            data.IsSelectedColor = "#00AEEF";
            data.IsTextColor = "White";
            PreviousData = data;
        }

        /// <summary>
        /// Nothing is posted here. The confirmation popup raises "BuildingLocationMessage", and
        /// only that handler calls the server.
        /// </summary>
        async Task SaveBuildingLocationAction()
        {
            if (PreviousData == null)
            {
                await Application.Current.MainPage.DisplayAlert(string.Empty, AppResources.ChooseBuildingLocation, AppResources.OkayText);
            }
            else
            {
                // Removing any earlier handler before subscribing keeps exactly one handler if
                // save is tapped several times. The handler also unsubscribes itself first, so one
                // confirmation posts once.
                MessagingCenter.Unsubscribe<LogoutPopUp>(this, "BuildingLocationMessage");
                MessagingCenter.Subscribe<LogoutPopUp>(this, "BuildingLocationMessage", async (sender) =>
                {
                    MessagingCenter.Unsubscribe<LogoutPopUp>(this, "BuildingLocationMessage");
                    try
                    {
                        if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                        {
                            IsBusy = true;
                            var request = new UpdateBUildingLocationModel()
                            {
                                Wwid = CoreAppData.UserID,
                                BuildingId = PreviousData.BuildingId,
                            };
                            var data = await _MainServices.PostBuildingLocation(request);
                            if (data.Response.Code == HttpResponseCode.Instance.Success)
                            {
                                // Captured before CoreAppData is overwritten. An empty stored
                                // BuildingName marks the first building choice, so EULAtoShown is
                                // true and the EULA page follows; with a name already stored it is
                                // false and the user goes home.
                                var EULAtoShown = CoreAppData.BuildingName != string.Empty ? false : true;
                                CoreAppData.BuildingId = PreviousData.BuildingId;
                                CoreAppData.BuildingName = PreviousData.BuildingName;
                                CoreAppData.TenantId = PreviousData.TenantId;
                                CoreAppData.TenantName = PreviousData.TenantName;
                                CoreAppData.CarpoolOfficeLocationId = PreviousData.CarpoolOfficeLocationId;
                                CoreAppData.CountryId = PreviousData.CountryId;
                                CoreAppData.CampusId = PreviousData.CampusId;
                                // Each value is written to Preferences under a fixed key as well
                                // as to CoreAppData, so the selection is persisted on the device
                                // and not held only in memory.
                                Xamarin.Essentials.Preferences.Set("CarpoolOfficeLocationId", CoreAppData.CarpoolOfficeLocationId);
                                Xamarin.Essentials.Preferences.Set("CountryId", CoreAppData.CountryId);
                                Xamarin.Essentials.Preferences.Set("BuildingId", CoreAppData.BuildingId);
                                Xamarin.Essentials.Preferences.Set("BuildingName", CoreAppData.BuildingName);
                                Xamarin.Essentials.Preferences.Set("TenantId", CoreAppData.TenantId);
                                Xamarin.Essentials.Preferences.Set("TenantName", CoreAppData.TenantName);
                                Xamarin.Essentials.Preferences.Set("CampusId", CoreAppData.CampusId);
                                Xamarin.Essentials.Preferences.Set("BuildingTimeZone", PreviousData.BuildingTimeZone);
                                CoreAppData.BuildingTimeZone = PreviousData.BuildingTimeZone;
                                CoreAppData.CurrencySymbol = PreviousData.CurrencySymbol;
                                Xamarin.Essentials.Preferences.Set("CurrencySymbol", CoreAppData.CurrencySymbol);
                                // Featured card lists and the floor selection are reset to empty
                                // so nothing from the earlier selection carries over to the new
                                // building.
                                SmartAppData.FeatureCardsLists = new List<FeaturedCard>();
                                SmartAppData.FeatureCardsListData = new List<FeaturedCard>();
                                CoreAppData.FloorSelection = string.Empty;
                                if (EULAtoShown)
                                {
                                    await NavigationService.NavigateAsync(CoreAppData.EULAPageName);
                                }
                                else
                                {
                                    CoreAppData.GetInstance.ChangeUniversalFabVisibility(false);
                                    CoaFloatingactionbutton.Current.MainButtonView = null;
                                    await NavigationService.NavigateAsync(NavigationData.HomePageFullPath);
                                }
                            }
                            else
                            {
                                await Application.Current.MainPage.DisplayAlert(string.Empty, AppResources.SomethingWentWrongText, AppResources.OkayText);
                            }
                        }
                        else
                        {
                            // Offline path: only an alert is shown. The handler already
                            // unsubscribed itself, so the user must tap save again to retry.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                CoreAppData.GetInstance.NoConnectivityAlert();
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions are reported to analytics and not rethrown. IsBusy is cleared
                        // here and again in finally.
                        IsBusy = false;
                        AnalyticsSingleton.GetInstance.Analyze(ex);
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                });
                var popupPage = new LogoutPopUp("BuildingLocationPopup", PreviousData.BuildingName);
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(popupPage);
            }
        }

        /// <summary>
        /// Chooses the endpoint by whether a building is already stored. A non-empty BuildingName
        /// uses BuildingLocationDetailsInfo, and an empty one uses the country-based query, which
        /// follows the country the user picked on the country list screen.
        /// </summary>
        async Task BuildingLocationAPI()
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    IsBusy = true;
                    var ssoResponse = CoreAppData.BuildingName != string.Empty ? await _MainServices.BuildingLocationDetailsInfo() : await _MainServices.BuildingLocationDetailsInfoCountryBased();
                    if (ssoResponse.Code == HttpResponseCode.Instance.Success)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // Replaces the collection, then highlights the first item whose
                            // BuildingId equals CoreAppData.BuildingId and makes it PreviousData,
                            // so save works without a tap. If no item matches, PreviousData keeps
                            // its earlier value, which is null on a fresh screen.
                            BuildingLocationCollection = new ObservableCollection<BuildingLocationListModel>(ssoResponse.BuildingLocationList);
                            foreach (var data in BuildingLocationCollection)
                            {
                                if (data.BuildingId == CoreAppData.BuildingId)
                                {
                                    data.IsTextColor = "White";
                                    data.IsSelectedColor = "#00AEEF";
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
        /// With a stored building, back returns home. With none stored, as in first-time setup,
        /// back shows the exit popup instead. Neither navigation call is awaited, so the try block
        /// catches only exceptions thrown synchronously.
        /// </summary>
        public void BackButtonPressed()
        {
            if (CoreAppData.BuildingName != "")
            {
                NavigationService.NavigateAsync(NavigationData.HomePageFullPath);
            }
            else
            {
                try
                {
                    ExitAppPopUp popuppage = new ExitAppPopUp("Disclaimer");
                    PopupNavigation.Instance.PushAsync(popuppage);
                }
                catch (Exception ex)
                {
                    AnalyticsSingleton.GetInstance.Analyze(ex);
                }
            }
        }
        /// <summary>
        /// Nine filler rows with ShowShimmer set and no BuildingId. They exist only until
        /// BuildingLocationAPI swaps in the real collection.
        /// </summary>
        private void LoadPlaceHolderData()
        {
            string placeholder = "xxxxxxxxxxxxx";
            BuildingLocationCollection = new ObservableCollection<BuildingLocationListModel>();
            for (int i = 0; i < 9; i++)
            {
                var data = new BuildingLocationListModel
                {
                    BuildingName = placeholder,
                    ShowShimmer = true
                };
                BuildingLocationCollection.Add(data);
            }
        }
    }
}
