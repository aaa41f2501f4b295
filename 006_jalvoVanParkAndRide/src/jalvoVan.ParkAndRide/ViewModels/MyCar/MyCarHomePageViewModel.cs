/*
 * Runs a Prism view model for the user's registered-cars screen. On navigation it fills the list
 * with two shimmer placeholder cars, then fetches the user's registered vehicles and replaces
 * them, switching between an empty-state view and a list view. Commands open the register-car page
 * either to add a car (refused once two cars are listed) or to edit one, whose details travel as
 * navigation parameters. Removal goes through a confirmation popup, a delete call and then a full
 * reload of the list. The instance flag CanNavigate and the shared CoreAppData.CanRun flag
 * together gate the add and edit commands.
 */
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Services;
using jalvoVan.ParkAndRide.Models.MyCar;
using jalvoVan.ParkAndRide.Services;
using jalvoVan.ParkAndRide.Views;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Collections.Generic;
using jalvoVan.Core;
using jalvoVan.Core.Models;
using jalvoVan.Core.Resources;
using jalvoVan.Core.ViewModels;
using jalvoVan.Services;
using CustomException = jalvoVan.Core.CustomException;

namespace jalvoVan.ParkAndRide.ViewModels.MyCar
{
    public class MyCarHomePageViewModel : ViewModelBase
    {
        #region   Private Properety Here
        /// <summary>
        /// Car picked for removal, set by RemoveCarAction from the command parameter and read later
        /// by the popup callback and by DeleteAction; it stays null until a removal has been
        /// started.
        /// </summary>
        GetCars SelectedCarData;
        private readonly IParkAndRideServices _parkAndRideServices;
        ObservableCollection<GetCars> _carlist;

        /// <summary>
        /// Every assignment in this class sets these two as an opposite pair: MyCarMainView for the
        /// empty state, MyCarList for the list. Both start false.
        /// </summary>
        bool myCarMainView, myCarList;

        string carLocation;
        /// <summary>
        /// Starts true; the constructor turns it off for guest users.
        /// </summary>
        bool _IsFloatingButtonVisible = true;
        bool _deleteCarPopUpVisible;
        /// <summary>
        /// Watched by ObservesCanExecute on TapOnMyCarCommand and EditCarCommand, so setting it
        /// false disables both commands at once.
        /// </summary>
        bool _canNavigate = true;
        string lprNum;
        string loggedInUserName;
        /// <summary>
        /// Read by the CarLocation setter to build the floor, zone and slot text.
        /// </summary>
        GetCars getCarsModelClass = new GetCars();
        bool isVisibleAddCarIcon = true; string _lprno;
        #endregion

        #region   Public Properety Here
        public DelegateCommand TapOnMyCarCommand { get; set; }
        public ICommand RemoveCarCommand { get; set; }
        public ICommand EditCarCommand { get; set; }
        public ICommand CancelCommand { get; set; }
        public ICommand DeleteCommand { get; set; }
        public DeleteRegisteredCarModel deleteRegisteredCarModel { get; set; } = new DeleteRegisteredCarModel();
        public CreateOrRegisterCarModel createOrRegisterCarModel { get; set; } = new CreateOrRegisterCarModel();

        public bool IsFloatingButtonVisible
        {
            get
            {
                return _IsFloatingButtonVisible;
            }

            set
            {
                _IsFloatingButtonVisible = value;
                // Raised directly rather than through SetProperty, so bindings are notified even
                // when the value has not changed.
                RaisePropertyChanged("IsFloatingButtonVisible");
            }
        }

        public ObservableCollection<GetCars> CarList
        {
            get
            {
                return _carlist;
            }
            set
            {
                _carlist = value;
                RaisePropertyChanged("CarList");
            }
        }

        public bool MyCarMainView
        {
            get
            {
                return myCarMainView;
            }
            set
            {
                SetProperty(ref myCarMainView, value);
            }
        }

        public bool MyCarList
        {
            get
            {
                return myCarList;
            }
            set
            {
                SetProperty(ref myCarList, value);
            }
        }

        public GetCars GetCarsModelClass
        {
            get
            {
                return getCarsModelClass;
            }
            set
            {
                SetProperty(ref getCarsModelClass, value);
            }
        }

