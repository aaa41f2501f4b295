/*
 * Drives the screen that lists the current user's ride requests, with edit, delete and create
 * actions. Init first fills the inherited RideOffers collection with six shimmer placeholders,
 * then queues GetRideRequests on the main thread. GetRideRequests fetches by CoreAppData.UserID
 * and replaces the placeholders with mapped models, or shows the no-data text. Edit navigates to
 * the passenger creation page with the chosen model. Delete asks for confirmation, calls the
 * inherited DeleteRideOffer and removes the matching rows locally instead of reloading. IsBusy,
 * RideOffers and NoDataTextVisibility are shared with the base class and the bound view.
 */
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Resources;
using jalvoVan.ParkAndRide.Models.Carpool;
using jalvoVan.ParkAndRide.Popups;
using jalvoVan.ParkAndRide.Services;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace jalvoVan.ParkAndRide.ViewModels.Carpool
{
    public class RideRequestsViewModel : BaseManageRides
	{

        private readonly IParkAndRideServices _parkAndRideServices;
        public ICommand OnRideEditCommand { get; private set; }
        public ICommand OnRideDeleteCommand { get; private set; }
        public ICommand CustomCreateCommuteCommand { get; private set; }

        public RideRequestsViewModel(INavigationService navigationService, IParkAndRideServices parkAndRideServices, IPageDialogService pageDialogService)
            :base(navigationService,parkAndRideServices,pageDialogService)
        {
            _parkAndRideServices = parkAndRideServices;
            // Each row command passes the tapped CarpoolDriverModel to its handler. The create
            // command always tags the ride request page as its origin.
            OnRideEditCommand = new Command<CarpoolDriverModel>(async x => await OnRideEditCommandAction(x));
            OnRideDeleteCommand = new Command<CarpoolDriverModel>(async x => await OnRideDeleteCommandAction(x));
            CustomCreateCommuteCommand = new Command(async () => await CreateCommuteCommandAction(NavData.RideRequestPage));
        }

        public async Task OnRideEditCommandAction(CarpoolDriverModel obj)
        {
            // The IsBusy check drops repeated taps while a navigation or load is in progress.
            if (!IsBusy)
            {
                try
                {
                    IsBusy = true;
                   
                    // "Edit" carries the model that prefills the passenger form. "NavParam" tells
                    // the target page it was opened from the ride request list.
                    var navParam = new NavigationParameters
                    {
                        { "Edit", obj },
                        { "NavParam", NavData.RideRequestPage }
                    };
                    // UWP navigates by the path constant, and the other platforms navigate by the
                    // page constant.
                    if (Device.RuntimePlatform == "UWP")
                    {
                        await NavigationService.NavigateAsync(NavData.CreatePassengerPath, navParam);
                    }
                    else 
                    {
                        await NavigationService.NavigateAsync(NavData.CreatePassenger, navParam);
                    }
                    
                    IsBusy = false;
                }
                catch (Exception e)
                {
                    AnalyticsSingleton.GetInstance.Analyze(e);
                }
            }
        }

        public async Task OnRideDeleteCommandAction(CarpoolDriverModel obj)
        {
            try
            {
                var confirmationPopup = new CustomDialogPopup(AppResources.DeleteRideOffer, AppResources.AreYouSureText);
                await PopupNavigation.Instance.PushAsync(confirmationPopup, true);
                // Show completes when the user answers the popup, and only a true answer goes on
                // to delete.
                var confirmDelete = await confirmationPopup.Show();
                if (confirmDelete)
                {
                    IsBusy = true;
                    // The delete runs on a pool thread and is awaited through ContinueWith. Its
                    // result is a pair: Item1 reports success, and Item2 holds the message shown
                    // when it fails.
                    var task = Task.Run(() => DeleteRideOffer(obj.ID, false));
                    await task.ContinueWith(t1 =>
                    {
                    });

                    if (task.Result.Item1)
                    {
                        // Looping over a ToList copy lets rows be removed from the observable
                        // collection without breaking the enumeration. Every row with the deleted
                        // ID is removed.
                        foreach (var item in RideOffers.ToList())
                        {
                            if (item.ID == obj.ID)
                            {
                                RideOffers.Remove(item);
                            }
                        }

                        // When the last row is gone the empty-state text is shown. The update is
                        // dispatched to the main thread because it sets a bound property.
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
                        CoreAppData.GetInstance.GenericAlert(string.Empty, task.Result.Item2);
                    }
                    IsBusy = false;
                }
            }
            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
        }

        public void Init()
        {
            try
            {
                // Placeholders go in first, so the list shows shimmer rows while the real request
                // is pending.
                LoadPlaceHolderData();
                MainView = Helper.CarpoolMainView;

                if(Device.RuntimePlatform == "UWP")
                {
                    // The fetch is queued on the main thread rather than awaited, so Init returns
                    // before any data arrives.
                    Device.BeginInvokeOnMainThread(async () => await GetRideRequests());
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () => await GetRideRequests());
                }
            }
            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
        }

        public async Task GetRideRequests()
        {
            try
            {
                IsBusy = true;

                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    // The list is cleared only after the response arrives, so the placeholders
                    // stay visible during the wait. A null response or any non-success code leaves
                    // the list empty and shows the no-data text.
                    var carpoolRideOffersModel = await _parkAndRideServices.GetRideRequests(CoreAppData.UserID);
                    RideOffers.Clear();

                    if (carpoolRideOffersModel != null && carpoolRideOffersModel.Code == Core.Models.HttpResponseCode.Instance.Success)
                    {
                        foreach (var item in carpoolRideOffersModel.Data)
                        {
                            var fromHomeCommuteTime = item.FromHomeCommuteTime;
                            // Leading zeros are removed only in the display copies; for example,
                            // "08:30" becomes "8:30". The untrimmed values are still stored in
                            // FromHomeCommuteTime and FromOfficeCommuteTime.
                            fromHomeCommuteTime = fromHomeCommuteTime.TrimStart('0');

                            var fromOfficeCommuteTime = item.FromOfficeCommuteTime;
                            fromOfficeCommuteTime = fromOfficeCommuteTime.TrimStart('0');

                            RideOffers.Add(new CarpoolDriverModel
                            {

                                Address = item.Address,
                                CommuteFromLabel = item.CommuteFromLabel,
                                CommuteModeID = item.CommuteModeID,
                                CommuteToLabel = item.CommuteToLabel,
                                DayFridayActive = item.DayFridayActive,
                                DayMondayActive = item.DayMondayActive,
                                DaySaturdayActive = item.DaySaturdayActive,
                                DaySundayActive = item.DaySundayActive,
                                DayThursdayActive = item.DayThursdayActive,
                                DayTuesdayActive = item.DayTuesdayActive,
                                DayWednesdayActive = item.DayWednesdayActive,
                                FromHomeCommuteTime = item.FromHomeCommuteTime,
                                FromHomeCommuteType = item.FromHomeCommuteType,
                                FromOfficeCommuteTime = item.FromOfficeCommuteTime,
                                FromOfficeCommuteType = item.FromOfficeCommuteType,
                                Title = item.Title,
                                ID = item.ID,
                                Wwid = item.Wwid,
                                IsRoundTripOpted = item.IsRoundTripOpted,
                                HomeLocationId = item.HomeLocationId,
                                HomeLocationName = item.HomeLocationName,
                                CommuteModeName = item.CommuteModeName,
                                GetAlerts = item.GetAlerts,
                                FromHomeCommuteTimeUIDisplay = fromHomeCommuteTime,
                                FromOfficeCommuteTimeUIDisplay = fromOfficeCommuteTime,
                                OfficeLocationId = item.OfficeLocationId,
                                OfficeLocationName = item.OfficeLocationName,
                                StartDate = item.StartDate,
                                EndDate = item.EndDate
                            });
                        }

                        if (RideOffers.Count > 0)
                        {
                            // The collection returned by the inherited SetDays replaces
                            // RideOffers. This step runs only when at least one row was mapped.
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
                    // Offline, the placeholders are cleared and an alert is shown, but
                    // NoDataTextVisibility keeps its previous value.
                    RideOffers.Clear();
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
            }
            catch (Exception e)
            {
                // Any exception, whether from the service call or from the mapping, shows a
                // generic alert on the main thread and is logged.
                Device.BeginInvokeOnMainThread(() =>
                {
                    CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.FailedToFetchCommuteDetails);
                });

                AnalyticsSingleton.GetInstance.Analyze(e);
            }
            // This sits outside the try, so the busy flag is reset on the success, offline and
            // failure paths alike.
            IsBusy = false;
        }

        private void LoadPlaceHolderData()
        {
            // Six rows with filler text and ShowShimmer set give the view placeholder content. A
            // new collection is assigned, so earlier rows are discarded.
            var data = "xxxxxxxxxxx";
            RideOffers = new System.Collections.ObjectModel.ObservableCollection<CarpoolDriverModel>();
            for (int k = 0; k < 6; k++)
            {
                var item = new CarpoolDriverModel
                {
                    Title = data,
                    OfficeLocationName = data,
                    FromHomeCommuteTime = data,
                    FromOfficeCommuteTime = data,
                    FromOfficeCommuteTimeUIDisplay = data,
                    FromHomeCommuteTimeUIDisplay = data,
                    ShowShimmer = true
                };
                RideOffers.Add(item);
            }
        }
    }
}
