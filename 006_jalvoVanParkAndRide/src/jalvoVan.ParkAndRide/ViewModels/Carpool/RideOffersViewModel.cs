/*
 * Lists the signed-in user's own ride offers and lets them edit, delete or create one. Init fills
 * RideOffers with shimmer placeholders and then queues GetRideOffers on the main thread, which
 * replaces them with data from the park-and-ride service. NoDataTextVisibility tracks whether any
 * offer remains after a load or a delete. Edit navigates to the driver setup page with the chosen
 * offer. Delete asks for confirmation and removes the offer from the list only after the service
 * reports success.
 */
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Helpers;
using jalvoVan.Core.Models;
using jalvoVan.Core.Resources;
using jalvoVan.ParkAndRide.Helpers;
using jalvoVan.ParkAndRide.Models.Carpool;
using jalvoVan.ParkAndRide.Popups;
using jalvoVan.ParkAndRide.Services;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using static jalvoVan.ParkAndRide.Helper;
using Connectivity = Xamarin.Essentials.Connectivity;
using NetworkAccess = Xamarin.Essentials.NetworkAccess;
using System.Collections.ObjectModel;

namespace jalvoVan.ParkAndRide.ViewModels.Carpool
{
    public class RideOffersViewModel : BaseManageRides
    {
        public ICommand OnRideEditCommand { get; private set; }
        public ICommand OnRideDeleteCommand { get; private set; }
        public ICommand CustomCreateCommuteCommand { get; private set; }


        /// <summary>
        /// Used by GetRideOffers; the same instance is also passed to the base class.
        /// </summary>
        private readonly IParkAndRideServices _parkAndRideServices;



        /// <summary>
        /// Edit and delete receive the tapped CarpoolDriverModel, and create passes
        /// NavData.RideOfferPage to the inherited CreateCommuteCommandAction.
        /// </summary>
        public RideOffersViewModel(INavigationService navigationService, IParkAndRideServices parkAndRideServices, IPageDialogService pageDialogService) : base(navigationService, parkAndRideServices, pageDialogService)
        {
            _parkAndRideServices = parkAndRideServices;

            OnRideEditCommand = new Command<CarpoolDriverModel>(async (CarpoolDriverModel x) => await OnRideEditCommandAction(x));
            OnRideDeleteCommand = new Command<CarpoolDriverModel>(async (CarpoolDriverModel x) => await OnRideDeleteCommandAction(x));
            CustomCreateCommuteCommand = new Command(async () => await CreateCommuteCommandAction(NavData.RideOfferPage));


        }

        /// <summary>
        /// Opens the driver setup page with the offer under "Edit" and this page under "NavParam".
        /// UWP uses the CreateDriverPath route and other platforms use CreateDriver. IsBusy blocks
        /// a second tap until the navigation call returns.
        /// </summary>
        public async Task OnRideEditCommandAction(CarpoolDriverModel obj)
        {
            try
            {
                if (!IsBusy)
                {
                    IsBusy = true;
                    NavigationParameters navigationParameters = new NavigationParameters
                    {
                        { "Edit", obj },
                        { "NavParam", NavData.RideOfferPage }
                    };

                    if (Device.RuntimePlatform == Device.UWP)
                    {
                        await NavigationService.NavigateAsync(NavData.CreateDriverPath, navigationParameters);
                    }
                    else
                    {
                        await NavigationService.NavigateAsync(NavData.CreateDriver, navigationParameters);
                    }
                    IsBusy = false;
                }
            }
            catch (Exception ex) { AnalyticsSingleton.GetInstance.Analyze(ex); }
        }
        public async Task OnRideDeleteCommandAction(CarpoolDriverModel obj)
        {
            try
            {
                // Nothing further happens unless the user confirms in the popup.
                CustomDialogPopup confirmationPopup = new CustomDialogPopup(AppResources.DeleteRideOffer, AppResources.AreYouSureText);
                await PopupNavigation.Instance.PushAsync(confirmationPopup);

                if (await confirmationPopup.Show())
                {

                    IsBusy = true;
                    // DeleteRideOffer yields a pair: Item1 reports success and Item2 carries the
                    // message shown on failure.
                    var tsk = Task.Run(() => DeleteRideOffer(obj.ID, true));

                    // The empty continuation only waits for the delete to finish. ContinueWith
                    // completes even when tsk faults, and reading tsk.Result below then throws
                    // into the catch.
                    await tsk.ContinueWith(t1 =>
                    {
                    });

                    if (tsk.Result.Item1)
                    {
                        // Loops over a ToList copy so that items can be removed from RideOffers
                        // inside the loop; every entry with the matching ID is removed.
                        foreach (var deleteRide in RideOffers.ToList())
                        {
                            if (deleteRide.ID == obj.ID)
                            {
                                RideOffers.Remove(deleteRide);
                            }
                        }
                        // Deleting the last offer shows the no-data text, set on the main thread.
                        if (RideOffers.Count == 0)
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                NoDataTextVisibility = true;
                            });
                        }
                    }
                    else
                    {
                        // On failure the list is left unchanged and the service's message is
                        // shown.
                        CoreAppData.GetInstance.GenericAlert(string.Empty, tsk.Result.Item2);
                    }

