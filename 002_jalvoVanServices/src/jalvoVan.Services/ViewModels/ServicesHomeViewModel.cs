/*
 * Drives a services home screen that shows up to a week of upcoming appointments, special offers,
 * regular services and events, and routes taps to detail, booking and cancel pages. The
 * constructor builds the commands, fills both offer lists with three shimmer placeholders, then
 * starts four loaders that each call the injected service, filter or reshape the reply and swap
 * whole collections into bindable properties. Most commands observe CanNavigate: each handler
 * clears it before navigating so repeat taps are ignored, and only some paths set it back.
 * Selections hand their data to later pages by writing static AppData and AboutUsPartial fields
 * before navigating.
 */
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Resources;
using jalvoVan.Core.ViewModels;
using jalvoVan.Services.Models;
using jalvoVan.Services.Services;
using jalvoVan.Services.Views;
using jalvoVan.Services.Views.Partials;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using jalvoVan.Core.DateConstants;

namespace jalvoVan.Services.ViewModels
{
    public class ServicesHomeViewModel : ViewModelBase
    {
        /// <summary>
        /// Source of every remote call here (appointments, offers, services, events, sub-categories
        /// and cancellation); set once in the constructor.
        /// </summary>
        readonly IServicesListService _servicesListService;

        private ObservableCollection<Appointment> _upcomingappointments = new ObservableCollection<Appointment>();
        /// <summary>
        /// Working list shared by GetTrendingOffers and GetSpecialOffersDetailsSubData: the first
        /// sets a fresh collection, the second appends to it, so the helper needs this field set
        /// before it runs.
        /// </summary>
        ObservableCollection<SpecialSubCategoryOffers> offersList = null;
        /// <summary>
        /// Appointment picked in CancelOrEditAction and read later by the popup's
        /// CancelUpcomingAppointment callback, so the two calls share it through this field.
        /// </summary>
        Appointment SelectedAppointment = null;
        bool _canNavigate;
        bool _showCarouselArrow;
        bool _isEventsCardVisible;

        public bool IsUpcomingAppointmentsVisible
        {
            get { return _isUpcomingAppointmentsVisible; }
            set
            {
                // Raises a change only when the value differs, through SetProperty.
                SetProperty(ref _isUpcomingAppointmentsVisible, value);
            }
        }

        public bool IsSpecialOffersVisible
        {
            get { return _isSpecialOffersVisible; }
            set
            {
                SetProperty(ref _isSpecialOffersVisible, value);
            }
        }

        public bool IsSpecialOffersTextVisible
        {
            get { return _isSpecialOffersTextVisible; }
            set
            {
                SetProperty(ref _isSpecialOffersTextVisible, value);
            }
        }

        public bool IsPageVisible
        {
            get { return _isPageVisible; }
            set
            {
                SetProperty(ref _isPageVisible, value);
            }
        }

        public bool IsNoUpcomingAppointments
        {
            get { return _isNoUpcomingAppointments; }
            set
            {
                SetProperty(ref _isNoUpcomingAppointments, value);
            }
        }

        public bool ShowCarouselArrow
        {
            get => _showCarouselArrow;
            set
            {
                // Raises the change every time, even when the value is the same.
                _showCarouselArrow = value;
                RaisePropertyChanged(nameof(ShowCarouselArrow));
            }
        }

        bool _isUpcomingAppointmentsVisible;
        bool _isSpecialOffersVisible;
        bool _isSpecialOffersTextVisible;
        bool _isPageVisible;
        bool _isNoUpcomingAppointments;

        ObservableCollection<Categories> subCategoriesList;
        public ObservableCollection<Categories> SubCategoriesList
        {
            get { return subCategoriesList; }
            set
            {
                SetProperty(ref subCategoriesList, value);
            }
        }

        ObservableCollection<Service> _servicesList;
        public ObservableCollection<Service> ServicesList
        {
            get
            {
                // Swapped as a whole by the loaders and placeholder setup rather than edited in
                // place once filled.
                return _servicesList;
            }
            set
            {
                // Only a new reference raises the change and clears IsBusy, so assigning the same
                // collection again does nothing.
                if (_servicesList != value)
                {
                    _servicesList = value;
                    RaisePropertyChanged(nameof(ServicesList));
                    IsBusy = false;
                }
            }
        }