        public string CarLocation
        {
            get { return carLocation; }
            set
            {
                carLocation = GetCarsModelClass.FloorName + " " + GetCarsModelClass.ZoneName + " "+ getCarsModelClass.SlotNumber.ToString();
                SetProperty(ref carLocation, value);
            }
        }

        public bool DeleteCarPopUpVisible
        {
            get
            {
                return _deleteCarPopUpVisible;
            }
            set
            {
                SetProperty(ref _deleteCarPopUpVisible, value);
            }
        }

        public string LprNum
        {
            get
            {
                return lprNum;
            }
            set
            {
                SetProperty(ref lprNum, value);
            }
        }

        public string LoggedInUserName
        {
            get
            {
                return loggedInUserName;
            }
            set
            {
                SetProperty(ref loggedInUserName, value);
            }
        }

        public bool IsVisibleAddCarIcon
        {
            get { return isVisibleAddCarIcon; }
            set
            {
                SetProperty(ref isVisibleAddCarIcon, value);
            }
        }

        public string LprNumber
        {
            get
            {
                return _lprno;
            }
            set
            {
                SetProperty(ref _lprno, value);
            }
        }

        public bool CanNavigate
        {
            get
            {
                return _canNavigate;
            }
            set
            {
                _canNavigate = value;
                // Always raises, even for an unchanged value, which makes the two observing
                // commands re-query CanExecute each time it is set.
                RaisePropertyChanged("CanNavigate");
            }
        }
        #endregion
        
        #region  Constructor Here
        public MyCarHomePageViewModel(INavigationService navigationService, IParkAndRideServices parkAndRideServices,
                                      IPageDialogService pageDialogService)
                                        :base(navigationService)
        {
            _parkAndRideServices = parkAndRideServices;
            CarList = new ObservableCollection<GetCars>();

            TapOnMyCarCommand = new DelegateCommand(async () =>
            {
                await TapOnMayCarAction();
            }).ObservesCanExecute(() => CanNavigate);

            // A plain Xamarin.Forms Command with no CanExecute, so removal is not gated by
            // CanNavigate the way add and edit are.
            RemoveCarCommand = new Command<object>(async (obj) =>
            {
                await RemoveCarAction(obj);
            });

            EditCarCommand = new DelegateCommand<GetCars>(async (x) =>
            {
                await EditCarAction(x);
            }).ObservesCanExecute(() => CanNavigate);

            CancelCommand = new Command(CancelAction);
            DeleteCommand = new Command( async () =>
            {
                await DeleteAction();
            });

            // Greeting is the localized label followed directly by the stored user name, with
            // nothing inserted between them.
            LoggedInUserName = AppResources.HeyLabel + AppData.UserName;

            //if user is guest
            if (CoreAppData.IsGuest)
            {
                // Guests cannot see the floating add button; nothing else in this class shows it
                // again.
                IsFloatingButtonVisible = false;
            }
        }

        private void CancelAction(object obj)
        {
            // Only hides the inline delete popup; SelectedCarData is kept.
            DeleteCarPopUpVisible = false;
        }

        private async Task DeleteAction()
        {
            await RemoveCarFromRegisteredList(SelectedCarData);
        }

        private async Task EditCarAction(GetCars obj)
        {
            // Disables edit and add before navigating so a second tap cannot start another
            // navigation. It becomes true again when OnNavigatingTo runs on a later visit, or in
            // the finally block of TapOnMayCarAction.
            CanNavigate = false;
            await EditCarFromRegisteredList(obj);
        }        

        public async Task EditCarFromRegisteredList(GetCars item)
        {
            try
            {
                // Every field the register page needs to prefill its form is passed under its own
                // key; the "EditCar" entry tells that page it is editing rather than adding.
                var param = new NavigationParameters {
                { "RegisteredID", item.RegisterId},
                { "CarImageKey", item.CarImage},
                { "FloorNameKey", item.FloorName},
                { "SlotNumberKey", item.SlotNumber},
                { "LprNoKey", item.LprNo},                
                { "CarTypeKey", item.CarType},
                { "CarLocatedAreaKey", item.CarLocatedArea},
                { "notifcationStatusKey", item.notifcationStatus},
                { "CarMakeKey", item.CarMake},
                { "CarModalKey", item.CarModel},
                { "EditCar", "Edit car" },
            };

                await NavigationService.NavigateAsync(NavData.RegisterCarPage, param);
            }
            catch (Exception e)
            {
                // Navigation errors are reported to analytics and swallowed, so the caller never
                // sees them.
                CustomException.AnalyticsSingleton.GetInstance.Analyze(e);
            }
        }

