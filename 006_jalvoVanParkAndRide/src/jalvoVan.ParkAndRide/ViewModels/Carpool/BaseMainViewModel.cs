/*
 * Drives a carpool main screen through four observable lists: open ride offers, accepted or active
 * rides, available drivers (Carpool) and available passengers (CarpoolPassenger). Visibility flags
 * and list heights beside them are bound by the view. The constructor binds each ICommand to a
 * handler. Handlers open or close per-card layouts and move the stored heights by fixed amounts,
 * such as 220, 250 or 200. Server work goes through IParkAndRideServices via UpdateCarpoolStatus,
 * UpdatePassengerStatus, AcceptRideRequest and the list fetchers, after which
 * GetCarpoolRideOffers, GetCarpoolActiveRides or GetAvailableCarpoolForToday reload the lists. The
 * inherited IsBusy flag is the shared guard that makes most handlers ignore taps while another
 * operation runs. Starting a ride arms a ten-minute timer that posts the device location until the
 * ride is stopped.
 */
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Interfaces;
using jalvoVan.Core.Models;
using jalvoVan.Core.Resources;
using jalvoVan.Core.ViewModels;
using jalvoVan.ParkAndRide.Models.Carpool;
using jalvoVan.ParkAndRide.Popups;
using jalvoVan.ParkAndRide.Services;
using jalvoVan.ParkAndRide.Views.Carpool;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace jalvoVan.ParkAndRide.ViewModels.Carpool
{
    /// <summary>
    /// Public view model built on ViewModelBase, from which it takes NavigationService, IsBusy,
    /// RaisePropertyChanged and SetProperty. None of those members are declared here, so their
    /// behaviour comes from the base type.
    /// </summary>
    public class BaseMainViewModel : ViewModelBase
    {
        #region "Global Declarations"

        //Parameters
        readonly string contactNum = "+972";

        /// <summary>
        /// Assigned once in the constructor. Every remote call in this class goes through it:
        /// fetching open, accepted and available lists, posting status changes, accepting,
        /// requesting and sending live location.
        /// </summary>
        IParkAndRideServices _parkAndRideServices;

        #endregion "Global Declarations"

        #region "Constructor"

        /// <summary>
        /// Command handlers that do async work are wrapped in lambdas that await them. Their
        /// exceptions then surface inside each handler's own try block instead of escaping the
        /// command. The pageDialogService argument is accepted but not stored.
        /// </summary>
        public BaseMainViewModel(INavigationService navigationService
                                , IParkAndRideServices parkAndRideServices
                                ,IPageDialogService pageDialogService) : base(navigationService)
        {
            // A failure while assigning commands is logged and swallowed. Any command after the
            // failing line would then stay null and its button would do nothing.
            try
            {
                _parkAndRideServices = parkAndRideServices;

                CreateCommuteCommand = new Command(async () => await CreateCommuteCommandAction());
                // HeaderDetailsCommand passes its raw parameter through as object; the handler
                // casts it to Grid, so the binding must supply the header Grid itself.
                HeaderDetailsCommand = new Command<object>(async (x) => await HearderDetailsCommandAction(x));
                PickupLocationCommand = new Command<DynamicButtonModel>(PickupLocationCommandAction);
                PickupTimeCommand = new Command<DynamicButtonModel>(PickupTimeCommandAction);
                RejectReasonCommand = new Command<DynamicButtonModel>(RejectReasonCommandAction);
                RejectCommand = new Command<GetUserCarpoolOpenData>(RejectCommandAction);
                AcceptRideCommand = new Command<GetUserCarpoolOpenData>(AcceptRideCommandAction);
                ActualAcceptRideCommand = new Command<GetUserCarpoolOpenData>(ActualAcceptRideCommandAction);
                CloseCommand = new Command<GetUserCarpoolOpenData>(CloseCommandAction);
                // The reject flow takes three steps. RejectCommand opens the reason layout,
                // RejectReasonCommand picks a reason, and this command confirms and posts the
                // rejection.
                SubmitRideCommand = new Command<GetUserCarpoolOpenData>(async (x) => await SubmitRideCommandAction(x));
                OpenRideCancelCommand = new Command<GetUserCarpoolOpenData>(async (x) => await OpenRideCancelCommandAction(x));
                // CancelRideCommand only opens the cancel-reason layout on an active ride card.
                // SubmitCancelCommand, bound below, is the step that actually posts the
                // cancellation.
                CancelRideCommand = new Command<GetUserCarpoolAcceptedData>((x) => CancelRideCommandAction(x));
                UpdateRideCommand = new Command<GetUserCarpoolAcceptedData>(async (x) => await UpdateRideCommandAction(x));
                UpdatePassengerRideCommand = new Command<PassengerInformation>(async (x) => await UpdatePassengerRideCommandAction(x));
                SubmitCancelCommand = new Command<GetUserCarpoolAcceptedData>(async (x) => await SubmitCancelCommandAction(x));
                CloseCancelCommand = new Command<GetUserCarpoolAcceptedData>(CloseCancelCommandAction);
                CancelReasonCommand = new Command<DynamicButtonModel>(CancelReasonCommandAction);
                UserCallDriverCommand = new Command<PassengerInformation>(UserCallDriverCommandAction);
                UserCallPassengerCommand = new Command<GetUserCarpoolAcceptedData>(UserCallPassengerCommandAction);
                RejectCloseCommand = new Command<GetUserCarpoolOpenData>(RejectCloseCommandAction);
                UserChatPassengerCommand = new Command<GetUserCarpoolAcceptedData>(async (x) => await UserChatPassengerCommandAction(x));
                UserChatDriverCommand = new Command<PassengerInformation>(async (x) => await UserChatDriverCommandAction(x));
                SendRequestPickupTimeCommand = new Command<DynamicButtonModel>(SendRequestPickupTimeCommandAction);
                // Despite the command name, the bound handler only expands the card's send-request
                // layout and builds its pickup time choices. Nothing here posts a request to the
                // server.
                CarpoolRequestCommand = new Command<GetUserCarpoolAvailableData>((x) => UpdateCarpoolRequestCommandAction(x));
                SendRequestCloseCommand = new Command<GetUserCarpoolAvailableData>(SendRequestCloseCommandAction);

                // The greeting is built once at construction from the resource prefix and
                // CoreAppData.UserName. A later change of user name does not update it.
                UserName = AppResources.HiText + CoreAppData.UserName;
                IsCreatePopupEnabled = true;
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        #endregion "Constructor"

        #region "Declarations"

        /// <summary>
        /// Starts as today's date at construction time, with '-' replaced by '/'.
        /// CloseCancelCommandAction and GetCarpoolActiveRides parse this label with ddmmyyyyString
        /// to decide whether the listed rides are for today.
        /// </summary>
        private string _departDateLabel { get; set; } = DateTime.Now.ToString(DateConstants.DateFormats.ddmmyyyyString).Replace("-", "/");

        /// <summary>
        /// Both flags are set by GetAvailableCarpoolForToday when the server returns more than five
        /// entries. CarpoolHeightValidation then adds 90 instead of 8 (passengers) or 0 (drivers)
        /// so the view has room for a show-more button.
        /// </summary>
        bool _showMoreDriverButton, _showMorePassengerButton;
        public bool ShowMoreDriverButton
        {
            get { return _showMoreDriverButton; }
            set { _showMoreDriverButton = value; RaisePropertyChanged(nameof(ShowMoreDriverButton)); }
        }

        public bool ShowMorePassengerButton
        {
            get { return _showMorePassengerButton; }
            set { _showMorePassengerButton = value; RaisePropertyChanged(nameof(ShowMorePassengerButton)); }
        }

        /// <summary>
        /// Toggled by HearderDetailsCommandAction between a top margin of 16 when the header is
        /// collapsed and -8 when it is expanded.
        /// </summary>
        Thickness _headerDetailsMargin;
        public Thickness HeaderDetailsMargin
        {
            get { return _headerDetailsMargin; }
            set { _headerDetailsMargin = value; RaisePropertyChanged(nameof(HeaderDetailsMargin)); }
        }

        string _userName;
        public string UserName
        {
            get { return _userName; }
            set { _userName = value; RaisePropertyChanged(nameof(UserName)); }
        }

        /// <summary>
        /// Not assigned in this class. CreateCommuteCommandAction opens the create popup only while
        /// it is true.
        /// </summary>
        bool _mainView;
        public bool MainView
        {
            get { return _mainView; }
            set { _mainView = value; RaisePropertyChanged(nameof(MainView)); }
        }

        bool _isCreatePopupEnabled;

        public bool IsCreatePopupEnabled
        {
            get { return _isCreatePopupEnabled; }
            set { _isCreatePopupEnabled = value; RaisePropertyChanged(nameof(IsCreatePopupEnabled)); }
        }

        bool _isMenuVisible;

        /// <summary>
        /// Uses SetProperty, which raises PropertyChanged only when the value actually changes. The
        /// hand-written setters around it raise the event on every assignment, even with an equal
        /// value.
        /// </summary>
        public bool IsMenuVisible { get => _isMenuVisible; set => SetProperty(ref _isMenuVisible, value); }

        /// <summary>
        /// Backing fields for the section flags. NoRidesAvailable is recomputed after list loads
        /// and is true only when ActiveRides, OpenRides, Carpool and CarpoolPassenger are all
        /// empty.
        /// </summary>
        bool _rideOffersVisibility, _headerVisibility, _headerIconVisibility, _carpoolVisibility, _carpoolPassengerVisibility, _activeRidesVisibility, _noDataTextVisibility, _NoRidesAvailable;
        public bool RideOffersVisibility
        {
            get { return _rideOffersVisibility; }
            set { _rideOffersVisibility = value; RaisePropertyChanged(nameof(RideOffersVisibility)); }
        }

        public bool HeaderVisibility
        {
            get { return _headerVisibility; }
            set { _headerVisibility = value; RaisePropertyChanged(nameof(HeaderVisibility)); }
        }

        public bool HeaderIconVisibility
        {
            get { return _headerIconVisibility; }
            set { _headerIconVisibility = value; RaisePropertyChanged(nameof(HeaderIconVisibility)); }
        }

        public bool CarpoolVisibility
        {
            get { return _carpoolVisibility; }
            set { _carpoolVisibility = value; RaisePropertyChanged(nameof(CarpoolVisibility)); }
        }

        public bool CarpoolPassengerVisibility
        {
            get { return _carpoolPassengerVisibility; }
            set { _carpoolPassengerVisibility = value; RaisePropertyChanged(nameof(CarpoolPassengerVisibility)); }
        }

        public bool NoDataTextVisibility
        {
            get { return _noDataTextVisibility; }
            set { _noDataTextVisibility = value; RaisePropertyChanged(nameof(NoDataTextVisibility)); }
        }

        /// <summary>
        /// Heights for the three available and offer lists, in layout units. They are set from
        /// per-card constants on load and then moved by fixed steps as cards expand or collapse, so
        /// every expand step needs a matching collapse step.
        /// </summary>
        int _rideOffersListHeight, _carpoolListHeight, _carpoolPassengerListHeight;
        public int RideOffersListHeight
        {
            get { return _rideOffersListHeight; }
            set { _rideOffersListHeight = value; RaisePropertyChanged(nameof(RideOffersListHeight)); }
        }

        /// <summary>
        /// Replaced wholesale by GetCarpoolRideOffers and by the iOS and UWP rebuild blocks. The
        /// setter raises a second notification after SetProperty, so bindings hear about it even
        /// when the same instance is assigned again.
        /// </summary>
        ObservableCollection<GetUserCarpoolOpenData> _openRides = new ObservableCollection<GetUserCarpoolOpenData>();

        public ObservableCollection<GetUserCarpoolOpenData> OpenRides
        {
            get { return _openRides; }
            set { SetProperty(ref _openRides, value); RaisePropertyChanged(nameof(OpenRides)); }
        }

        public int CarpoolListHeight
        {
            get { return _carpoolListHeight; }
            set { _carpoolListHeight = value; RaisePropertyChanged(nameof(CarpoolListHeight)); }
        }

        /// <summary>
        /// Available drivers. GetAvailableCarpoolForToday fills it with at most five entries marked
        /// RideAsDriver = 0; GetPassengerAndDriverList can fill it with either kind and no cap.
        /// </summary>
        ObservableCollection<GetUserCarpoolAvailableData> _carpool = new ObservableCollection<GetUserCarpoolAvailableData>();

        public ObservableCollection<GetUserCarpoolAvailableData> Carpool
        {
            get { return _carpool; }
            set { SetProperty(ref _carpool, value); RaisePropertyChanged(nameof(Carpool)); }
        }

        public int CarpoolPassengerListHeight
        {
            get { return _carpoolPassengerListHeight; }
            set { _carpoolPassengerListHeight = value; RaisePropertyChanged(nameof(CarpoolPassengerListHeight)); }
        }

        /// <summary>
        /// Available passengers. GetAvailableCarpoolForToday fills it with at most five entries,
        /// each forced to RideAsDriver = 1.
        /// </summary>
        ObservableCollection<GetUserCarpoolAvailableData> _carpoolPassenger = new ObservableCollection<GetUserCarpoolAvailableData>();

        public ObservableCollection<GetUserCarpoolAvailableData> CarpoolPassenger
        {
            get { return _carpoolPassenger; }
            set { SetProperty(ref _carpoolPassenger, value); RaisePropertyChanged(nameof(CarpoolPassenger)); }
        }
        int _activeRidesListHeight;
        public int ActiveRidesListHeight
        {
            get { return _activeRidesListHeight; }
            set { _activeRidesListHeight = value; RaisePropertyChanged(nameof(ActiveRidesListHeight)); }
        }

        public bool ActiveRidesVisibility
        {
            get { return _activeRidesVisibility; }
            set { _activeRidesVisibility = value; RaisePropertyChanged(nameof(ActiveRidesVisibility)); }
        }

        public bool NoRidesAvailable
        {
            get { return _NoRidesAvailable; }
            set { _NoRidesAvailable = value; RaisePropertyChanged(nameof(NoRidesAvailable)); }
        }

        /// <summary>
        /// Accepted rides for the selected date, loaded by GetCarpoolActiveRides. Entries are
        /// removed locally after a successful cancel.
        /// </summary>
        ObservableCollection<GetUserCarpoolAcceptedData> _activeRides = new ObservableCollection<GetUserCarpoolAcceptedData>();

        public ObservableCollection<GetUserCarpoolAcceptedData> ActiveRides
        {
            get { return _activeRides; }
            set { SetProperty(ref _activeRides, value); RaisePropertyChanged(nameof(ActiveRides)); }
        }

        /// <summary>
        /// Only this command has a private setter. The other commands can be reassigned from
        /// outside after construction.
        /// </summary>
        public ICommand CreateCommuteCommand { get; private set; }

        public ICommand HeaderDetailsCommand { get; set; }

        public ICommand OnSwitchCommand { get; set; }

        public ICommand OpenRideCancelCommand { get; set; }

        public ICommand CarpoolRequestCommand { get; set; }

        public ICommand ActualCarpoolRequestCommand { get; set; }

        public ICommand UpdateRideCommand { get; set; }

        public ICommand CancelRideCommand { get; set; }

        public ICommand RejectCommand { get; set; }

        public ICommand RejectReasonCommand { get; set; }

        public ICommand AcceptRideCommand { get; set; }

        public ICommand SubmitRideCommand { get; set; }

        public ICommand ActualAcceptRideCommand { get; set; }

        public ICommand CloseCommand { get; set; }

        public ICommand PickupLocationCommand { get; set; }

        public ICommand PickupTimeCommand { get; set; }

        public ICommand UpdatePassengerRideCommand { get; set; }

        public ICommand SubmitCancelCommand { get; set; }

        public ICommand CloseCancelCommand { get; set; }

        public ICommand CancelReasonCommand { get; set; }

        public ICommand UserCallDriverCommand { get; set; }

        public ICommand UserCallPassengerCommand { get; set; }

        public ICommand RejectCloseCommand { get; set; }

        public ICommand SendRequestCloseCommand { get; set; }

        public ICommand SendRequestPickupTimeCommand { get; set; }

        public ICommand UserChatPassengerCommand { get; set; }

        public ICommand UserChatDriverCommand { get; set; }

        /// <summary>
        /// Date string sent with both the accepted-rides and open-rides requests. It is not
        /// assigned here, so it must be set before GetCarpoolActiveRides or GetCarpoolRideOffers
        /// runs.
        /// </summary>
        public string APIDepartDate { get; set; }

        public string DepartDateLabel
        {
            get { return _departDateLabel; }
            set { _departDateLabel = value; RaisePropertyChanged(nameof(DepartDateLabel)); }
        }

        bool _enableDepartDatePickerCommand;
        public bool EnableDepartDatePickerCommand
        {
            get { return _enableDepartDatePickerCommand; }
            set { _enableDepartDatePickerCommand = value; RaisePropertyChanged(nameof(EnableDepartDatePickerCommand)); }
        }
        #endregion "Declarations"

        #region "Methods"

        /// <summary>
        /// Recomputes list visibility, list heights and the empty-state flag from current counts.
        /// With the flag true, only NoRidesAvailable is updated, from Carpool alone, and heights
        /// and visibilities are left as they are.
        /// </summary>
        public void CarpoolHeightValidation(bool isRideOffersOrRideRequests = false)
        {
            try
            {
                if (!isRideOffersOrRideRequests)
                {
                    // Passenger list heights: UWP uses 330 per card. Other platforms use 270 per
                    // card plus 8, or plus 90 with the show-more button. Worked example: three
                    // passengers on Android with the button give 270*3+90 = 900.
                    if (CarpoolPassenger.Count > 0)
                    {
                        CarpoolPassengerVisibility = true;
                        if (Device.RuntimePlatform == "UWP")
                        {
                            CarpoolPassengerListHeight = 330 * CarpoolPassenger.Count;
                        }
                        else
                        {
                            if (!ShowMorePassengerButton)
                            {
                                CarpoolPassengerListHeight = (270 * CarpoolPassenger.Count) + 8;
                            }
                            else
                            {
                                CarpoolPassengerListHeight = (270 * CarpoolPassenger.Count) + 90;
                            }
                        }
                    }
                    else
                    {
                        CarpoolPassengerVisibility = false;
                    }

                    // Driver list heights: UWP uses 340 per card. Other platforms use 270 per
                    // card, plus 90 when ShowMoreDriverButton is set. Two drivers without the
                    // button give 540.
                    if (Carpool.Count > 0)
                    {
                        CarpoolVisibility = true;
                        if (Device.RuntimePlatform == "UWP")
                        {
                            CarpoolListHeight = 340 * Carpool.Count;
                        }
                        else
                        {
                            if (!ShowMoreDriverButton)
                            {
                                CarpoolListHeight = 270 * Carpool.Count;
                            }
                            else
                            {
                                CarpoolListHeight = (270 * Carpool.Count) + 90;
                            }
                        }
                    }
                    else
                    {
                        CarpoolVisibility = false;
                    }
                    // The empty-state flag considers all four lists, so an empty available list
                    // alone does not show it while accepted or open rides exist.
                    if (ActiveRides.Count == 0 && OpenRides.Count == 0 && Carpool.Count == 0 && CarpoolPassenger.Count == 0)
                    {
                        NoRidesAvailable = true;
                    }
                    else
                    {
                        NoRidesAvailable = false;
                    }
                }
                else
                {
                    if (Carpool.Count == 0)
                    {
                        NoRidesAvailable = true;
                    }
                    else
                    {
                        NoRidesAvailable = false;
                    }
                }
            }
            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
        }

        /// <summary>
        /// Header collapse and expand toggle. The cast requires a Grid; only a ClassId of "2"
        /// reacts, and any other grid just sets and clears IsBusy. IsBusy blocks a second tap while
        /// the 500 ms animation runs.
        /// </summary>
        public async Task HearderDetailsCommandAction(object obj)
        {
            try
            {
                if (!IsBusy)
                {
                    IsBusy = true;
                    var TargetContent = (Grid)obj;
                    switch (TargetContent.ClassId)
                    {
                        case "2":
                            // Collapsing runs the 150-unit upward slide first and hides the header
                            // afterwards, so the content stays visible while it moves. Expanding
                            // shows the header first and then slides down by the same 150, so the
                            // two paths cancel out.
                            if (HeaderVisibility == true)
                            {
                                await TargetContent.TranslateTo(TargetContent.TranslationX, TargetContent.TranslationY - 150, 500, Easing.Linear);
                                HeaderVisibility = false;
                                HeaderIconVisibility = true;
                                HeaderDetailsMargin = new Thickness(0, 16, 0, 0);
                            }
                            else
                            {
                                HeaderVisibility = true;
                                HeaderIconVisibility = false;
                                await TargetContent.TranslateTo(TargetContent.TranslationX, TargetContent.TranslationY + 150, 500, Easing.Linear);
                                HeaderDetailsMargin = new Thickness(0, -8, 0, 0);
                            }
                            break;
                        default:
                            break;
                    }
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Opens the create-commute popup only from the main view and only when
        /// CoreAppData.RgPluginWait is false. navParams defaults to empty and is handed to the
        /// popup together with NavigationService.
        /// </summary>
        public async Task CreateCommuteCommandAction(string navParams = "")
        {
            try
            {
                if (MainView && !CoreAppData.RgPluginWait)
                {
                    // A new CarpoolFloatingLayout is built on every call, so no popup state
                    // carries over between openings.
                    CarpoolFloatingLayout createView = new CarpoolFloatingLayout(NavigationService, navParams);
                    await PopupNavigation.Instance.PushAsync(createView);
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Single choice among the stop locations of the offer whose ID equals obj.MainID.
        /// GetCarpoolRideOffers sets each stop's MainID to its ride ID for this match. A null obj
        /// throws on GetType and is logged.
        /// </summary>
        void PickupLocationCommandAction(DynamicButtonModel obj)
        {
            try
            {
                if (!IsBusy && obj.GetType() == typeof(DynamicButtonModel))
                {
                    var myEnum = OpenRides.Where((x) => x.ID == obj.MainID);
                    foreach (var item in myEnum)
                    {
                        // Deselects every other stop in the same offer. Worked example: stops with
                        // IDs 4, 7 and 9, and a tap on 7, leave only stop 7 selected.
                        foreach (var btnitem in item.StopLocationsDetails)
                        {
                            if (btnitem.ID == obj.ID)
                            {
                                btnitem.IsSelected = true;
                            }
                            else
                            {
                                btnitem.IsSelected = false;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Same single-choice pattern as stop selection, but matched on Name. Name holds the time
        /// string built by AcceptRideCommandAction, so two options with the same time string would
        /// both be selected.
        /// </summary>
        void PickupTimeCommandAction(DynamicButtonModel obj)
        {
            try
            {
                if (!IsBusy && obj.GetType() == typeof(DynamicButtonModel))
                {
                    var myEnum = OpenRides.Where((x) => x.ID == obj.MainID);
                    foreach (var item in myEnum)
                    {
                        foreach (var btnitem in item.PickupTimeList)
                        {
                            if (btnitem.Name == obj.Name)
                            {
                                btnitem.IsSelected = true;
                            }
                            else
                            {
                                btnitem.IsSelected = false;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Single choice among reject reasons on the matching offer. IsSubmitEnable is cleared
        /// first and can be set again only after a reason is marked.
        /// </summary>
        void RejectReasonCommandAction(DynamicButtonModel obj)
        {
            try
            {
                if (!IsBusy && obj.GetType() == typeof(DynamicButtonModel))
                {
                    var myEnum = OpenRides.Where((x) => x.ID == obj.MainID);
                    foreach (var item in myEnum)
                    {
                        item.IsSubmitEnable = false;
                        foreach (var btnitem in item.RejectReasonDetails)
                        {
                            if (btnitem.Name == obj.Name)
                            {
                                btnitem.IsSelected = true;
                            }
                            else
                            {
                                btnitem.IsSelected = false;
                            }
                        }
                        if (OpenRides.Select(x => x.RejectReasonDetails.Any(y => y.IsSelected)).FirstOrDefault())
                        {
                            item.IsSubmitEnable = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Shows the reject-reason layout on one offer and hides its accept and extended layouts.
        /// The list grows by 220, which RejectCloseCommandAction takes back. IsBusy is cleared
        /// after the try block even when nothing matched.
        /// </summary>
        public void RejectCommandAction(GetUserCarpoolOpenData obj)
        {
            try
            {
                if (obj.GetType() == typeof(GetUserCarpoolOpenData))
                {
                    obj.IsRejectLayoutVisible = true;
                    obj.AcceptVisibility = obj.IsExtendedLayoutVisible = false;
                    //To change the height of the ridestacklayout based on the label
                    RideOffersListHeight = RideOffersListHeight + 220; //Default height between(120-280) with additional rejectLayout height 220 =340-500

                    // On iOS and UWP the list is copied into a new collection and reassigned. That
                    // raises a whole-property change so the view rebinds and re-measures the
                    // changed card. The old collection is cleared after its items are copied.
                    if (Device.RuntimePlatform == "iOS" || Device.RuntimePlatform == "UWP")
                    {
                        ObservableCollection<GetUserCarpoolOpenData> modifiedOpenRides = new ObservableCollection<GetUserCarpoolOpenData>();
                        foreach (var item in OpenRides)
                        {
                            modifiedOpenRides.Add(item);
                        }
                        OpenRides.Clear();
                        OpenRides = modifiedOpenRides;
                    }
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            IsBusy = false;
        }

        /// <summary>
        /// Toggles the extended accept layout on an offer and builds its pickup time options the
        /// first time. The list height moves by the same amounts on expand and collapse, so two
        /// taps return it to where it started.
        /// </summary>
        public void AcceptRideCommandAction(GetUserCarpoolOpenData obj)
        {
            try
            {
                if (obj.GetType() == typeof(GetUserCarpoolOpenData))
                {
                    var getUserCarpoolOpenData = obj;
                    TimeSpan currentTime = DateTime.Now.TimeOfDay;
                    TimeSpan pickupDateTime = new TimeSpan();
                    // If the pickup time does not parse, pickupDateTime stays at zero. The current
                    // time is then never earlier than zero minus 15 minutes, so the later branch
                    // offers only two options.
                    if (DateTime.TryParseExact(getUserCarpoolOpenData.PickupTime, DateConstants.DateFormats.TimeStringFormatWithSeconds, CultureInfo.InvariantCulture, DateTimeStyles.None, out var tempPickupTime))
                    {
                        pickupDateTime = tempPickupTime.TimeOfDay;
                    }
                    // Options are built only while PickupTimeList is empty, so repeated toggles do
                    // not duplicate them. SetReasonData clears the list on every reload, so fresh
                    // options are built after each refresh.
                    if (getUserCarpoolOpenData.PickupTimeList.Count == 0)
                    {
                        if (DateTime.TryParseExact(getUserCarpoolOpenData.PickupTime, DateConstants.DateFormats.TimeStringFormatWithSeconds, CultureInfo.InvariantCulture, DateTimeStyles.None, out var availablepickupTime))
                        {
                            var pickUpTimeUIString = getUserCarpoolOpenData.PickupTime;
                            pickUpTimeUIString = pickUpTimeUIString.TrimStart(new char[] { '0' });
                            // An earlier option is offered only while now is still before pickup
                            // minus 15 minutes. Worked example: pickup 08:30 and now 08:00 give
                            // 08:15, 08:30 and 08:45. Now 08:20 gives only 08:30 and 08:45.
                            if (currentTime < pickupDateTime.Subtract(new TimeSpan(0, 15, 0)))
                            {
                                getUserCarpoolOpenData.PickupTimeList.Add(new DynamicButtonModel
                                {
                                    Name = availablepickupTime.AddMinutes(-15).ToString(DateConstants.DateFormats.TimeStringFormatWithSeconds),
                                    MainID = getUserCarpoolOpenData.ID,
                                    NameUIDisplay = availablepickupTime.AddMinutes(-15).ToString(DateConstants.DateFormats.TimeStringFormatWithSeconds).TrimStart(new char[] { '0' }),
                                });//assigning the initial time - 15 min
                                // The original time keeps the server's exact string as Name. The
                                // selection step after the options matches on that string to
                                // preselect this option.
                                getUserCarpoolOpenData.PickupTimeList.Add(new DynamicButtonModel
                                {
                                    Name = getUserCarpoolOpenData.PickupTime,
                                    MainID = getUserCarpoolOpenData.ID,
                                    NameUIDisplay = pickUpTimeUIString,
                                });//assigning the original time 
                                getUserCarpoolOpenData.PickupTimeList.Add(new DynamicButtonModel
                                {
                                    Name = availablepickupTime.AddMinutes(15).ToString(DateConstants.DateFormats.TimeStringFormatWithSeconds),
                                    MainID = getUserCarpoolOpenData.ID,
                                    NameUIDisplay = availablepickupTime.AddMinutes(15).ToString(DateConstants.DateFormats.TimeStringFormatWithSeconds).TrimStart(new char[] { '0' }),
                                });//assigning the initial time + 15 min
                            }
                            else
                            {
                                getUserCarpoolOpenData.PickupTimeList.Add(new DynamicButtonModel
                                {
                                    Name = getUserCarpoolOpenData.PickupTime,
                                    MainID = getUserCarpoolOpenData.ID,
                                    NameUIDisplay = pickUpTimeUIString,
                                });//assigning the original time

                                getUserCarpoolOpenData.PickupTimeList.Add(new DynamicButtonModel
                                {
                                    Name = availablepickupTime.AddMinutes(15).ToString(DateConstants.DateFormats.TimeStringFormatWithSeconds),
                                    MainID = getUserCarpoolOpenData.ID,
                                    NameUIDisplay = availablepickupTime.AddMinutes(15).ToString(DateConstants.DateFormats.TimeStringFormatWithSeconds).TrimStart(new char[] { '0' }),
                                });//assigning the initial time + 15 min
                            }
                        }
                        //To mark the original selected button as default
                        getUserCarpoolOpenData.PickupTimeList.Where(x => x.Name == getUserCarpoolOpenData.PickupTime).ToList().ForEach(x => x.IsSelected = true);
                    }
                    // Extra height depends on stop count: integer half the stops, times 65, only
                    // when there are more than two. Worked example: 5 stops add 220 + 2*65 = 350,
                    // 3 stops add 220 + 65 = 285, and 2 stops add just 220.
                    var mmap = getUserCarpoolOpenData.StopLocationsDetails.Count;
                    // Collapsing subtracts the same 220 and per-stop amounts that expanding added.
                    // The stop count must therefore be unchanged between the two taps for the
                    // height to come back exactly.
                    if (getUserCarpoolOpenData.IsExtendedLayoutVisible == true)
                    {
                        getUserCarpoolOpenData.IsExtendedLayoutVisible = false;
                        getUserCarpoolOpenData.AcceptVisibility = true;
                        //To change the height of the ridestacklayout based on the label
                        RideOffersListHeight = RideOffersListHeight - 220; //Default height between(120-280) with additional extended layout height 220 =340-500
                        var val = mmap / 2;
                        if (mmap > 2)
                            RideOffersListHeight = RideOffersListHeight - (val * 65); //to increment the height 65 for each stop extra stops
                    }
                    else
                    {
                        getUserCarpoolOpenData.IsExtendedLayoutVisible = true;
                        getUserCarpoolOpenData.AcceptVisibility = false;
                        //To change the height of the ridestacklayout based on the label
                        RideOffersListHeight = RideOffersListHeight + 220; //Default height between(120-280) with additional extended layout height 220 =340-500						
                        var val = mmap / 2;
                        if (mmap > 2)
                            RideOffersListHeight = RideOffersListHeight + (val * 65); //to increment the height 65 for each extra stops
                    }
                }
                // Unlike RejectCommandAction, the rebuild sits outside the type check, so on iOS
                // and UWP it runs for any argument.
                if (Device.RuntimePlatform == "iOS" || Device.RuntimePlatform == "UWP")
                {
                    ObservableCollection<GetUserCarpoolOpenData> modifiedOpenRides = new ObservableCollection<GetUserCarpoolOpenData>();
                    foreach (var item in OpenRides)
                    {
                        modifiedOpenRides.Add(item);
                    }
                    OpenRides.Clear();
                    OpenRides = modifiedOpenRides;
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            IsBusy = false;
        }

        /// <summary>
        /// Resets an offer's reject reasons and pickup times after each load and picks the default
        /// stop. Drivers get one preselected reason. Passengers get three, with the middle one
        /// preselected, so the reject submit has a reason to send even if none is tapped.
        /// </summary>
        private static void SetReasonData(GetUserCarpoolOpenData getUserCarpoolOpenData)
        {
            try
            {
                // Clearing PickupTimeList here is what lets AcceptRideCommandAction rebuild time
                // options from the fresh PickupTime after a reload.
                getUserCarpoolOpenData.RejectReasonDetails.Clear();
                getUserCarpoolOpenData.PickupTimeList.Clear();
                if (getUserCarpoolOpenData.RideAsDriver == 1)
                {
                    getUserCarpoolOpenData.RejectTitle = "Help " + getUserCarpoolOpenData.PassengerName + AppResources.ToKnowWhyYouCantJoinRide;
                    getUserCarpoolOpenData.RejectReasonDetails.Add(new DynamicButtonModel { Name = AppResources.NoCarForToday, IsSelected = true, MainID = getUserCarpoolOpenData.ID });
                }
                else
                {
                    getUserCarpoolOpenData.RejectTitle = "Help " + getUserCarpoolOpenData.DriverName + AppResources.ToKnowWhyYouCantJoinRide;
                    getUserCarpoolOpenData.RejectReasonDetails.Add(new DynamicButtonModel { Name = AppResources.Joinedotherride, IsSelected = false, MainID = getUserCarpoolOpenData.ID });
                    getUserCarpoolOpenData.RejectReasonDetails.Add(new DynamicButtonModel { Name = AppResources.Willbelate, IsSelected = true, MainID = getUserCarpoolOpenData.ID });
                    getUserCarpoolOpenData.RejectReasonDetails.Add(new DynamicButtonModel { Name = AppResources.Others, IsSelected = false, MainID = getUserCarpoolOpenData.ID });
                }

                //To dynamically define the pickup or drop popup selection
                if (getUserCarpoolOpenData.CommuteFromLabel == AppResources.HomeTitle)
                {
                    getUserCarpoolOpenData.ChooseOptionsLabel = AppResources.Chooseyourpickuplocation;
                    getUserCarpoolOpenData.StopLocationsDetails.Where(x => x.ID == getUserCarpoolOpenData.PickUpLocationId).ToList().ForEach(x => x.IsSelected = true); //To default the selection
                }
                else
                {
                    getUserCarpoolOpenData.ChooseOptionsLabel = AppResources.Chooseyourdroplocation;
                    getUserCarpoolOpenData.StopLocationsDetails.Where(x => x.ID == getUserCarpoolOpenData.DropLocationId).ToList().ForEach(x => x.IsSelected = true); //To default the selection
                }
                //To mark default selection if it is empty
                if (!getUserCarpoolOpenData.StopLocationsDetails.Any(x => x.IsSelected))
                {
                    var default_select = getUserCarpoolOpenData.StopLocationsDetails.FirstOrDefault();
                    foreach (var item in getUserCarpoolOpenData.StopLocationsDetails)
                    {
                        if (item == default_select)
                        {
                            item.IsSelected = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Confirms with a popup and then rejects the offer. The confirmation is awaited before
        /// IsBusy is checked, so a confirmed reject during another busy operation is dropped
        /// without a message.
        /// </summary>
        public async Task SubmitRideCommandAction(GetUserCarpoolOpenData obj)
        {
            try
            {
                if (obj.GetType() == typeof(GetUserCarpoolOpenData))
                {
                    CustomDialogPopup confirmationPopup = new CustomDialogPopup(AppResources.Rejectride, AppResources.Areyousureyouwanttorejecttheride);
                    await PopupNavigation.Instance.PushAsync(confirmationPopup);
                    var confirmResult = await confirmationPopup.Show();
                    if (confirmResult)
                    {
                        // Passing RejectedText as the request argument makes UpdateCarpoolStatus
                        // send it as the status and post through PostUserRejectCarpoolRide. The
                        // first selected reason name, or null when none is selected, goes as the
                        // reason.
                        if (!IsBusy)
                        {
                            IsBusy = true;
                            //For rejecting the ride

                            await Task.Run(() => UpdateCarpoolStatus(string.Empty, AppResources.RejectedText, obj.ID, obj.RideAsDriver, AppResources.Open, obj.RejectReasonDetails.Where(x => x.IsSelected).FirstOrDefault()?.Name))
                            .ContinueWith(t1 =>
                            {
                                // The continuation runs after UpdateCarpoolStatus completes. A
                                // true result reloads the open offers, and false shows the
                                // request-failed alert.
                                if (t1.Result)
                                {
                                    GetCarpoolRideOffers();
                                }
                                else
                                {
                                    CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.Requestfailed);
                                }
                            });
                            //For refreshing the driver and passenger list
                            if (ParkAndRideAppData.GetInstance.TabName == AppResources.HomeTitle && ParkAndRideAppData.GetInstance.SelectedPreviousData != null)
                            {
                                // The available lists are refreshed only on the home tab and only
                                // when an earlier search model was saved by
                                // GetAvailableCarpoolForToday. Heights and visibilities are then
                                // recomputed from the new counts.
                                await GetAvailableCarpoolForToday(ParkAndRideAppData.GetInstance.SelectedPreviousData);
                                CarpoolHeightValidation();
                            }
                            IsBusy = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Accepts an offer with the stop and time the user chose. Both a selected stop and a
        /// selected time are required, otherwise an alert asks for them. IsBusy is set and cleared
        /// through the main thread, and the finally block clears it on every exit path.
        /// </summary>
        public async void ActualAcceptRideCommandAction(GetUserCarpoolOpenData obj)
        {
            try
            {
                if (!IsBusy)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        IsBusy = true;
                    });
                    var passenger = obj;
                    if (passenger.StopLocationsDetails.Any(x => x.IsSelected) && passenger.PickupTimeList.Any(x => x.IsSelected))
                    {
                        var selectedLocation = passenger.StopLocationsDetails.Where(x => x.IsSelected).FirstOrDefault();
                        var selectedpickupTime = passenger.PickupTimeList.Where(x => x.IsSelected).FirstOrDefault();
                        // The selected stop ID becomes either the pickup or the drop location
                        // inside AcceptRideRequest, depending on CommuteFromLabel. The selected
                        // time's Name, the raw time string, is sent as the pickup time.
                        var result = System.Threading.Tasks.Task.Run(() => AcceptRideRequest(passenger, selectedLocation.ID, selectedpickupTime.Name));
                        await result;
                        // The returned message is shown on success and on failure: the accepted
                        // text, a server conflict message, the no-internet text or a generic
                        // failure.
                        CoreAppData.GetInstance.InvokeToast(result.Result.Item1);
                        if (result.Result.Item2)
                        {
                            // On success the accepted card is removed locally before the reload. A
                            // ToList copy is iterated so the collection can be changed inside the
                            // loop.
                            foreach (var item in OpenRides.ToList())
                            {
                                if (item.ID == obj.ID)
                                {
                                    OpenRides.Remove(item);
                                }
                            }

                            // Removes the height the card's extended layout had added: 220 plus
                            // integer half the stops times 65 when there are more than two stops.
                            // This matches the expansion done in AcceptRideCommandAction.
                            var mmap = passenger.StopLocationsDetails.Count;
                            RideOffersListHeight = RideOffersListHeight - 220;
                            var val = mmap / 2;
                            if (mmap > 2)
                                RideOffersListHeight = RideOffersListHeight - (val * 65);
                            await Task.Run(() => GetCarpoolRideOffers());
                            // Accepted rides are reloaded only on the home tab. On any tab the
                            // open offers are reloaded whether the accept succeeded or not.
                            if (ParkAndRideAppData.GetInstance.TabName == AppResources.HomeTitle)
                            {
                                await Task.Run(() => GetCarpoolActiveRides());
                            }
                        }
                        else
                        {
                            await Task.Run(() => GetCarpoolRideOffers());
                        }
                        // Checked after the reload; when no offers remain, the offers section is
                        // hidden and the no-data text shown on the main thread.
                        if (OpenRides.Count == 0)
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                RideOffersVisibility = false;
                                NoDataTextVisibility = true;
                            });
                        }
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.SelectLocationAndTime);
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            finally
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsBusy = false;
                });
            }
        }

        /// <summary>
        /// Closes an expanded or rejecting offer card and restores its accept button. It subtracts
        /// 220 plus the per-stop extra, mirroring the expansion in AcceptRideCommandAction.
        /// </summary>
        public void CloseCommandAction(GetUserCarpoolOpenData obj)
        {
            try
            {
                obj.AcceptVisibility = true;
                obj.IsRejectLayoutVisible = obj.IsExtendedLayoutVisible = false;
                //To change the height of the ridestacklayout based on the label
                var mmap = obj.StopLocationsDetails.Count;
                RideOffersListHeight = RideOffersListHeight - 220; //Default height between(120-280) with additional rejectLayout height 220 =340-500
                var val = mmap / 2;
                if (mmap > 2)
                    RideOffersListHeight = RideOffersListHeight - (val * 65);

                if (Device.RuntimePlatform == "iOS" || Device.RuntimePlatform == "UWP")
                {
                    ObservableCollection<GetUserCarpoolOpenData> modifiedOpenRides = new ObservableCollection<GetUserCarpoolOpenData>();
                    foreach (var item in OpenRides)
                    {
                        modifiedOpenRides.Add(item);
                    }
                    OpenRides.Clear();
                    OpenRides = modifiedOpenRides;
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Closes the reject layout and takes back only the flat 220 that RejectCommandAction
        /// added, with no per-stop amount. No iOS or UWP rebuild is done here.
        /// </summary>
        public void RejectCloseCommandAction(GetUserCarpoolOpenData obj)
        {
            try
            {
                obj.AcceptVisibility = true;
                obj.IsRejectLayoutVisible = obj.IsExtendedLayoutVisible = false;

                //To change the height of the ridestacklayout based on the label
                RideOffersListHeight = RideOffersListHeight - 220;
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Closes the cancel-reason layout on an active ride and removes the 250 that
        /// CancelRideCommandAction added. On iOS and UWP it also restores the per-ride buttons that
        /// CancelRideCommandAction hid on every card.
        /// </summary>
        public void CloseCancelCommandAction(GetUserCarpoolAcceptedData obj)
        {
            try
            {
                obj.AcceptVisibility = true;
                obj.IsRejectLayoutVisible = false;

                //To change the height of the ridestacklayout based on the label
                ActiveRidesListHeight = ActiveRidesListHeight - 250;
                if (Device.RuntimePlatform == "iOS" || Device.RuntimePlatform == "UWP")
                {
                    ObservableCollection<GetUserCarpoolAcceptedData> modifiedActiveRides = new ObservableCollection<GetUserCarpoolAcceptedData>();
                    foreach (var item in ActiveRides)
                    {
                        bool IsCurrent = false;
                        // If DepartDateLabel does not parse, every ride's action buttons are
                        // hidden. If it parses to a date other than today, AllButtonsVisibility is
                        // left unchanged.
                        if (DateTime.TryParseExact(DepartDateLabel, DateConstants.DateFormats.ddmmyyyyString, CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.None, out var departureDate))
                        {
                            IsCurrent = true;
                        }
                        else
                        {
                            IsCurrent = false;
                        }
                        if (IsCurrent)
                        {
                            if (departureDate.Date == DateTime.Now.Date)
                            {
                                // A time-only parse takes today's date, so the comparison is
                                // against today's clock. Worked example: pickup 09:00 and now
                                // 08:50 give 09:05 ≥ 09:00, so the buttons show. Now 08:30 gives
                                // 08:45, so they hide.
                                if (DateTime.TryParseExact(item.PickupTime, DateConstants.DateFormats.TimeStringFormatWithSeconds, CultureInfo.InvariantCulture, DateTimeStyles.None, out var pickuptime))
                                {
                                    if (DateTime.Now.AddMinutes(15) >= pickuptime)
                                    {
                                        item.AllButtonsVisibility = true;
                                    }
                                    else
                                    {
                                        item.AllButtonsVisibility = false;
                                    }
                                }
                            }
                        }
                        else
                        {
                            item.AllButtonsVisibility = false;
                        }
                        // The cancel button comes back on every card, undoing
                        // CancelRideCommandAction, which hid it on all rides on these platforms.
                        item.BtnIsCancelVisible = true;
                        modifiedActiveRides.Add(item);
                    }
                    ActiveRides.Clear();
                    ActiveRides = modifiedActiveRides;
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Cancels the user's own open offer after a confirmation. CancelledText goes as the
        /// request argument, so UpdateCarpoolStatus posts it as the status through
        /// PostUserRejectCarpoolRide, with no reason. IsBusy is cleared after the try block on
        /// every path.
        /// </summary>
        public async Task OpenRideCancelCommandAction(GetUserCarpoolOpenData obj)
        {
            try
            {
                CustomDialogPopup confirmationPopup = new CustomDialogPopup(AppResources.Cancelride, AppResources.Areyousureyouwanttocanceltheride);
                await PopupNavigation.Instance.PushAsync(confirmationPopup);
                var confirmResult = await confirmationPopup.Show();
                if (confirmResult)
                {
                    if (!IsBusy)
                    {
                        IsBusy = true;
                        await Task.Run(() => UpdateCarpoolStatus(string.Empty, AppResources.CancelledText, obj.ID, obj.RideAsDriver, AppResources.Open))
                            .ContinueWith(t1 =>
                            {
                                if (t1.Result)
                                {
                                    GetCarpoolRideOffers();
                                }
                                else
                                {
                                    CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.Cancelfailed);
                                }
                            });
                        if (ParkAndRideAppData.GetInstance.TabName == AppResources.HomeTitle && ParkAndRideAppData.GetInstance.SelectedPreviousData != null)
                        {
                            await GetAvailableCarpoolForToday(ParkAndRideAppData.GetInstance.SelectedPreviousData);
                            CarpoolHeightValidation();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            IsBusy = false;
        }

        /// <summary>
        /// Opens the cancel-reason layout on an accepted ride and grows the list by 250. On iOS and
        /// UWP it hides the cancel and action buttons on every active ride, not only this one,
        /// until CloseCancelCommandAction restores them.
        /// </summary>
        public void CancelRideCommandAction(GetUserCarpoolAcceptedData obj)
        {
            try
            {
                if (obj.GetType() == typeof(GetUserCarpoolAcceptedData))
                {
                    obj.IsRejectLayoutVisible = true;
                    obj.AcceptVisibility = false;
                    //To change the height of the ridestacklayout based on the label
                    ActiveRidesListHeight = ActiveRidesListHeight + 250; //Default height between(120-280) with additional cancelLayout height 250 =370-530
                    if (Device.RuntimePlatform == "iOS" || Device.RuntimePlatform == "UWP")
                    {
                        ObservableCollection<GetUserCarpoolAcceptedData> modifiedActiveRides = new ObservableCollection<GetUserCarpoolAcceptedData>();
                        foreach (var item in ActiveRides)
                        {
                            item.BtnIsCancelVisible = item.AllButtonsVisibility = false;
                            modifiedActiveRides.Add(item);
                        }
                        ActiveRides.Clear();
                        ActiveRides = modifiedActiveRides;
                    }
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            IsBusy = false;
        }

        /// <summary>
        /// Confirms and then cancels an accepted ride. Drivers go through UpdateCarpoolStatus with
        /// DriverRideId, and passengers call UpdatePassengerStatus with PassengerRideId. Both send
        /// the selected reason name; GetCarpoolActiveRides preselects one reason on load.
        /// </summary>
        public async Task SubmitCancelCommandAction(GetUserCarpoolAcceptedData obj)
        {
            try
            {
                if (obj.GetType() == typeof(GetUserCarpoolAcceptedData))
                {
                    CustomDialogPopup confirmationPopup = new CustomDialogPopup(AppResources.Cancelride, AppResources.Areyousureyouwanttocanceltheride);
                    await PopupNavigation.Instance.PushAsync(confirmationPopup);
                    var confirmResult = await confirmationPopup.Show();
                    if (confirmResult)
                    {
                        if (!IsBusy)
                        {
                            IsBusy = true;
                            //For canceling the ride
                            Task<bool> results;
                            if (obj.RideAsDriver == 1)
                            {
                                var selectedReason = obj.RejectReasonDetails.Where(x => x.IsSelected).FirstOrDefault();
                                // With rideAsDriver 1, UpdateCarpoolStatus skips its passenger
                                // branch. An empty request sends CancelledText as the status
                                // through PostUserCarpoolRideStatus.
                                results = Task.Run(() => UpdateCarpoolStatus(AppResources.CancelledText, string.Empty, obj.DriverRideId, obj.RideAsDriver, AppResources.Accepted, selectedReason.Name));
                                // The empty continuation is awaited only to wait until results
                                // completes, so reading results.Result next does not block.
                                await results.ContinueWith(t1 =>
                                    {

                                    });
                                if (results.Result)
                                {
                                    // Removes every active ride that shares the cancelled
                                    // DriverRideId. If the list becomes empty, the section is
                                    // hidden and the no-data text shown.
                                    foreach (var item in ActiveRides.ToList())
                                    {
                                        if (item.DriverRideId == obj.DriverRideId)
                                        {
                                            ActiveRides.Remove(item);
                                        }
                                    }
                                    if (ActiveRides.Count == 0)
                                    {
                                        Device.BeginInvokeOnMainThread(() =>
                                        {
                                            ActiveRidesVisibility = false;
                                            NoDataTextVisibility = true;
                                        });
                                    }
                                    if (ParkAndRideAppData.GetInstance.TabName == AppResources.HomeTitle && ParkAndRideAppData.GetInstance.SelectedPreviousData != null)
                                    {
                                        await GetAvailableCarpoolForToday(ParkAndRideAppData.GetInstance.SelectedPreviousData);
                                        CarpoolHeightValidation();
                                    }
                                }
                                else
                                {
                                    CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.Cancelfailed);
                                }
                            }
                            else
                            {
                                var selectedReason = obj.RejectReasonDetails.Where(x => x.IsSelected).FirstOrDefault();
                                results = UpdatePassengerStatus(AppResources.CancelledText, obj.PassengerRideId, selectedReason.Name);
                                await results.ContinueWith(t1 =>
                                    {

                                    });
                                if (results.Result)
                                {
                                    foreach (var item in ActiveRides.ToList())
                                    {
                                        if (item.PassengerRideId == obj.PassengerRideId)
                                        {
                                            ActiveRides.Remove(item);
                                        }
                                    }
                                    if (ActiveRides.Count == 0)
                                    {
                                        Device.BeginInvokeOnMainThread(() =>
                                        {
                                            ActiveRidesVisibility = false;
                                            NoDataTextVisibility = true;
                                        });
                                    }
                                    if (ParkAndRideAppData.GetInstance.TabName == AppResources.HomeTitle && ParkAndRideAppData.GetInstance.SelectedPreviousData != null)
                                    {
                                        await GetAvailableCarpoolForToday(ParkAndRideAppData.GetInstance.SelectedPreviousData);
                                        CarpoolHeightValidation();
                                    }
                                }
                                else
                                {
                                    //If cancel request didn't work
                                    CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.Ridecannotbecancelled);
                                    // On a failed passenger cancel the card returns to its normal
                                    // state. A failed driver cancel only alerts and leaves the
                                    // reason layout open.
                                    obj.IsRejectLayoutVisible = false;
                                    obj.AcceptVisibility = true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            IsBusy = false;
        }

        /// <summary>
        /// Schedules a location post every ten minutes for the given ride. The first post happens
        /// ten minutes after start, not immediately. The timer stops the first time its callback
        /// sees _isLocationRun false, so clearing the flag can take up to one interval to take
        /// effect.
        /// </summary>
        public void RunLocation(int rideId)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                Device.StartTimer(TimeSpan.FromMinutes(10), () =>
                {
                    if (_isLocationRun)
                    {
                        UpdateGeoLocation(rideId);
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                });
            });
        }
        /// <summary>
        /// Shared between UpdateRideCommandAction and the RunLocation timer. It is set when a ride
        /// starts and cleared when it stops.
        /// </summary>
        bool _isLocationRun;
        /// <summary>
        /// Starts or stops an accepted ride depending on ButtonName: Start sends OngoingText and
        /// anything else sends FinishedText. typeOfRide Current makes UpdateCarpoolStatus always
        /// post through PostUserCarpoolRideStatus, for drivers and passengers alike.
        /// </summary>
        public async Task UpdateRideCommandAction(GetUserCarpoolAcceptedData obj)
        {
            try
            {
                if (!IsBusy)
                {
                    IsBusy = true;
                    string status = AppResources.StartText;
                    if (obj.GetType() == typeof(GetUserCarpoolAcceptedData))
                    {
                        var button = obj;

                        if (obj.ButtonName == AppResources.StartText)
                        {
                            status = AppResources.OngoingText;
                        }
                        else
                        {
                            status = AppResources.FinishedText;
                        }
                        Task<bool> results;
                        //To determine driver or passenger
                        if (obj.RideAsDriver == 1)
                        {
                            results = Task.Run(() => UpdateCarpoolStatus(status, string.Empty, obj.DriverRideId, obj.RideAsDriver, AppResources.Current));
                        }
                        else
                        {
                            results = Task.Run(() => UpdateCarpoolStatus(status, string.Empty, obj.PassengerRideId, obj.RideAsDriver, AppResources.Current));
                        }
                        await results.ContinueWith(t1 =>
                            {

                                // After a successful start the button turns to Stop, pickup
                                // buttons appear for each passenger and cancel is hidden. The
                                // location flag is set and the ten-minute timer is armed with
                                // DriverRideId. A successful stop reloads the active rides and
                                // clears the flag so the timer ends.
                                if (t1.Result)
                                {
                                    if (button.ButtonName == AppResources.StartText)
                                    {
                                        button.ButtonName = AppResources.StopText;
                                        foreach (var item in button.PassengerInfo)
                                        {
                                            item.IsPickupButtonVisible = true;
                                        }
                                        button.BtnIsCancelVisible = false;

                                        _isLocationRun = true;
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            try
                                            {
                                                // A null last-known location prompts the user, and
                                                // on confirmation asks the platform IGpsService to
                                                // turn GPS on. The timer is started either way.
                                                var location = await Geolocation.GetLastKnownLocationAsync();

                                                if (location == null)
                                                {
                                                    CustomDialogPopup confirmationPopup = new CustomDialogPopup(AppResources.LocationLabel, AppResources.LocationPermission);
                                                    await PopupNavigation.Instance.PushAsync(confirmationPopup);
                                                    var confirmResult = await confirmationPopup.Show();
                                                    if (confirmResult)
                                                    {
                                                        DependencyService.Get<IGpsService>().TurnOnGps();
                                                    }
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                AnalyticsSingleton.GetInstance.Analyze(ex);
                                            }
                                        });
                                        RunLocation(obj.DriverRideId);
                                    }
                                    else
                                    {
                                        GetCarpoolActiveRides();
                                        _isLocationRun = false;
                                    }
                                }
                                else
                                {
                                    CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.Ridefailed);
                                }
                            });
                    }
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            IsBusy = false;
        }

        /// <summary>
        /// Advances a passenger's state from the driver's card. Pickup sends PickedupText and
        /// Dropin sends DroppedText, hiding the button before the server answers. Any other label
        /// also sends PickedupText.
        /// </summary>
        public async Task UpdatePassengerRideCommandAction(PassengerInformation obj)
        {
            try
            {
                if (!IsBusy)
                {
                    IsBusy = true;
                    string status = AppResources.StartText;
                    if (obj.GetType() == typeof(PassengerInformation))
                    {
                        var button = obj;
                        if (obj.PickupButtonName == AppResources.Pickup)
                        {
                            status = AppResources.PickedupText;
                        }
                        else if (obj.PickupButtonName == AppResources.Dropin)
                        {
                            status = AppResources.DroppedText;
                            obj.IsPickupButtonVisible = false;
                        }
                        else
                        {
                            status = AppResources.PickedupText;
                        }
                        //To determine driver or passenger
                        await Task.Run(() => UpdatePassengerStatus(status, obj.PassengerRideId, string.Empty)).
                            ContinueWith(t1 =>
                            {
                                // On success the label flips between Pickup and Dropin. After a
                                // drop it returns to Pickup, but the button stays hidden from the
                                // earlier step.
                                if (t1.Result)
                                {
                                    if (button.PickupButtonName == AppResources.Pickup)
                                    {
                                        button.PickupButtonName = AppResources.Dropin;
                                    }
                                    else
                                    {
                                        button.PickupButtonName = AppResources.Pickup;
                                    }
                                }
                                else
                                {
                                    CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.Ridefailed);
                                }
                            });
                    }
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            IsBusy = false;
        }

        /// <summary>
        /// Selects a cancel reason by Name across every active ride. The reasons built in
        /// GetCarpoolActiveRides carry no MainID, so choosing one on any card selects the same
        /// reason on all cards.
        /// </summary>
        void CancelReasonCommandAction(DynamicButtonModel obj)
        {
            try
            {
                if (!IsBusy && obj.GetType() == typeof(DynamicButtonModel))
                {
                    foreach (var item in ActiveRides)
                    {
                        foreach (var btnitem in item.RejectReasonDetails)
                        {
                            if (btnitem.Name == obj.Name)
                            {
                                btnitem.IsSelected = true;
                            }
                            else
                            {
                                btnitem.IsSelected = false;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// The passenger item is only type-checked. PlacePhoneCall dials the fixed contactNum, not
        /// a number from the item.
        /// </summary>
        void UserCallDriverCommandAction(PassengerInformation obj)
        {
            try
            {
                if (!IsBusy)
                {
                    IsBusy = true;
                    if (obj.GetType() == typeof(PassengerInformation))
                    {
                        PlacePhoneCall();
                    }
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        void UserCallPassengerCommandAction(GetUserCarpoolAcceptedData obj)
        {
            try
            {
                if (!IsBusy)
                {
                    IsBusy = true;
                    if (obj.GetType() == typeof(GetUserCarpoolAcceptedData))
                    {
                        PlacePhoneCall();
                    }
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Opens the device dialer with contactNum. A null-argument or unsupported-feature failure
        /// shows the not-supported alert. Any other exception is only logged.
        /// </summary>
        public void PlacePhoneCall()
        {
            try
            {
                PhoneDialer.Open(contactNum);
            }
            catch (ArgumentNullException anEx)
            {
                CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.PhoneDialerisnotsupported);
                AnalyticsSingleton.GetInstance.Analyze(anEx);
            }
            catch (FeatureNotSupportedException fbsEx)
            {
                // Feature not supported on device
                CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.PhoneDialerisnotsupported);
                AnalyticsSingleton.GetInstance.Analyze(fbsEx);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        /// <summary>
        /// Reloads the open offers and rebuilds every card's display state, reasons and list
        /// height. It blocks on the fetch's Result. A null result from being offline, a non-success
        /// reply or an error leaves the current list and flags untouched.
        /// </summary>
        public void GetCarpoolRideOffers()
        {
            try
            {
                var openRides = GetCarpoolOpenRides();
                int openListHeight = 0;
                if (openRides.Result != null)
                {
                    OpenRides = openRides.Result;
                    RideOffersListHeight = 0;
                    // Each card is reset to its collapsed accept state. Stop locations get the
                    // ride ID as MainID so PickupLocationCommandAction can find them, and
                    // SetReasonData resets reasons and times.
                    foreach (var item in OpenRides)
                    {
                        var pickTime = item.PickupTime;
                        pickTime = pickTime.TrimStart(new char[] { '0' });
                        item.CellType = AppResources.Open;
                        item.AcceptVisibility = true;
                        item.IsSubmitEnable = false;
                        item.PickupTimeUIDisplay = pickTime;
                        foreach (var detailItem in item.StopLocationsDetails)
                        {
                            detailItem.MainID = item.ID;
                        }
                        SetReasonData(item);
                        // Height is 280 per card without a car model and 340 with one. Worked
                        // example: two offers, one with a car model, give 280 + 340 = 620. This
                        // replaces the adjusted height from any earlier expand or collapse.
                        if (string.IsNullOrEmpty(item.Carmodel))
                        {
                            openListHeight = openListHeight + 280;
                        }
                        else
                        {
                            openListHeight = openListHeight + 340;
                        }
                    }
                    if (OpenRides.Count > 0)
                    {
                        RideOffersVisibility = true;
                        NoDataTextVisibility = false;
                        RideOffersListHeight = openListHeight;
                        // This platform rebuild assigns the new collection without clearing the
                        // old one first, unlike the handler rebuilds.
                        if (Device.RuntimePlatform == "iOS" || Device.RuntimePlatform == "UWP")
                        {
                            ObservableCollection<GetUserCarpoolOpenData> modifiedOpenRides = new ObservableCollection<GetUserCarpoolOpenData>();
                            foreach (var item in OpenRides)
                            {
                                modifiedOpenRides.Add(item);
                            }
                            OpenRides = modifiedOpenRides;
                        }
                    }
                    else
                    {
                        RideOffersVisibility = false;
                        NoDataTextVisibility = true;
                    }
                    if (ActiveRides.Count == 0 && OpenRides.Count == 0 && Carpool.Count == 0 && CarpoolPassenger.Count == 0)
                    {
                        NoRidesAvailable = true;
                    }
                    else
                    {
                        NoRidesAvailable = false;
                    }
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        /// <summary>
        /// Reads the last known location on the main thread and posts it for the ride. A null
        /// location sends nothing. Every failure type is logged and shows the same
        /// unable-to-get-location alert, which can repeat on each ten-minute tick.
        /// </summary>
        public void UpdateGeoLocation(int rideId)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    var location = await Geolocation.GetLastKnownLocationAsync();
                    if (location != null)
                    {
                        await UpdateLiveCarpoolLocation(rideId, location.Latitude.ToString(), location.Longitude.ToString());
                    }
                }
                catch (FeatureNotSupportedException fbsEx)
                {
                    // Feature not supported on device
                    AnalyticsSingleton.GetInstance.Analyze(fbsEx);
                    CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.Unabletogetlocation);
                }
                catch (FeatureNotEnabledException fneEx)
                {
                    // Feature not enabled on device
                    AnalyticsSingleton.GetInstance.Analyze(fneEx);
                    CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.Unabletogetlocation);
                }
                catch (PermissionException pEx)
                {
                    // Permissions not granted
                    AnalyticsSingleton.GetInstance.Analyze(pEx);
                    CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.Unabletogetlocation);
                }
                catch (Exception ex)
                {
                    AnalyticsSingleton.GetInstance.Analyze(ex);
                    CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.Unabletogetlocation);
                }
            });
        }

        /// <summary>
        /// Opens the ride group chat from a passenger entry. IsBusy wraps the navigation so a
        /// double tap does not push the page twice.
        /// </summary>
        private async Task UserChatDriverCommandAction(PassengerInformation obj)
        {
            try
            {
                if (!IsBusy)
                {
                    IsBusy = true;
                    if (obj.GetType() == typeof(PassengerInformation))
                    {
                        //To start chat navigation
                        await RideGroupChat(obj);
                    }
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        private async Task UserChatPassengerCommandAction(GetUserCarpoolAcceptedData obj)
        {
            try
            {
                if (!IsBusy)
                {
                    IsBusy = true;
                    if (obj.GetType() == typeof(GetUserCarpoolAcceptedData))
                    {
                        //To start chat navigation
                        await RideGroupChat(obj);
                    }
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Guests are not navigated. Everyone else goes to the group chat page, with the driver
        /// ride ID as Group_ID, ChatAdminWWID as Group_Admin, and IsCarpoolChat set true.
        /// </summary>
        public async Task RideGroupChat(PassengerInformation obj)
        {
            try
            {
                if (!CoreAppData.IsGuest)
                {
                    NavigationParameters navParms = new NavigationParameters
                    {
                        { "Group_ID", obj.DriverRideId },
                        { "Group_Admin", obj.ChatAdminWWID },
                        { "IsCarpoolChat", true }
                    };
                    await NavigationService.NavigateAsync(NavigationData.GroupChatPage, navParms);
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Same navigation as the PassengerInformation overload. The group is keyed by
        /// DriverRideId, so the driver and all passengers of one ride share a chat.
        /// </summary>
        public async Task RideGroupChat(GetUserCarpoolAcceptedData obj)
        {
            try
            {
                if (!CoreAppData.IsGuest)
                {
                    NavigationParameters navParms = new NavigationParameters
                    {
                        { "Group_ID", obj.DriverRideId },
                        { "Group_Admin", obj.ChatAdminWWID },
                        { "IsCarpoolChat", true }
                    };
                    await NavigationService.NavigateAsync(NavigationData.GroupChatPage, navParms);
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Expands the send-request layout on an available card and builds its pickup time options
        /// once. The offset rules are the same as AcceptRideCommandAction: an extra earlier option
        /// appears only while now is before pickup minus 15 minutes.
        /// </summary>
        public void UpdateCarpoolRequestCommandAction(GetUserCarpoolAvailableData obj)
        {
            try
            {
                if (!IsBusy)
                {
                    var carpoolData = obj;
                    carpoolData.IsExtendedSendRequestLayoutVisible = true;
                    carpoolData.SendRequestVisibility = false;
                    // A Title containing the Pickup text is treated as a passenger card and grows
                    // the passenger list by 200. Any other card grows the driver list.
                    // SendRequestCloseCommandAction shrinks by the same test.
                    if (obj.Title.Contains(AppResources.Pickup))
                    {
                        CarpoolPassengerListHeight = CarpoolPassengerListHeight + 200;
                    }
                    else
                    {
                        CarpoolListHeight = CarpoolListHeight + 200;
                    }
                    //To deselect the default time above 15 mins and add them incrimentally
                    TimeSpan currentTime = DateTime.Now.TimeOfDay;

                    TimeSpan PickTime = new TimeSpan();
                    if (DateTime.TryParseExact(carpoolData.PickupTime, DateConstants.DateFormats.TimeStringFormatWithSeconds, CultureInfo.InvariantCulture, DateTimeStyles.None, out var tempPickupTime))
                    {
                        PickTime = tempPickupTime.TimeOfDay;
                    }

                    if (carpoolData.AvailablePickupTimeList.Count == 0)
                    {
                        if (DateTime.TryParseExact(carpoolData.PickupTime, DateConstants.DateFormats.TimeStringFormatWithSeconds, CultureInfo.InvariantCulture, DateTimeStyles.None, out var availablepickupTime))
                        {
                            var pickUpTimeUIString = carpoolData.PickupTime;
                            pickUpTimeUIString = pickUpTimeUIString.TrimStart(new char[] { '0' });
                            if (currentTime < PickTime.Subtract(new TimeSpan(0, 15, 0)))
                            {
                                // Options are tagged with the other party's setting ID. Passenger
                                // cards (RideAsDriver 1) use PassengerSettingId and driver cards
                                // use DriverSettingId, which is exactly what PickTimeCommandMethod
                                // matches on.
                                if (carpoolData.RideAsDriver == 1)
                                {
                                    carpoolData.AvailablePickupTimeList.Add(new DynamicButtonModel
                                    {
                                        Name = availablepickupTime.AddMinutes(-15).ToString(DateConstants.DateFormats.TimeStringFormatWithSeconds),
                                        MainID = carpoolData.PassengerSettingId,
                                        NameUIDisplay = availablepickupTime.AddMinutes(-15).ToString(DateConstants.DateFormats.TimeStringFormatWithSeconds).TrimStart(new char[] { '0' }),
                                    });//For the initial time -15
                                    carpoolData.AvailablePickupTimeList.Add(new DynamicButtonModel
                                    {
                                        Name = carpoolData.PickupTime,
                                        MainID = carpoolData.PassengerSettingId,
                                        NameUIDisplay = pickUpTimeUIString,
                                    });//For the original time 
                                    carpoolData.AvailablePickupTimeList.Add(new DynamicButtonModel
                                    {
                                        Name = availablepickupTime.AddMinutes(15).ToString(DateConstants.DateFormats.TimeStringFormatWithSeconds),
                                        MainID = carpoolData.PassengerSettingId,
                                        NameUIDisplay = availablepickupTime.AddMinutes(15).ToString(DateConstants.DateFormats.TimeStringFormatWithSeconds).TrimStart(new char[] { '0' }),
                                    });//For the initial time +15
                                }
                                else
                                {
                                    carpoolData.AvailablePickupTimeList.Add(new DynamicButtonModel
                                    {
                                        Name = availablepickupTime.AddMinutes(-15).ToString(DateConstants.DateFormats.TimeStringFormatWithSeconds),
                                        MainID = carpoolData.DriverSettingId,
                                        NameUIDisplay = availablepickupTime.AddMinutes(-15).ToString(DateConstants.DateFormats.TimeStringFormatWithSeconds).TrimStart(new char[] { '0' }),
                                    });//For the initial time -15
                                    carpoolData.AvailablePickupTimeList.Add(new DynamicButtonModel
                                    {
                                        Name = carpoolData.PickupTime,
                                        MainID = carpoolData.DriverSettingId,
                                        NameUIDisplay = pickUpTimeUIString,
                                    });//For the original time 
                                    carpoolData.AvailablePickupTimeList.Add(new DynamicButtonModel
                                    {
                                        Name = availablepickupTime.AddMinutes(15).ToString(DateConstants.DateFormats.TimeStringFormatWithSeconds),
                                        MainID = carpoolData.DriverSettingId,
                                        NameUIDisplay = availablepickupTime.AddMinutes(15).ToString(DateConstants.DateFormats.TimeStringFormatWithSeconds).TrimStart(new char[] { '0' }),
                                    });//For the initial time +15
                                }
                            }
                            else
                            {
                                if (carpoolData.RideAsDriver == 1)
                                {
                                    carpoolData.AvailablePickupTimeList.Add(new DynamicButtonModel
                                    {
                                        Name = carpoolData.PickupTime,
                                        MainID = carpoolData.PassengerSettingId,
                                        NameUIDisplay = pickUpTimeUIString,
                                    });//For the original time 
                                    carpoolData.AvailablePickupTimeList.Add(new DynamicButtonModel
                                    {
                                        Name = availablepickupTime.AddMinutes(15).ToString(DateConstants.DateFormats.TimeStringFormatWithSeconds),
                                        MainID = carpoolData.PassengerSettingId,
                                        NameUIDisplay = availablepickupTime.AddMinutes(15).ToString(DateConstants.DateFormats.TimeStringFormatWithSeconds).TrimStart(new char[] { '0' }),
                                    });//For the initial time +15
                                }
                                else
                                {
                                    carpoolData.AvailablePickupTimeList.Add(new DynamicButtonModel
                                    {
                                        Name = carpoolData.PickupTime,
                                        MainID = carpoolData.DriverSettingId,
                                        NameUIDisplay = pickUpTimeUIString,
                                    });//For the original time 
                                    carpoolData.AvailablePickupTimeList.Add(new DynamicButtonModel
                                    {
                                        Name = availablepickupTime.AddMinutes(15).ToString(DateConstants.DateFormats.TimeStringFormatWithSeconds),
                                        MainID = carpoolData.DriverSettingId,
                                        NameUIDisplay = availablepickupTime.AddMinutes(15).ToString(DateConstants.DateFormats.TimeStringFormatWithSeconds).TrimStart(new char[] { '0' }),
                                    });//For the initial time +15
                                }
                            }
                        }
                        //To mark the original selected button as default
                        carpoolData.AvailablePickupTimeList.Where(x => x.Name == carpoolData.PickupTime).ToList().ForEach(x => x.IsSelected = true);
                    }
                    // Both available lists are rebuilt on iOS and UWP, because the expanded card
                    // can sit in either one.
                    if (Device.RuntimePlatform == "iOS" || Device.RuntimePlatform == "UWP")
                    {
                        ObservableCollection<GetUserCarpoolAvailableData> modifiedCarpool = new ObservableCollection<GetUserCarpoolAvailableData>();
                        foreach (var item in Carpool)
                        {
                            modifiedCarpool.Add(item);
                        }
                        Carpool.Clear();
                        Carpool = modifiedCarpool;

                        ObservableCollection<GetUserCarpoolAvailableData> modifiedCarpoolPassenger = new ObservableCollection<GetUserCarpoolAvailableData>();
                        foreach (var item in CarpoolPassenger)
                        {
                            modifiedCarpoolPassenger.Add(item);
                        }
                        CarpoolPassenger.Clear();
                        CarpoolPassenger = modifiedCarpoolPassenger;
                    }
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }


        /// <summary>
        /// Collapses the send-request layout and takes back the 200 added on expand, choosing the
        /// list by the same Title test.
        /// </summary>
        public void SendRequestCloseCommandAction(GetUserCarpoolAvailableData obj)
        {
            try
            {
                obj.SendRequestVisibility = true;
                obj.IsExtendedSendRequestLayoutVisible = false;

                if (obj.Title.Contains(AppResources.Pickup))
                {
                    CarpoolPassengerListHeight = CarpoolPassengerListHeight - 200;
                }
                else
                {
                    CarpoolListHeight = CarpoolListHeight - 200;
                }
                if (Device.RuntimePlatform == "iOS" || Device.RuntimePlatform == "UWP")
                {
                    ObservableCollection<GetUserCarpoolAvailableData> modifiedCarpool = new ObservableCollection<GetUserCarpoolAvailableData>();
                    foreach (var item in Carpool)
                    {
                        modifiedCarpool.Add(item);
                    }
                    Carpool.Clear();
                    Carpool = modifiedCarpool;

                    ObservableCollection<GetUserCarpoolAvailableData> modifiedCarpoolPassenger = new ObservableCollection<GetUserCarpoolAvailableData>();
                    foreach (var item in CarpoolPassenger)
                    {
                        modifiedCarpoolPassenger.Add(item);
                    }
                    CarpoolPassenger.Clear();
                    CarpoolPassenger = modifiedCarpoolPassenger;
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Applies a tapped time option. On the home tab both available lists are searched; on
        /// other tabs only Carpool is searched.
        /// </summary>
        void SendRequestPickupTimeCommandAction(DynamicButtonModel obj)
        {
            try
            {
                if (!IsBusy && obj.GetType() == typeof(DynamicButtonModel))
                {
                    //To deselect the time and select the clicked button
                    if (ParkAndRideAppData.GetInstance.TabName == AppResources.HomeTitle)
                    {
                        PickTimeCommandMethod(obj, CarpoolPassenger);
                    }
                    PickTimeCommandMethod(obj, Carpool);
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Single choice among a card's pickup time options. It matches the card by the setting ID
        /// that UpdateCarpoolRequestCommandAction stored in each option's MainID, then the option
        /// by Name. Worked example: options 08:15, 08:30 and 08:45 and a tap on 08:45 leave only
        /// 08:45 selected.
        /// </summary>
        private void PickTimeCommandMethod(DynamicButtonModel obj, ObservableCollection<GetUserCarpoolAvailableData> list)
        {
            foreach (var item in list)
            {
                if (item.RideAsDriver == 1 && item.PassengerSettingId == obj.MainID)
                {
                    foreach (var btnitem in item.AvailablePickupTimeList)
                    {
                        if (btnitem.Name == obj.Name)
                        {
                            btnitem.IsSelected = true;
                        }
                        else
                        {
                            btnitem.IsSelected = false;
                        }
                    }
                }
                else if (item.RideAsDriver == 0 && item.DriverSettingId == obj.MainID)
                {
                    foreach (var btnitem in item.AvailablePickupTimeList)
                    {
                        if (btnitem.Name == obj.Name)
                        {
                            btnitem.IsSelected = true;
                        }
                        else
                        {
                            btnitem.IsSelected = false;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Reloads accepted rides and rebuilds each card's labels, button states, reject reasons
        /// and the list height. It blocks on the fetch's Result. A null result leaves the current
        /// list and flags unchanged.
        /// </summary>
        public void GetCarpoolActiveRides()
        {
            try
            {
                var activeRides = GetCarpoolAcceptedRides();
                if (activeRides.Result != null)
                {
                    ActiveRides = activeRides.Result;
                    string status = AppResources.Accepted;
                    ActiveRidesListHeight = 0;
                    int height = 0;
                    foreach (var item in ActiveRides)
                    {
                        var pickTime = item.PickupTime;
                        pickTime = pickTime.TrimStart(new char[] { '0' });
                        item.PickupTimeUIDisplay = pickTime;

                        //To determine driver or passenger
                        if (item.RideAsDriver == 1)
                        {
                            status = AppResources.Current;
                        }
                        else
                        {
                            status = AppResources.Accepted;
                        }

                        //To show the start, pickup buttons, only for on side
                        bool IsCurrent = false;
                        // Action buttons are shown only for rides on today's date, and then only
                        // from 15 minutes before pickup, via RideStartValidation. An unparseable
                        // label or another date hides them.
                        if (DateTime.TryParseExact(DepartDateLabel, DateConstants.DateFormats.ddmmyyyyString, CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.None, out var departureDate))
                        {
                            IsCurrent = true;
                        }
                        else
                        {
                            IsCurrent = false;
                        }
                        if (IsCurrent)
                        {
                            if (departureDate.Date == DateTime.Now.Date)
                            {
                                RideStartValidation(item);
                            }
                            else
                            {
                                item.AllButtonsVisibility = false;
                            }
                        }
                        else
                        {
                            item.AllButtonsVisibility = false;
                        }

                        item.CellType = status;
                        // A ride whose status equals DefaultLower has not started: it shows Start
                        // and cancel. Any other status is treated as started and shows Stop, with
                        // cancel hidden.
                        if (item.RideStatus == AppResources.DefaultLower)
                        {
                            item.ButtonName = AppResources.StartText;
                            item.BtnIsCancelVisible = true;
                            item.AcceptVisibility = true;
                        }
                        else
                        {
                            item.ButtonName = AppResources.StopText;
                            item.BtnIsCancelVisible = false;
                            item.AcceptVisibility = false;
                        }

                        // Passenger pickup buttons are visible only on started rides. Each
                        // passenger's display time gets leading zeros trimmed, so 08:15 shows as
                        // 8:15.
                        if (item.ButtonName == AppResources.StopText)
                        {
                            foreach (var innerItem in item.PassengerInfo)
                            {
                                var pickTime1 = innerItem.PickupTime;
                                pickTime1 = pickTime1.TrimStart(new char[] { '0' });
                                innerItem.PickupTimeUIDisplay = pickTime1;
                                innerItem.IsPickupButtonVisible = true;
                            }
                        }
                        else
                        {
                            foreach (var innerItem in item.PassengerInfo)
                            {
                                var pickTime1 = innerItem.PickupTime;
                                pickTime1 = pickTime1.TrimStart(new char[] { '0' });
                                innerItem.PickupTimeUIDisplay = pickTime1;
                                innerItem.IsPickupButtonVisible = false;
                            }
                        }
                        //To mark the button as picked or dropped if the item is started
                        if (status == AppResources.Current)
                        {
                            foreach (var innerItem in item.PassengerInfo)
                            {
                                if (innerItem.PassengerStatus == AppResources.DefaultLower)
                                {
                                    innerItem.PickupButtonName = AppResources.Pickup;
                                }
                                else if (innerItem.PassengerStatus == AppResources.DroppedText)
                                {
                                    innerItem.IsPickupButtonVisible = false;
                                }
                                else if (innerItem.PassengerStatus == AppResources.PickedupText)
                                {
                                    innerItem.PickupButtonName = AppResources.Dropin;
                                }
                            }
                        }
                        // Because status is Current exactly for driver rides, only drivers add 120
                        // per passenger to the height.
                        if (status != AppResources.Accepted)
                        {
                            if (item.RideAsDriver == 1)
                            {
                                int passengerCount = item.PassengerInfo.Count();
                                ActiveRidesListHeight = ActiveRidesListHeight + (passengerCount * 120); //To determine the stacklist height
                            }
                        }

                        // Two cancel reasons are added to each freshly loaded ride, with the first
                        // preselected, so SubmitCancelCommandAction has a reason without a tap.
                        item.RejectTitle = AppResources.Helptoknowwhyyoucannotjointheride;
                        item.RejectReasonDetails.Add(new DynamicButtonModel { Name = AppResources.Willbelate, IsSelected = true });
                        item.RejectReasonDetails.Add(new DynamicButtonModel { Name = AppResources.Others, IsSelected = false });

                        //To determine the driver's end start time layout visiblity and height based on pickup or driver and driver mentions
                        if (item.RideAsDriver == 1)
                        {
                            item.PickupOrStartTimeLabel = AppResources.Starttime;
                            height = height + 280;// To determine the stacklist height
                        }
                        else
                        {
                            item.PickupOrStartTimeLabel = AppResources.PickupTime;
                            height = height + 250; // To determine the stacklist height
                        }
                    }
                    if (ActiveRides.Count > 0)
                    {
                        ActiveRidesVisibility = true;
                        ActiveRidesListHeight = ActiveRidesListHeight = ActiveRidesListHeight + height;
                        NoDataTextVisibility = false;

                        // The iOS and UWP rebuild is dispatched to the main thread here, because
                        // this method can run inside a background continuation.
                        if (Device.RuntimePlatform == "iOS" || Device.RuntimePlatform == "UWP")
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                ObservableCollection<GetUserCarpoolAcceptedData> modifiedActiveRides = new ObservableCollection<GetUserCarpoolAcceptedData>();
                                foreach (var item in ActiveRides)
                                {
                                    modifiedActiveRides.Add(item);
                                }
                                ActiveRides.Clear();
                                ActiveRides = modifiedActiveRides;
                            });
                        }
                    }
                    else
                    {
                        ActiveRidesVisibility = false;
                        NoDataTextVisibility = true;
                    }
                    if (ActiveRides.Count == 0 && OpenRides.Count == 0 && Carpool.Count == 0 && CarpoolPassenger.Count == 0)
                    {
                        NoRidesAvailable = true;
                    }
                    else
                    {
                        NoRidesAvailable = false;
                    }
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Shows a ride's action buttons from 15 minutes before its pickup time on today's clock.
        /// An unparseable pickup time leaves AllButtonsVisibility unchanged.
        /// </summary>
        private static void RideStartValidation(GetUserCarpoolAcceptedData ride)
        {
            if (DateTime.TryParseExact(ride.PickupTime, DateConstants.DateFormats.TimeStringFormatWithSeconds, CultureInfo.InvariantCulture, DateTimeStyles.None, out var pickuptime))
            {
                if (DateTime.Now.AddMinutes(15) >= pickuptime)
                {
                    ride.AllButtonsVisibility = true;
                }
                else
                {
                    ride.AllButtonsVisibility = false;
                }
            }
        }
        /// <summary>
        /// Returns the accepted rides for APIDepartDate only when the reply says Success. It
        /// returns null when offline (after an alert), on a non-success reply, or on error (after a
        /// main-thread alert).
        /// </summary>
        public async Task<ObservableCollection<GetUserCarpoolAcceptedData>> GetCarpoolAcceptedRides()
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    var results = await _parkAndRideServices.GetCarpoolUserCarpoolAcceptedRides(CoreAppData.UserID, APIDepartDate);
                    if (results != null && results.Message == AppResources.Success)
                    {
                        return results.Data;
                    }
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
                Device.BeginInvokeOnMainThread(() =>
                {
                    CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.failedtofetchacceptedrides);
                });
            }
            return null;
        }

        /// <summary>
        /// Same contract as GetCarpoolAcceptedRides, but for open offers: Data on success,
        /// otherwise null with an offline alert or an error alert.
        /// </summary>
        public async Task<ObservableCollection<GetUserCarpoolOpenData>> GetCarpoolOpenRides()
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    var results = await _parkAndRideServices.GetCarpoolUserCarpoolOpenRides(CoreAppData.UserID, APIDepartDate);
                    if (results != null && results.Message == AppResources.Success)
                    {
                        return results.Data;
                    }
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
                Device.BeginInvokeOnMainThread(() =>
                {
                    CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.failedtofetchopenrides);
                });
            }
            return null;
        }
        /// <summary>
        /// Central status update. A non-empty request replaces rideStatus as the status sent. The
        /// reason is sent only when given, and RejectedReason is always empty. The result is true
        /// only on a Success reply or a successful passenger update.
        /// </summary>
        public async Task<bool> UpdateCarpoolStatus(string rideStatus, string request, int id, int rideAsDriver, string typeOfRide, string rejectedReason = null)
        {
            try
            {
                UpdateCarpoolStatusModel results;
                string status = string.Empty;
                string reason = string.Empty;
                if (!string.IsNullOrEmpty(rejectedReason))
                {
                    reason = rejectedReason;
                }
                if (string.IsNullOrEmpty(request))
                {
                    status = rideStatus;
                }
                else
                {
                    status = request;
                }

                // Passenger rides of any type other than Open or Current go to the passenger
                // endpoint with rideStatus, ignoring request. That call is blocked on, and a
                // failure shows the cannot-cancel toast.
                if (rideAsDriver == 0 && typeOfRide != AppResources.Open && typeOfRide != AppResources.Current)
                {
                    var UpdatePassengerStatus = this.UpdatePassengerStatus(rideStatus, id, reason);
                    if (!UpdatePassengerStatus.Result)
                    {
                        //If cancel request didn't work
                        CoreAppData.GetInstance.InvokeToast(AppResources.Ridecannotbecancelled);
                        return false;
                    }
                    return true;
                }
                else
                {
                    if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                    {
                        CoreAppData.GetInstance.NoConnectivityAlert();
                        return false;
                    }

                    UpdateCarpoolStatusModel model = new UpdateCarpoolStatusModel
                    {
                        ID = id,
                        Wwid = CoreAppData.UserID,
                        Status = status,
                        Reason = reason,
                        RejectedReason = string.Empty
                    };
                    //To determine the driver or passenger
                    if (string.IsNullOrEmpty(request))
                    {
                        results = await _parkAndRideServices.PostUserCarpoolRideStatus(model);
                    }
                    else
                    {
                        results = await _parkAndRideServices.PostUserRejectCarpoolRide(model);
                    }

                    if (results != null && results.Message == AppResources.Success)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            return false;
        }

        /// <summary>
        /// Posts an acceptance and returns a message plus a success flag. The result is the
        /// accepted text and true, the server message and false on Conflict, the no-internet text
        /// and false, or the accept-failed text and false for anything else.
        /// </summary>
        public async Task<Tuple<string, bool>> AcceptRideRequest(GetUserCarpoolOpenData obj, int pickupOrDroplocationId, string pickupTime)
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    AcceptRideRequestModel acceptRideRequestModel;
                    // The chosen stop fills the pickup slot for commutes from home and the drop
                    // slot otherwise. The other slot keeps the offer's own location ID, matching
                    // how SetReasonData picked the default stop.
                    if (obj.CommuteFromLabel == AppResources.HomeTitle)
                    {
                        acceptRideRequestModel = new AcceptRideRequestModel()
                        {
                            Wwid = CoreAppData.UserID,
                            PickupTime = pickupTime,
                            DailyRequestId = obj.ID,
                            PickUpLocationId = pickupOrDroplocationId,
                            DropLocationId = obj.DropLocationId
                        };
                    }
                    else
                    {
                        acceptRideRequestModel = new AcceptRideRequestModel()
                        {
                            Wwid = CoreAppData.UserID,
                            PickupTime = pickupTime,
                            DailyRequestId = obj.ID,
                            DropLocationId = pickupOrDroplocationId,
                            PickUpLocationId = obj.PickUpLocationId
                        };
                    }

                    var result = await _parkAndRideServices.PostUserCarpoolAcceptedRide(acceptRideRequestModel);
                    if (result != null)
                    {
                        if (result.Message == AppResources.Success)
                        {
                            return new Tuple<string, bool>(AppResources.Rideaccepted, true);
                        }
                        else
                        {
                            if (result.Code == HttpResponseCode.Instance.Conflict)
                            {
                                return new Tuple<string, bool>(result.Message, false);
                            }
                        }
                    }
                }
                else
                {
                    return new Tuple<string, bool>(AppResources.InternetCheckText, false);
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            return new Tuple<string, bool>(AppResources.Acceptridefailed, false);
        }

        /// <summary>
        /// Replaces Carpool with a full driver or passenger list, without the five-entry cap. The
        /// list is cleared before the reply is checked, so a failed call leaves it empty. isDriver
        /// true marks entries RideAsDriver 0; false marks them 1.
        /// </summary>
        public async Task GetPassengerAndDriverList(CarpoolAvailableModel carpoolAvailableModel, bool isDriver)
        {
            try
            {
                var results = await _parkAndRideServices.GetCarpoolAvailableList(carpoolAvailableModel, isDriver);
                Carpool.Clear();
                if (results != null && results.Message == AppResources.Success)
                {
                    Carpool = results.Data;
                    foreach (var availableItem in Carpool)
                    {
                        var pickTime = availableItem.PickupTime;
                        pickTime = pickTime.TrimStart(new char[] { '0' });
                        if (isDriver)
                        {
                            availableItem.RideAsDriver = 0;
                        }
                        else
                        {
                            availableItem.RideAsDriver = 1;
                        }
                        availableItem.PickupTimeUIDisplay = pickTime;
                        availableItem.SendRequestVisibility = true;
                        availableItem.CellType = AppResources.Available;
                    }
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        /// <summary>
        /// Loads up to five drivers into Carpool and up to five passengers into CarpoolPassenger.
        /// The model is saved as SelectedPreviousData first, so later reject and cancel handlers
        /// can repeat the same search.
        /// </summary>
        public async Task GetAvailableCarpoolForToday(CarpoolAvailableModel carpoolAvailableModel)
        {
            try
            {
                ParkAndRideAppData.GetInstance.SelectedPreviousData = carpoolAvailableModel;
                var userAvailableCarpoolDriversResult = await _parkAndRideServices.GetCarpoolAvailableList(carpoolAvailableModel, true);
                if (userAvailableCarpoolDriversResult != null && userAvailableCarpoolDriversResult.Message == AppResources.Success)
                {
                    var result = userAvailableCarpoolDriversResult.Data;
                    int counter = result.Count;
                    // Only the first five results are shown. Worked example: eight drivers give
                    // five cards and ShowMoreDriverButton true; five drivers give all five and
                    // false.
                    if (counter > 5)
                    {
                        counter = 5;
                        ShowMoreDriverButton = true;
                    }
                    else { ShowMoreDriverButton = false; }
                    // The list is cleared only after a successful reply, so a failed call keeps
                    // the previous entries on screen.
                    if (Carpool != null)//clear the list to avoid dual entries
                    {
                        Carpool.Clear();
                    }
                    for (int i = 0; i < counter; i++) //To display only 5 results
                    {
                        var availableItem = result[i];
                        var pickTime = availableItem.PickupTime;
                        pickTime = pickTime.TrimStart(new char[] { '0' });
                        availableItem.RideAsDriver = 0;
                        availableItem.CellType = AppResources.Available;
                        availableItem.SendRequestVisibility = true;

                        availableItem.PickupTimeUIDisplay = pickTime;
                        Carpool.Add(availableItem);
                    }
                }

                // The passenger fetch runs after the driver fetch and does not depend on whether
                // the driver fetch succeeded.
                var userAvailableCarpoolPassengersResult = await _parkAndRideServices.GetCarpoolAvailableList(carpoolAvailableModel, false);

                if (userAvailableCarpoolPassengersResult != null && userAvailableCarpoolPassengersResult.Message == AppResources.Success)
                {
                    var result = userAvailableCarpoolPassengersResult.Data;
                    int counter = result.Count;
                    if (counter > 5)
                    {
                        counter = 5;
                        ShowMorePassengerButton = true;
                    }
                    else { ShowMorePassengerButton = false; }
                    if (CarpoolPassenger != null)//clear the list to avoid dual entries
                    {
                        CarpoolPassenger.Clear();
                    }
                    for (int i = 0; i < counter; i++) //To display only 5 results
                    {
                        var availableItem = result[i];
                        var pickTime = availableItem.PickupTime;
                        pickTime = pickTime.TrimStart(new char[] { '0' });
                        availableItem.RideAsDriver = 1;
                        availableItem.CellType = AppResources.Available;
                        availableItem.SendRequestVisibility = true;
                        availableItem.PickupTimeUIDisplay = pickTime;
                        CarpoolPassenger.Add(availableItem);
                    }
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        /// <summary>
        /// Posts a ride request and shows a success or failure toast on the main thread. When
        /// offline it only shows the connectivity alert and sends nothing.
        /// </summary>
        public async Task RequestCarpoolRide(CarpoolRequestModel obj)
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    CarpoolRequestModel results = await _parkAndRideServices.PostUserRequestCarpoolRide(obj);
                    if (results != null && results.Message == AppResources.Success)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            //If request is sent
                            CoreAppData.GetInstance.InvokeToast(AppResources.RequestSentSuccessfully);
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            //If request is not sent
                            CoreAppData.GetInstance.InvokeToast(AppResources.Requestfailed);
                        });
                    }
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
                Device.BeginInvokeOnMainThread(() =>
                {
                    AnalyticsSingleton.GetInstance.Analyze(ex);
                    CoreAppData.GetInstance.InvokeToast(AppResources.Requestfailed);
                });

            }
        }

        /// <summary>
        /// Posts a passenger status change by passenger ride ID. It returns true only on a Success
        /// reply; being offline, a Conflict, any other reply or an exception all return false.
        /// </summary>
        public async Task<bool> UpdatePassengerStatus(string rideStatus, int id, string reason)
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    UpdateCarpoolStatusModel results;

                    UpdateCarpoolStatusModel model = new UpdateCarpoolStatusModel
                    {
                        ID = id,
                        Wwid = CoreAppData.UserID,
                        Status = rideStatus,
                        Reason = reason,
                        RejectedReason = string.Empty
                    };

                    results = await _parkAndRideServices.PostDailyRidePassengerStatus(model);

                    if (results != null)
                    {
                        if (results.Message == AppResources.Success)
                        {
                            return true;
                        }
                        else
                        {
                            if (results.Code == HttpResponseCode.Instance.Conflict)
                            {
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            return false;
        }
        /// <summary>
        /// Posts the driver's current coordinates for a ride. It sets the shared IsBusy flag for
        /// the duration, so command handlers that check IsBusy ignore taps while a timed location
        /// post is in flight.
        /// </summary>
        public async Task UpdateLiveCarpoolLocation(int id, string latitide, string longitude)
        {
            try
            {
                IsBusy = true;
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    UpdateLiveLocationModel model = new UpdateLiveLocationModel
                    {
                        ID = id,
                        Wwid = CoreAppData.UserID,
                        CurrentLatitude = latitide,
                        CurrentLongitude = longitude,
                    };
                    await _parkAndRideServices.PostDriverCurrentLocation(model);

                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            // IsBusy is cleared after the try block, so it is cleared on every path, including
            // offline and failed posts.
            IsBusy = false;
        }
        #endregion "Methods"
    }
}