                    IsBusy = false;
                }
            }
            catch (Exception ex) { AnalyticsSingleton.GetInstance.Analyze(ex); }
        }

        /// <summary>
        /// Placeholders are added synchronously, then the load is queued on the main thread; both
        /// platform branches queue the same GetRideOffers call.
        /// </summary>
        public void Init()
        {
            try
            {
                //PlaceHolder
                LoadPlaceHolderData();


                MainView = Helper.CarpoolMainView;

                if (Device.RuntimePlatform == Device.UWP)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await GetRideOffers();
                    });
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () => await GetRideOffers());
                }
            }
            catch (Exception ex) { AnalyticsSingleton.GetInstance.Analyze(ex); }
        }

        /// <summary>
        /// Loads the offers and rebuilds RideOffers. The list is cleared only after the service
        /// call returns, so the placeholders stay visible during the request. When offline, the
        /// list is cleared and a connectivity alert is shown. Any exception is reported and shown
        /// as a fetch-failed alert, and IsBusy is reset after the try/catch.
        /// </summary>
        public async Task GetRideOffers()
        {
            try
            {
                IsBusy = true;
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    RideOfferListModel rideOfferListModel = await _parkAndRideServices.GetRideOffers(CoreAppData.UserID);
                    RideOffers.Clear();
                    // A null response or a non-success code leaves the list empty and shows the
                    // no-data text.
                    if (rideOfferListModel != null && rideOfferListModel.Code == HttpResponseCode.Instance.Success)
                    {
                        foreach (var d in rideOfferListModel.Data)
                        {
                            var fromhomeUIDisplay = d.FromHomeCommuteTime;
                            // TrimStart removes every leading '0', so "08:30" becomes "8:30" for
                            // display, while the raw times are still copied unchanged.
                            fromhomeUIDisplay = fromhomeUIDisplay.TrimStart(new Char[] { '0' });

                            var fromofficeUIDisplay = d.FromOfficeCommuteTime;
                            fromofficeUIDisplay = fromofficeUIDisplay.TrimStart(new Char[] { '0' });


                            // AdditionalDetails is built from the two extras; for example, a
                            // travel time of 10 and a distance of 5 give "+10 minutes & +5 kms".
                            RideOffers.Add(new CarpoolDriverModel
                            {
                                Address = d.Address,
                                CommuteFromLabel = d.CommuteFromLabel,
                                CommuteModeID = d.CommuteModeID,
                                CommuteToLabel = d.CommuteToLabel,
                                DayFridayActive = d.DayFridayActive,
                                DayMondayActive = d.DayMondayActive,
                                DaySaturdayActive = d.DaySaturdayActive,
                                DaySundayActive = d.DaySundayActive,
                                DayThursdayActive = d.DayThursdayActive,
                                DayTuesdayActive = d.DayTuesdayActive,
                                DayWednesdayActive = d.DayWednesdayActive,
                                FromHomeCommuteTime = d.FromHomeCommuteTime,
                                FromHomeCommuteType = d.FromHomeCommuteType,
                                FromOfficeCommuteTime = d.FromOfficeCommuteTime,
                                FromOfficeCommuteType = d.FromOfficeCommuteType,
                                Title = d.Title,
                                ID = d.ID,
                                Wwid = d.Wwid,
                                IsRoundTripOpted = d.IsRoundTripOpted,
                                HomeLocationId = d.HomeLocationId,
                                HomeLocationName = d.HomeLocationName,
                                CommuteModeName = d.CommuteModeName,
                                AdditionalDistance = d.AdditionalDistance,
                                AdditionalTraveltime = d.AdditionalTraveltime,
                                CarModel = d.CarModel,
                                AvailableSeats = d.AvailableSeats,
                                StopLocationNames = d.StopLocationNames,
                                PickupDays = d.PickupDays,
                                StopLocationsIDs = d.StopLocationsIDs,
                                AdditionalDetails = "+" + d.AdditionalTraveltime.ToString() + " minutes & +" + d.AdditionalDistance.ToString() + " kms",
                                GetAlerts = d.GetAlerts,
                                FromHomeCommuteTimeUIDisplay = fromhomeUIDisplay,
                                FromOfficeCommuteTimeUIDisplay = fromofficeUIDisplay,
                                OfficeLocationId = d.OfficeLocationId,
                                OfficeLocationName = d.OfficeLocationName,
                                StartDate = d.StartDate,
                                EndDate = d.EndDate
                            });
                        }
                        if (RideOffers.Count > 0)
                        {
                            // The inherited SetDays returns the collection that replaces
                            // RideOffers, and it runs only when at least one offer was added.
                            RideOffers = SetDays(RideOffers);
                            NoDataTextVisibility = false;
                        }
                        else
                        {
                            NoDataTextVisibility = true;
                        }
                    }
                    else
                    {
                        NoDataTextVisibility = true;
                    }
                }
                else
                {
                    RideOffers.Clear();
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);

                Device.BeginInvokeOnMainThread(() =>
                {
                    CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.FailedToFetchCommuteDetails);
                });
            }
            IsBusy = false;
        }

        private void LoadPlaceHolderData()
        {
            // Replaces RideOffers with six shimmer rows, which GetRideOffers clears once the
            // service responds.
            string placeholderText = "xxxxxxxxxxx";

            RideOffers = new ObservableCollection<CarpoolDriverModel>();

            for (int i = 0; i < 6; i++)
            {
                var listItem = new CarpoolDriverModel
                {
                    Title = placeholderText,
                    OfficeLocationName = placeholderText,
                    ShowShimmer = true
                };
                RideOffers.Add(listItem);
            }
        }

    }
}