        ObservableCollection<TrendingOffer> _trendingOffers;
        public ObservableCollection<TrendingOffer> TrendingOffers
        {
            get
            {
                return _trendingOffers;
            }
            set
            {
                if (_trendingOffers != value)
                {
                    _trendingOffers = value;
                    RaisePropertyChanged(nameof(TrendingOffers));
                    IsBusy = false;

                }
            }
        }

        ObservableCollection<SpecialSubCategoryOffers> specialOffers;
        public ObservableCollection<SpecialSubCategoryOffers> SpecialOffers
        {
            get
            {
                return specialOffers;
            }
            set
            {
                if (specialOffers != value)
                {
                    specialOffers = value;
                    RaisePropertyChanged(nameof(SpecialOffers));
                    // Like the other list setters, a new collection also ends the busy state.
                    IsBusy = false;
                }
            }
        }

        public ObservableCollection<Appointment> UpComingAppointments
        {
            get { return _upcomingappointments; }
            set
            {
                // GetAppointmentsList clears the current collection and then assigns a new one, so
                // the view sees an empty list briefly before the replacement.
                if (_upcomingappointments != value)
                {
                    _upcomingappointments = value;
                    RaisePropertyChanged(nameof(UpComingAppointments));
                }
            }
        }

        int _normalOffersListViewHeight;
        public int NormalOffersListViewHeight
        {
            get
            {
                return _normalOffersListViewHeight;
            }
            set
            {
                // Stores the value plus 80. For example, three placeholder services on a non-UWP
                // platform give 200 * 3 = 600 and the getter returns 680. Reading the value and
                // setting it back adds another 80.
                SetProperty(ref _normalOffersListViewHeight, value + 80);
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
                // Read by every command built with ObservesCanExecute, so changing it turns those
                // commands on or off.
                _canNavigate = value;
                RaisePropertyChanged(nameof(CanNavigate));
            }
        }

        public DelegateCommand<SpecialSubCategoryOffers> OfferingSelectedCommand { get; }
        public DelegateCommand<Service> NormalOfferSelectedCommand { get; }
        public DelegateCommand<object> CallAppointmentCommand { get; }
        public DelegateCommand ViewAllPreviousAppointmentsCommand { get; }

        public ICommand CancelOrEditOptionSelectionCommand { get; private set; }

        public ICommand ViewAllEventsCommand { get; set; }
        public bool IsEventsCardVisible
        {
            get { return _isEventsCardVisible; }
            set
            {
                SetProperty(ref _isEventsCardVisible, value);
            }
        }

        private List<EventDatum> _eventsCollection;
        public List<EventDatum> EventsCollection
        {
            get { return _eventsCollection; }
            set
            {
                SetProperty(ref _eventsCollection, value);
            }
        }
        /// <summary>
        /// Built without ObservesCanExecute, so it stays enabled; EventSelectedAction checks
        /// CanNavigate itself instead.
        /// </summary>
        public DelegateCommand<EventDatum> EventSelectedCommand { get; }
        public ServicesHomeViewModel(INavigationService navigationService, IPageDialogService dialogService, IServicesListService servicesListService) : base(navigationService)
        {
            try
            {
                _servicesListService = servicesListService;
                // Starting values before any data arrives. The special offers section shows its
                // shimmer items while its heading text stays hidden until real offers load.
                IsNoUpcomingAppointments = true;
                IsPageVisible = true;
                IsSpecialOffersVisible = true;
                IsSpecialOffersTextVisible = false;

                OfferingSelectedCommand = new DelegateCommand<SpecialSubCategoryOffers>(async x =>
                {
                    await OfferingSelected(x);
                }).ObservesCanExecute(() => CanNavigate);

                // Handlers ignore taps while CanNavigate is false; CallAppointmentCommand and
                // EventSelectedCommand do not observe it.
                NormalOfferSelectedCommand = new DelegateCommand<Service>(NormalOfferSelected).ObservesCanExecute(() => CanNavigate);

                CallAppointmentCommand = new DelegateCommand<object>(CallAppointmentAction);

                ViewAllPreviousAppointmentsCommand = new DelegateCommand(async () =>
                {
                    await ViewAllPreviousAppointments();

                }).ObservesCanExecute(() => CanNavigate);

                CancelOrEditOptionSelectionCommand = new DelegateCommand<object>(async x =>
                {
                    await CancelOrEditAction(x);
                }).ObservesCanExecute(() => CanNavigate);

                ViewAllEventsCommand = new DelegateCommand(async () =>
                {
                    await ViewAllEventsAction();
                }).ObservesCanExecute(() => CanNavigate);

                EventSelectedCommand = new DelegateCommand<EventDatum>( async x =>
                {
                    await EventSelectedAction(x);
                });

                // Placeholders go in before the loaders start, so the lists show shimmer cards
                // until each load replaces its collection.
                LoadPlaceHolderData();

                // The combined task is not awaited, so the constructor returns while the loads
                // run, and each loader catches and logs its own errors. Argument order matters:
                // GetAppointmentsList runs up to its first await, setting
                // AppData.IsNetworkAvailable when online, before GetTrendingOffers and
                // GetNormalOffers read that flag.
                Task.WhenAll(GetAppointmentsList(), GetTrendingOffers(), GetNormalOffers(),GetEvents());
            }
            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
            finally
            {
                // Runs as soon as the loads are started, not when they finish.
                IsBusy = false;
            }
        }