        private async Task RemoveCarAction(object obj)
        {
            // The whole tap is ignored while the shared popup wait flag is set.
            if (!CoreAppData.RgPluginWait)
            {
                // A parameter that is not a GetCars leaves SelectedCarData null.
                SelectedCarData = obj as GetCars;                                
                // The popup calls back with the user's choice; only true proceeds to the removal,
                // and any other answer just closes it.
                var popup = new CancelPopupPage(async (x) =>
                {
                    if (x == true)
                    {
                        await RemoveCarFromRegisteredList(SelectedCarData);
                    }
                });
                await PopupNavigation.Instance.PushAsync(popup);
            }
        }

        public async Task RemoveCarFromRegisteredList(GetCars obj)
        {
            try
            {
                // An empty list means nothing can be removed, so the empty state is shown and no
                // API call is made.
                if (CarList.Count == 0)
                {
                    MyCarMainView = true;
                    MyCarList = false;
                    return;
                }
                else
                {
                    // Only the first car whose RegisterId matches is deleted, and the loop returns
                    // at once, so the collection is never enumerated after the reload below
                    // replaces or clears it. If nothing matches, the method ends silently.
                    foreach (var item in CarList)
                    {
                        if (item.RegisterId == obj.RegisterId)
                        {
                            var registerId = Convert.ToInt32(obj.RegisterId);
                            await CallDeleteSelectedCarAPI(registerId);
                            return;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CustomException.AnalyticsSingleton.GetInstance.Analyze(e);
            }
        }

        public async Task CallDeleteSelectedCarAPI(int regID)
        {
            try
            {
                // Without internet access the user gets the connectivity alert and nothing is
                // sent.
                if (Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    IsBusy = true;
                    deleteRegisteredCarModel.UserParkingId = regID;
                    var resp = await _parkAndRideServices.PostDeleteRegisteredVehicle(deleteRegisteredCarModel);

                    // Success is judged by comparing the response message with the localized
                    // success string. On any other message the list is left as it was and IsBusy
                    // is simply reset.
                    if (resp.responseOfDelete.Message == AppResources.Success)
                    {
                        CoreAppData.GetInstance.InvokeToast(AppResources.CarInformationRemoved);
                        if (CarList != null)
                        {
                            // Cleared before the reload so the removed car disappears at once;
                            // CallGetCarsListAPI then swaps in a fresh collection.
                            CarList.Clear();
                        }
                        await CallGetCarsListAPI(AppData.UserID);
                    }
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
                // IsBusy is reset on every path: success, failure message, offline, and in the
                // catch block.
                IsBusy = false;
            }
            catch (Exception e)
            {
                IsBusy = false;
                CustomException.AnalyticsSingleton.GetInstance.Analyze(e);
            }
        }

        private async Task TapOnMayCarAction()
        {
            try
            {

                // CoreAppData.CanRun is shared state. When it is already false, this tap only
                // re-arms both flags and returns without navigating.
                if (!CoreAppData.CanRun)
                {
                    CoreAppData.CanRun  = CanNavigate = true;
                    return;
                }

                CanNavigate = false;
                CoreAppData.CanRun = false;

                // Two cars is the limit. Trace with two cars listed: the first tap shows this
                // alert and leaves CanRun false, the second tap hits the early return above and
                // resets it, and the third tap shows the alert again. The two placeholders from
                // LoadPlaceHolderData also count, so tapping before the fetch finishes shows this
                // alert.
                if (CarList.Count == 2)
                {
                    CoreAppData.GetInstance.GenericAlert(AppResources.AlertLabel, AppResources.MyCarAlertBody);
                    return;
                }
                await NavigationService.NavigateAsync(NavData.RegisterCarPage);
            }
            catch (Exception e)
            {
                CustomException.AnalyticsSingleton.GetInstance.Analyze(e);
                CoreAppData.CanRun = true;
            }
            finally
            {
                // Runs on every exit, including both early returns, so the add and edit commands
                // are enabled again. CanRun is handled separately.
                CanNavigate = true;
            }
        }
        #endregion

        #region   OnNavigatedTo Methods Here
        /// <summary>
        /// An async void override, so Prism does not wait for the fetch. Failures inside it are
        /// caught here and reported instead of reaching the caller.
        /// </summary>
        public async override void OnNavigatingTo(
            NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            CanNavigate = true;

            try
            {
                // Placeholders go in first so the list shows shimmer rows while the real data
                // loads.
                LoadPlaceHolderData();

                // LprNumber is taken only when the register page sent back all three keys; it is
                // then passed on to GetDataFromResponse.
                if (parameters.ContainsKey("IsCarRegistered") && parameters.ContainsKey("RegisteredCarTypeKey") && parameters.ContainsKey("CarNo"))
                {
                    LprNumber = (string)parameters["CarNo"];
                }

                // LoadPlaceHolderData has just assigned a new collection, so this check always
                // takes the list branch and shows the placeholders.
                if (CarList != null)
                {
                    MyCarMainView = false;
                    MyCarList = true;
                }
                else
                {
                    MyCarMainView = true;
                    MyCarList = false;
                }
                await CallGetCarsListAPI(AppData.UserID);
            }
            catch (Exception e)
            {
                CustomException.AnalyticsSingleton.GetInstance.Analyze(e);
            }
            // CanRun is re-armed only after the fetch has finished or failed.
            CoreAppData.CanRun = true;
        }
        
        public async Task CallGetCarsListAPI(string userId)
        {
            try
            {
                if (Xamarin.Essentials.Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    var getAllCarsModelClass = await _parkAndRideServices.GetRegisteredVehicles(userId);

                    // The old collection is replaced before the response is checked. When the code
                    // reports success but the data is null or the message differs, the list ends
                    // up empty and neither view flag changes.
                    CarList = new ObservableCollection<GetCars>();
                    if (getAllCarsModelClass.Response.Data != null && getAllCarsModelClass.Response.Message == AppResources.Success)
                    {
                        List<GetCars> getAllCarsModelList =  getAllCarsModelClass.Response.Data;
                        GetDataFromResponse(getAllCarsModelList, LprNumber);
                        MyCarMainView = false;
                        MyCarList = true;
                    }
                    else if (getAllCarsModelClass.Response.Code != HttpResponseCode.Instance.Success)
                    {
                        MyCarMainView = true;
                        MyCarList = false;
                    }
                }
                else
                {
                    // When offline, CarList keeps whatever it held before, which on first load is
                    // the two placeholders.
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
            }
            catch (Exception e)
            {
                CustomException.AnalyticsSingleton.GetInstance.Analyze(e);
            }
        }

        public void GetDataFromResponse(List<GetCars> getCarsList,string lpr)
        {
            try
            {
                // Clears the collection CallGetCarsListAPI has just created, so the list holds
                // only the cars in this response.
                CarList.Clear();
                foreach (var car in getCarsList)
                {
                    // Each car is copied field by field into a new GetCars. ShowShimmer is not
                    // copied, so the real rows do not carry the placeholder shimmer flag.
                    CarList.Add(new GetCars()
                    {
                        CarType = car.CarType,
                        LprNo = car.LprNo,
                        CarImage = car.CarImage,
                        FloorName = car.FloorName,
                        ZoneName = car.ZoneName,
                        notifcationStatus = car.notifcationStatus,
                        RegisterId = car.RegisterId,
                        SlotNumber = car.SlotNumber,
                        CarMake = car.CarMake,
                        CarModel = car.CarModel
                    });
                }
            }
            catch (Exception e)
            {
                CustomException.AnalyticsSingleton.GetInstance.Analyze(e);
            }
        }

        private void LoadPlaceHolderData()
        {
            string dummy = "xxxxxxxxxxxxx";
            // Assigns a new collection instead of clearing the old one, so bindings receive it
            // through the CarList change notification.
            CarList = new ObservableCollection<GetCars>();
            for (int i = 0; i < 2; i++)
            {
                // Placeholder rows use a filler string for their text fields, zero for their IDs,
                // and ShowShimmer set to true.
                var buff = new GetCars
                {
                  LprNo = dummy,
                  CarType = "lease",
                  ShowShimmer = true,
                  FloorName = dummy,
                  ZoneName = dummy,
                  RegisterId = 0,
                  SlotNumber = 0,
                  CarMake = dummy,
                  CarModel = dummy,
                  CarImage = ""
                };
                CarList.Add(buff);
            }
        }
        #endregion
    }
}