        public async Task GetEvents()
        {
            try
            {
                // Checks the live connection and records it in AppData.IsNetworkAvailable, which
                // other loaders read. Nothing in this class ever sets that flag back to false.
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    AppData.IsNetworkAvailable = true;
                    var data = await _servicesListService.GetEventsList();
                    // A null reply or a message other than the success text leaves the events list
                    // and card as they were.
                    if (data != null && data.response.Message == AppResources.Success)
                    {
                        // Copies the reply into a new list so the bound property gets a new
                        // reference, and shows the card only when at least one event came back.
                        EventsCollection = new List<EventDatum>(data.response.Data.ToList());
                        IsEventsCardVisible = (data.response.Data.Count > 0);
                    }
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                    IsBusy = false;
                }

            }
            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
                IsBusy = false;
            }
        }

        public async Task EventSelectedAction(EventDatum data)
        {
            if (CanNavigate)
            {
                CanNavigate = false;
                // Writes the tapped event into static AboutUsPartial and AppData fields that the
                // category detail page can read. TappedEvent holds the result of ObjectClone cast
                // back to EventDatum, and GetServiceSubCategoriesDetails reads its EventTypeId
                // later.
                AboutUsPartial.EventSelected = data;
                AppData.TappedEvent = (EventDatum)(data.ObjectClone());
                AppData.VendorServiceId = data.VendorServiceId;
                AppData.ServiceName = data.ServiceName;
                AppData.EventTypeId = data.EventTypeId;
                AppData.IsEventStartedd = data.IsEventStarted;
                AboutUsPartial.IsEvent = true;
                AboutUsPartial.EventType = data.EventTypeId;
                AboutUsPartial.IsEventStarted = data.EventStarted;
                AboutUsPartial.IsSingleEvent = data.IsSingleEvent;
                // The navigation helper's finally block sets CanNavigate back to true after the
                // page push or a failure.
                await GetServiceSubCategoriesDetails(true, false);
            }
        }
        public async Task GetAppointmentsList()
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    AppData.IsNetworkAvailable = true;

                    // Query string for the appointments call, made from a resource prefix, the
                    // current user id and the upcoming/limit suffix held in AppData.
                    string UpcomingApp = AppResources.wwidText + AppData.UserID + AppData.UpcomingAndLimit;

                    AppointmentsList data = await _servicesListService.GetAppointmentsAsync(UpcomingApp, string.Empty);

                    // A null reply leaves the previous appointments and visibility flags
                    // untouched.
                    if (data == null)
                    {
                        IsBusy = false;
                        return;
                    }
                    var upcomingListt = new ObservableCollection<Appointment>(data.UpcomingAppList);
                    UpComingAppointments.Clear();
                    ObservableCollection<Appointment> upcomingList = new ObservableCollection<Appointment>();
                    List<string> dateList = new List<string>();

                    // Builds seven date keys, today through today plus 6, in the
                    // DateFormats.yyyymmddString format. Only appointments whose date part matches
                    // one of these keys are kept.
                    for (int i = 0; i <= 6; i++)
                    {
                        string modifiedDate;
                        DateTime now = DateTime.Now;
                        now = now.AddDays(i);
                        modifiedDate = now.ToString(DateFormats.yyyymmddString);
                        dateList.Add(modifiedDate);
                    }
                    foreach (Appointment app in upcomingListt)
                    {
                        // The date part is the text before the first space of AppointmentDate. For
                        // example, an appointment dated three days from now with a time after the
                        // space matches key i = 3 and is kept, while one eight days out matches no
                        // key.
                        var dateArray = app.AppointmentDate.Split(' ');
                        if (dateList.Contains(dateArray[0]))
                        {
                            // Daily-schedule entries with an empty category name are dropped, and
                            // `continue` also skips the display flags below for them.
                            if (app.IsDailySchedule && app.ServiceCategoryName == "")
                            {
                                continue;
                            }
                            upcomingList.Add(app);
                        }

                        // Display flags are reset on every appointment in the reply, including
                        // those outside the seven-day window, and then turned off for time-slot,
                        // ticket and open events and for daily-schedule services.
                        app.IsPriceVisible = true;
                        app.CategoryVisibility = true;
                        app.IsClockVisible = true;
                        if (app.EventTypeId == AppData.TimeSlots || app.EventTypeId == AppData.Ticket || app.EventTypeId == AppData.OpenEvent || app.ServiceTypeId == AppData.DailySchedule)
                        {
                            app.IsPriceVisible = false;
                            // For those types the category label shows only when the appointment
                            // is a daily schedule, and the duration text is emptied.
                            app.CategoryVisibility = app.IsDailySchedule;
                            app.AppointmentDuration = "";
                            app.IsClockVisible = false;
                        }
                    }

                    int count = upcomingList.Count;
                    for (int i = 0; i < count; i++)
                    {
                        // Labels each card with its position, e.g. three appointments become
                        // "(1/3)", "(2/3)" and "(3/3)" after the resource text.
                        upcomingList[i].AppointmentTodayText = getAppointmentsCount(i, count);
                    }
                    UpComingAppointments = upcomingList;
                    // Zero appointments hide the carousel and also clear IsNoUpcomingAppointments.
                    // One shows the carousel without its arrow, and two or more show both.
                    if (UpComingAppointments == null || UpComingAppointments.Count == 0)
                    {
                        IsUpcomingAppointmentsVisible = IsNoUpcomingAppointments = false;
                    }
                    else if (UpComingAppointments.Count == 1)
                    {
                        ShowCarouselArrow = false;

                        IsUpcomingAppointmentsVisible = true;
                    }
                    else
                    {
                        ShowCarouselArrow = IsUpcomingAppointmentsVisible = true;
                    }
                }
                else
                {
                    // Offline: shows the shared alert and leaves the current list as it is.
                    CoreAppData.GetInstance.NoConnectivityAlert();
                    IsBusy = false;
                }

            }
            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
                IsBusy = false;
            }
        }

        string getAppointmentsCount(int i, int count)
        {
            // Builds the position label: i is zero-based, so the number shown is i + 1 out of
            // count.
            return AppResources.UpcomingAppointments + " (" + (i + 1) + "/" + count + ")";
        }

        public async Task GetNormalOffers()
        {
            try
            {
                // Reads the stored flag rather than checking Connectivity, relying on the value
                // set by an earlier network check.
                if (AppData.IsNetworkAvailable)
                {
                    var data = await _servicesListService.GetServicesListAsync(string.Empty, string.Empty);

                    // Any missing level of the reply ends the load and keeps the placeholder
                    // services.
                    if (data == null || data.Response == null || data.Response.Services == null)
                    {
                        IsBusy = false;
                        return;
                    }

                    ServicesList = new ObservableCollection<Service>(data.Response.Services);
                    if (Device.RuntimePlatform == "UWP")
                    {
                        // Height per service: 250 on UWP, 200 elsewhere, and the setter adds 80.
                        // For example, five services on Android give 1000 + 80 = 1080.
                        NormalOffersListViewHeight = (250 * data.Response.Services.Count);
                    }
                    else
                    {
                        NormalOffersListViewHeight = (200 * data.Response.Services.Count);
                    }
                }
                else
                {
                    IsBusy = false;
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
            }
            catch (Exception e)
            {
                IsBusy = false;
                AnalyticsSingleton.GetInstance.Analyze(e);

            }


        }

        public async Task GetTrendingOffers()
        {
            try
            {
                if (AppData.IsNetworkAvailable)
                {
                    // Asks for the home list of special offers, passing isForViewAll=false as the
                    // query.
                    var data = await _servicesListService.GetSpecialOffersListAsync("isForViewAll=false", "");

                    if (data == null)
                    {
                        // A null reply returns without clearing IsBusy and keeps the shimmer
                        // placeholders.
                        return;
                    }
                    ObservableCollection<SpecialOffersDetails> specialOfferss = new ObservableCollection<SpecialOffersDetails>(data.Services);
                    // A fresh collection each load; GetSpecialOffersDetailsSubData appends to it
                    // for every service in the reply.
                    offersList = new ObservableCollection<SpecialSubCategoryOffers>();
                    for (int i = 0; i < specialOfferss.Count; i++)
                    {
                        SpecialOffersDetails specialdata = specialOfferss[i];
                        GetSpecialOffersDetailsSubData(specialdata);
                    }
                    SpecialOffers = offersList;
                    // An empty result hides the whole special offers section; otherwise the
                    // heading text is turned on.
                    if (SpecialOffers == null || SpecialOffers.Count == 0)
                    {
                        IsSpecialOffersVisible = false;
                    }
                    else
                    {
                        IsSpecialOffersTextVisible = true;
                    }
                }
                else
                {
                    IsBusy = false;
                    CoreAppData.GetInstance.NoConnectivityAlert();
                }
            }
            catch (Exception e)
            {
                IsBusy = false;
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
        }

        /// <summary>
        /// Flattens one service's nested offers into offersList. Each special offer takes the
        /// service's time-slot flag, and only sub-category offers whose SpecialDiscountOfferStatus
        /// is 1 are copied out. Each kept offer also takes fields from its parent offer and
        /// service.
        /// </summary>
        public void GetSpecialOffersDetailsSubData(SpecialOffersDetails data)
        {
            foreach(SpecialOffers specialOffer in data.SpecialOfferlist) 
            {
                specialOffer.IsTimeSlotAvailable = data.IsTimeSlotAvailable;
                List<SpecialSubCategoryOffers> specialOffers = specialOffer.SpecialSubCategoryOfferList;

                foreach(SpecialSubCategoryOffers offer in specialOffers) 
                {
                    if (offer.SpecialDiscountOfferStatus == 1)
                    {
                       List<string> imgList = offer.SpecialTrendingSubCategoryImages;
                       string imgPath;
                       // Uses the first image as the card picture, or the bundled placeholder when
                       // the image list is empty.
                       if (imgList.Count >0) { 
                        imgPath = imgList[0];  
                       }
                       else
                       {
                        imgPath = "image_placeholder.png";
                       }

                        offer.IsTimeSlotAvailable = specialOffer.IsTimeSlotAvailable;
                        offer.SpecialImagePath = imgPath;
                        offer.OfferDescc = specialOffer.SpecialOfferingDescription;
                        offer.VendorServiceId = data.VendorServiceId;
                        offer.SpecialTrendingSubCategoryId = specialOffer.SpecialTrendingSubCategoryId;
                        offersList.Add(offer);
                    }
                }
            }
        }

        async Task OfferingSelected(SpecialSubCategoryOffers data)
        {
            // Shimmer placeholders have no real data, so taps on them are ignored.
            if (!data.ShowShimmer)
            {
                if (CanNavigate)
                {
                    CanNavigate = false;

                    // Resets the shared booking state for a new booking from the home special
                    // detail: slot time and number are cleared, the date is set to the Today text,
                    // and rebooking and feedback text are turned off.
                    AppData.OfferName = data.SpecialOfferingName;
                    AppData.OfferDesc = data.OfferDescc;
                    AppData.OfferDuration = data.SpecialDiscountOfferDuration;
                    AppData.OfferPrice = data.SpecialofferingPrice;
                    AppData.OfferID = data.SpecialOfferId;
                    AppData.SlotTime = string.Empty;
                    AppData.SlotNumber = string.Empty;
                    AppData.SlotDate = AppResources.Today_Text;
                    AppData.IsBookAPpointment = true;
                    AppData.IsReBookAPpointment = false;
                    AppData.SelectedFeedbackMessageDesc = string.Empty;
                    AppData.IsHomeSpecialDetail = true;
                    AppData.SpecialOfferDetailsHome = data;
                    AppData.VendorServiceId = data.VendorServiceId;
                    // The sub-category id is stored as text, converted with ToString.
                    AppData.ServiceSubCategoryId = data.SpecialTrendingSubCategoryId.ToString();
                    AppData.IsTimeSlotAvialbale = data.IsTimeSlotAvailable;
                    await NavigationService.NavigateAsync(NavigationData.SpecialOfferDetailPage);
                }
            }
        }

        private void NormalOfferSelected(Service service)
        {
            // Placeholder services ignore taps, as in OfferingSelected.
            if (!service.ShowShimmer)
            {
                if (CanNavigate)
                {
                    IsBusy = true;
                    CanNavigate = false;
                    AppData.VendorServiceId = service.VendorServiceId;
                    AppData.ServiceName = service.Name;
                    // A service counts as a daily schedule when its ServiceTypeId equals
                    // AppData.DailySchedule; this also sets the AboutUsPartial mode for the next
                    // page.
                    bool isDailySchedule = service.ServiceTypeId == AppData.DailySchedule;
                    AboutUsPartial.IsDailySchedule = isDailySchedule;
                    AboutUsPartial.IsEvent = false;
                    AboutUsPartial.EventType = 0;
                    // The task is not awaited, so IsBusy is cleared right away while the fetch and
                    // navigation go on. CanNavigate comes back through
                    // GetServiceSubCategoriesDetails' finally block.
                    Task.WhenAll(GetServiceSubCategoriesDetails(false, isDailySchedule));
                    IsBusy = false;
                }
            }
        }

        private void CallAppointmentAction(object sender)
        {
            try
            {
                // Strips '-' and '+' before dialing, e.g. "12-34" becomes "1234". A sender that is
                // not an Appointment throws here, and the catch logs it.
                string contactNum = (sender as Appointment).ContactNum.Replace("-", "").Replace("+", "");
                // The launch task is not awaited, so a failure inside the launch does not reach
                // the catch below.
                Launcher.OpenAsync(new Uri("tel://" + contactNum));
            }
            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
        }

        async Task ViewAllPreviousAppointments()
        {
            // Opens the special offers view-all page with TrendingOffers in shared data.
            // CanNavigate is left false here.
            if (CanNavigate)
            {
                CanNavigate = false;
                AppData.SpecialOffersList = TrendingOffers;
                AppData.isViewAll = true;
                AppData.IsHomeSpecialDetail = false;
                await NavigationService.NavigateAsync(NavigationData.SpecialOfferViewAllPage);
            }
        }

        /// <summary>
        /// Loads the service's sub-categories, publishes them through AppData and navigation
        /// parameters, and opens the category detail page. Callers clear CanNavigate first, and the
        /// finally block always sets it back.
        /// </summary>
        public async Task GetServiceSubCategoriesDetails(bool isFromEvent, bool isDailySchedule)
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    var data = await _servicesListService.GetServiceSubCategories(string.Empty, string.Empty);

                    SubCategoriesList = new ObservableCollection<Categories>(data.Categorie);
                    AppData.ServiceSubCategoryId = string.Empty;
                    // Keeps only the first category's id as the default selection; with no
                    // categories the id stays empty.
                    for (int i = 0; i < SubCategoriesList.Count; i++)
                    {
                        var cat = SubCategoriesList[i];
                        if (i == 0)
                        {
                            AppData.ServiceSubCategoryId = cat.ServiceSubCategoryId;
                            break;
                        }
                    }

                    // AppData.CategoriesList holds the same collection that gets the About Us
                    // entry inserted below, so that entry shows through AppData as well.
                    AppData.CategoriesList = SubCategoriesList;
                    AppData.SpecialOffersList = TrendingOffers;
                    AppData.isViewAll = false;
                    AppData.IsHomeSpecialDetail = false;
                    // Prepends a selected About Us tab with the fixed id "000000", so real
                    // categories start at index 1.
                    SubCategoriesList.Insert(0, new Categories { SelectedColorr = "White", SelectedTabColor = "White", ServiceSubCategoryId = "000000", ServiceSubCategoryImgList = new List<string> { "0" }, ServiceSubCategoryName = AppResources.AboutusText, IsSelected = true });
                    NavigationParameters navigationParameters = new NavigationParameters
                    {
                        { "CategorieList", SubCategoriesList },
                        { "SpecialOffersList", TrendingOffers }
                    };
                    if (isFromEvent)
                    {
                        navigationParameters.Add("IsFromEvent", isFromEvent);
                        // True unless the tapped event's type is OpenEvent, which includes the
                        // case where no event was tapped.
                        navigationParameters.Add("IsOpenEvent", !(AppData.TappedEvent?.EventTypeId == AppData.OpenEvent));
                    }
                    if (isDailySchedule)
                    {
                        // Added only when true, so pages reading these keys must treat a missing
                        // key as false.
                        navigationParameters.Add("IsDailySchedule", isDailySchedule);
                    }
                    AppData.Instance.CategoriesPageList = SubCategoriesList;
                    await NavigationService.NavigateAsync(NavigationData.CategorieDetailPage, navigationParameters);
                }
                else
                {
                    CoreAppData.GetInstance.NoConnectivityAlert();
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
                CanNavigate = true;
            }
            finally
            {
                CanNavigate = true;
            }
        }

        async Task CancelOrEditAction(object sender)
        {
            if (CanNavigate)
            {
                CanNavigate = false;
                // Only the cancel mode of the popup is used here (isCancel is always true). The
                // label says event for time-slot and ticket types and appointment otherwise.
                string name = AppResources.Service_Text;
                SelectedAppointment = sender as Appointment;
                bool isCancel = true;
                string type = string.Empty;
                if (SelectedAppointment.EventTypeId == AppData.TimeSlots || SelectedAppointment.EventTypeId == AppData.Ticket)
                {
                    type = AppResources.EventLower;
                }
                else
                {
                    type = AppResources.AppointmentLower;
                }
                // The popup calls CancelUpcomingAppointment with the user's choice, and that
                // method reads SelectedAppointment set just above.
                CancelAppointmentPopupPage popup = new CancelAppointmentPopupPage(name, isCancel, async x => await CancelUpcomingAppointment(x), type);
                await PopupNavigation.Instance.PushAsync(popup);
            }
            // Runs even when the guard was false, so CanNavigate is true again once the popup has
            // been pushed.
            CanNavigate = true;
        }

        async Task CancelUpcomingAppointment(bool proceed)
        {
            // Declining the popup does nothing.
            if (proceed)
            {
                try
                {
                    IsBusy = true;
                    // AppData builds the cancel request from the stored appointment, and the
                    // reply's message is then compared with the success text ignoring case.
                    var cancelAppointment = AppData.Instance.CancelAppointmentCode(SelectedAppointment);
                    var data = await _servicesListService.CancelAppointmentAsync(cancelAppointment, string.Empty);

                    if (data.Message.ToLower() == AppResources.Success.ToLower())
                    {
                        string message;
                        if (SelectedAppointment.EventTypeId == AppData.TimeSlots || SelectedAppointment.EventTypeId == AppData.Ticket)
                        {
                            message =  AppResources.EventCancelled;
                        }
                        else
                        {
                            message = AppResources.AppointmentCancelled;
                        }
                        CoreAppData.GetInstance.InvokeToast(message);
                        // After a successful cancel the appointments list is reloaded, which
                        // rebuilds the carousel and its position labels.
                        await GetAppointmentsList();
                    }
                    else
                    {
                        CoreAppData.GetInstance.InvokeToast(AppResources.CouldntCancelAppointment);
                    }
                    // Reached only when no exception was thrown; the finally block clears IsBusy
                    // either way.
                    CanNavigate = true;
                }
                catch (Exception e)
                {
                    AnalyticsSingleton.GetInstance.Analyze(e);
                }
                finally
                {
                    IsBusy = false;
                }
            }
        }

        async Task ViewAllEventsAction()
        {
            if (CanNavigate)
            {
                // Navigates to the events page and leaves CanNavigate false.
                CanNavigate = false;
                await NavigationService.NavigateAsync(NavigationData.EventsServicePage);
            }
        }

        void LoadPlaceHolderData()
        {
            // Three shimmer items for each list. Assigning the new collections also clears IsBusy
            // through their setters.
            SpecialOffers = new ObservableCollection<SpecialSubCategoryOffers>();
            ServicesList = new ObservableCollection<Service>();
            for (int i = 0; i < 3; i++)
            {
                SpecialSubCategoryOffers offers = new SpecialSubCategoryOffers
                {
                    SpecialImagePath = "image_placeholder.png",
                    ShowShimmer = true
                };
                SpecialOffers.Add(offers);

                Service service = new Service
                {
                    ImagePath = "image_placeholder.png",
                    ShowShimmer = true
                };
                ServicesList.Add(service);
            }
            // Same per-item heights as GetNormalOffers: three placeholders give 750 + 80 = 830 on
            // UWP and 600 + 80 = 680 elsewhere.
            if (Device.RuntimePlatform == "UWP")
            {
                NormalOffersListViewHeight = 250 * ServicesList.Count;
            }
            else
            {
                NormalOffersListViewHeight = 200 * ServicesList.Count;
            }
        }
    }
}
