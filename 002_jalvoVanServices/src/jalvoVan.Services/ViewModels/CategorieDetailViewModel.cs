/*
 * Drives a category detail screen whose tabs are subcategories. OnNavigatedTo receives the tab
 * list and the mode flags, and assigning CurrentTabVm runs CategorySelectedAction and then
 * SetSelection. Picking a real subcategory shows shimmer placeholders, stores its id in AppData
 * and calls GetOfferDetails. GetOfferDetails fetches the offers list and, unless the user has
 * switched tabs meanwhile, passes the first offer group to GetOffersDetailsMethod. That method
 * splits child offers into discounted special offers and regular offerings and sets the visibility
 * and height properties the view binds to. Tapping or booking an offer copies its details into
 * shared AppData fields before navigating, and CanNavigate gates the commands.
 */
using Prism;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Essentials;
using Xamarin.Forms.Internals;
using jalvoVan.Services.Views;
using jalvoVan.Services.Models;
using jalvoVan.Core;
using jalvoVan.Core.ViewModels;
using jalvoVan.Core.Resources;
using jalvoVan.Core.Models;
using jalvoVan.Services.Services;
using jalvoVan.Core.CustomException;

namespace jalvoVan.Services.ViewModels
{
    /// <summary>
    /// The mode flags _isFromEvent and _isDailySchedule are set in OnNavigatedTo. They change how
    /// every offer is dressed and which booking path runs.
    /// </summary>
    public class CategorieDetailViewModel : ViewModelBase
    {
        readonly IServicesListService _servicesListService;

        string categoryTitle;
        public ChildOffer childOffer { get; set; }
        public string CategoryTitle
        {
            get { return categoryTitle; }
            set
            {
                SetProperty(ref categoryTitle, value);
            }
        }

        bool _isAboutUsPartialVisible;
        bool _canNavigate;
        bool _isFromEvent;
        bool _isDailySchedule;
        Categories currentTabVm;
        ObservableCollection<ChildOffer> _offerings;
        ObservableCollection<ChildOffer> specialOfferss;
        bool isMoreOptionPopUp;
        bool noOffersLabel;
        bool isViewAllVisible;
        bool _noCategoriesList;
        bool _isViewAllStkVisible;
        bool viewAllButtonVisible;
        bool specialOfferVisible;
        bool offeringListView;
        bool offersButtonVisible;
        int offeringsListHeight;
        /// <summary>
        /// Starts true; OnNavigatedTo overwrites it only when an IsOpenEvent parameter is present.
        /// </summary>
        bool _isMoreVisible = true;
        ObservableCollection<Categories> categoriesPageList;

        public ObservableCollection<ChildOffer> Offerings
        {
            get { return _offerings; }
            set
            {
                if (_offerings != value)
                {
                    _offerings = value;
                    RaisePropertyChanged(nameof(Offerings));
                    // Like most setters below, a real change also clears IsBusy. Filling a list or
                    // flipping a visibility flag therefore ends the busy state as a side effect.
                    IsBusy = false;
                }
            }
        }

        public ObservableCollection<ChildOffer> SpecialOfferss
        {
            get { return specialOfferss; }
            set
            {
                if (specialOfferss != value)
                {
                    specialOfferss = value;
                    RaisePropertyChanged(nameof(SpecialOfferss));
                    IsBusy = false;
                }
            }
        }

        public bool IsMoreOptionPopUp
        {
            get { return isMoreOptionPopUp; }
            set
            {
                if (isMoreOptionPopUp != value)
                {
                    isMoreOptionPopUp = value;
                    RaisePropertyChanged(nameof(IsMoreOptionPopUp));
                }
            }
        }

        public bool NoOffersLabel
        {
            get { return noOffersLabel; }
            set
            {
                if (noOffersLabel != value)
                {
                    noOffersLabel = value;
                    // While the about-us panel is shown, the label is forced back to false after
                    // the change check. Setting it from false to true still leaves it false,
                    // though the change notification is raised.
                    if (IsAboutUsPartialVisible)
                        noOffersLabel = false;
                    RaisePropertyChanged(nameof(NoOffersLabel));
                    IsBusy = false;
                }
            }
        }

        public bool IsViewAllVisible
        {
            get { return isViewAllVisible; }
            set
            {
                if (isViewAllVisible != value)
                {
                    isViewAllVisible = value;
                    RaisePropertyChanged(nameof(IsViewAllVisible));
                    IsBusy = false;
                }
            }
        }

        public bool NoCategoriesList
        {
            get { return _noCategoriesList; }
            set
            {
                if (_noCategoriesList != value)
                {
                    _noCategoriesList = value;
                    RaisePropertyChanged(nameof(NoCategoriesList));
                    IsBusy = false;
                }
            }
        }

        public bool IsViewAllStkVisible
        {
            get
            {
                return _isViewAllStkVisible;
            }

            set
            {
                if (_isViewAllStkVisible != value)
                {
                    _isViewAllStkVisible = value;
                    RaisePropertyChanged(nameof(IsViewAllStkVisible));
                    IsBusy = false;
                }
            }
        }

        public bool ViewAllButtonVisible
        {
            get { return this.viewAllButtonVisible; }
            set
            {
                if (viewAllButtonVisible != value)
                {
                    viewAllButtonVisible = value;
                    RaisePropertyChanged(nameof(ViewAllButtonVisible));
                    IsBusy = false;
                }
            }
        }

        public bool SpecialOfferVisible
        {
            get { return specialOfferVisible; }
            set
            {
                if (specialOfferVisible != value)
                {
                    specialOfferVisible = value;
                    RaisePropertyChanged(nameof(SpecialOfferVisible));
                    IsBusy = false;
                }
            }
        }

        public bool OfferingListView
        {
            get { return this.offeringListView; }
            set
            {
                if (offeringListView != value)
                {
                    offeringListView = value;
                    // With the about-us panel visible, the nested assignment resets the value to
                    // false. The list area stays hidden whatever was requested.
                    if (IsAboutUsPartialVisible)
                        OfferingListView = false;
                    RaisePropertyChanged(nameof(OfferingListView));
                    IsBusy = false;
                }
            }
        }

        public bool OffersButtonVisible
        {
            get { return this.offersButtonVisible; }
            set
            {
                if (offersButtonVisible != value)
                {
                    offersButtonVisible = value;
                    RaisePropertyChanged(nameof(OffersButtonVisible));
                    IsBusy = false;
                }
            }
        }

        public int OfferingsListHeight
        {
            get { return this.offeringsListHeight; }
            set
            {
                if (offeringsListHeight != value)
                {
                    offeringsListHeight = value;
                    RaisePropertyChanged(nameof(OfferingsListHeight));
                    IsBusy = false;
                }
            }
        }

        /// <summary>
        /// Replaced wholesale by OnNavigatedTo and raised on every set, with no equality check.
        /// CategorySelectedAction recolours only the tabs in this list, matching them by
        /// ServiceSubCategoryName.
        /// </summary>
        public ObservableCollection<Categories> CategoriesPageList

        {
            get
            {
                return categoriesPageList;
            }
            set
            {

                categoriesPageList = value;
                RaisePropertyChanged(nameof(CategoriesPageList));
            }
        }

        /// <summary>
        /// Starts false and becomes true in OnNavigatedTo. MoreOptionsCommand on every platform,
        /// and the offer and book commands off UWP, can execute only while it is true.
        /// </summary>
        public bool CanNavigate
        {
            get
            {
                return _canNavigate;
            }

            set
            {
                _canNavigate = value;
                RaisePropertyChanged(nameof(CanNavigate));
            }
        }

        /// <summary>
        /// Read by the NoOffersLabel and OfferingListView setters, which force their values to
        /// false while this is true.
        /// </summary>
        public bool IsAboutUsPartialVisible
        {
            get
            {
                return _isAboutUsPartialVisible;
            }

            set
            {
                _isAboutUsPartialVisible = value;
                RaisePropertyChanged(nameof(IsAboutUsPartialVisible));
            }
        }

        public bool IsFromEvent
        {
            get
            {
                return _isFromEvent;
            }

            set
            {
                SetProperty(ref _isFromEvent, value);
            }
        }

        public bool IsMoreVisible
        {
            get
            {
                return _isMoreVisible;
            }

            set
            {
                SetProperty(ref _isMoreVisible, value);
            }
        }

        /// <summary>
        /// Assigning a tab reloads its content through CategorySelectedAction before SetSelection
        /// marks it selected. Both calls run even if the same tab is assigned again, but
        /// CategorySelectedAction ignores a tab whose colour already marks it selected.
        /// </summary>
        public Categories CurrentTabVm
        {
            get { return currentTabVm; }
            set
            {
                SetProperty(ref currentTabVm, value);
                CategorySelectedAction(currentTabVm);
                SetSelection();
            }
        }

        public DelegateCommand<ChildOffer> OfferingSelectedCommand { get; }

        public ICommand BookCommand { private set; get; }
        public ICommand MoreOptionsCommand { private set; get; }

        public ICommand PopUpCloseCommand { private set; get; }

        public ICommand ViewAllSpecialOffers { private set; get; }

        public ICommand OffersCommand { private set; get; }

        public ICommand CategorySelected { get; set; }

        /// <summary>
        /// Clears IsSelected on every tab in CategoriesPageList, then sets it on CurrentTabVm.
        /// </summary>
        private void SetSelection()
        {

            CategoriesPageList.ForEach(vm => vm.IsSelected = false);
            CurrentTabVm.IsSelected = true;
        }


        /// <summary>
        /// Sets the starting state with the about-us panel shown and both lists empty, then builds
        /// the commands. Any exception is sent to analytics and clears IsBusy.
        /// </summary>
        public CategorieDetailViewModel(INavigationService navigationService, IPageDialogService dialogService, IServicesListService servicesListService) : base(navigationService)
        {
            try
            {
                Title = AppData.ServiceName;
                _servicesListService = servicesListService;
                IsBusy = true;
                IsMoreOptionPopUp = false;
                OfferingListView = false;
                IsViewAllStkVisible = true;
                IsViewAllVisible = false;
                OffersButtonVisible = true;
                CategoryTitle = AppData.ServiceName;
                CategoriesPageList = new ObservableCollection<Categories>();
                IsAboutUsPartialVisible = true;

                Offerings = new ObservableCollection<ChildOffer>();
                SpecialOfferss = new ObservableCollection<ChildOffer>();
                // On UWP the offer and book commands are built without ObservesCanExecute, so
                // there they stay executable regardless of CanNavigate. BookCommand on UWP is a
                // Xamarin.Forms Command.
                if (Device.RuntimePlatform != "UWP")
                {
                    OfferingSelectedCommand = new DelegateCommand<ChildOffer>(async (x) =>
                    {
                        await OfferingSelected(x);
                    }).ObservesCanExecute(() => CanNavigate);

                    // In event mode the tapped offer is ignored and the event stored in AppData is
                    // booked instead.
                    BookCommand = new DelegateCommand<ChildOffer>(async x =>
                    {
                        if (IsFromEvent)
                            await BookEventAction();
                        else
                            await BookButtonAction(x);
                    }).ObservesCanExecute(() => CanNavigate);
                }
                else
                {
                    OfferingSelectedCommand = new DelegateCommand<ChildOffer>(async (x) =>
                    {
                        await OfferingSelected(x);
                    });
                    BookCommand = new Xamarin.Forms.Command<ChildOffer>(async x =>
                    {
                        if (IsFromEvent)
                            await BookEventAction();
                        else
                            await BookButtonAction(x);
                    });
                }
                MoreOptionsCommand = new DelegateCommand(async () =>
                {
                    await MoreOptionsAction();
                }).ObservesCanExecute(() => CanNavigate);

                // These three commands have no CanExecute gate.
                PopUpCloseCommand = new Xamarin.Forms.Command<string>(PopUpCloseAction);
                ViewAllSpecialOffers = new Xamarin.Forms.Command<TrendingOffer>(ViewAllSpecialOffersAction);
                OffersCommand = new Xamarin.Forms.Command<object>(OffersCommandAction);
            }

            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
                Console.WriteLine(e);
                IsBusy = false;
            }
        }

        /// <summary>
        /// Queues its work on the main thread and returns at once, so callers cannot await the
        /// result. The offers list is requested only when NetworkAccess is Internet; otherwise
        /// IsBusy is cleared and the no-connectivity alert is shown.
        /// </summary>
        public void GetOfferDetails()
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    IsViewAllStkVisible = true;
                    if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                    {
                        AppData.IsNetworkAvailable = true;
                        IsBusy = true;
                        // Snapshot of the subcategory being loaded, compared after the await so
                        // that a reply for a tab the user has left is dropped. Example: tab A is
                        // requested, the user switches to B, and A's reply arrives; the ids differ
                        // and nothing is applied.
                        var requestedSubCategoryId = AppData.ServiceSubCategoryId;
                        OffersList offersList = await _servicesListService.GetOffersListAsync(string.Empty, string.Empty);
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            if (!Equals(requestedSubCategoryId, AppData.ServiceSubCategoryId))
                                return;
                            // A null list is treated like an empty one: NoOffersLabel and
                            // OfferingListView are both set.
                            if (offersList == null)
                            {
                                NoOffersLabel = true;
                                OfferingListView = true;
                            }
                            else
                            {
                                CheckOffersListCount(offersList);
                            }
                            IsBusy = false;
                        });
                    }
                    else
                    {
                        IsBusy = false;
                        CoreAppData.GetInstance.NoConnectivityAlert();
                    }
                }
                catch (Exception e)
                {
                    // On failure only the no-offers label is set; the list flags keep their
                    // values.
                    NoOffersLabel = true;
                    AnalyticsSingleton.GetInstance.Analyze(e);
                    IsBusy = false;
                    Console.WriteLine(e);
                }
            });
        }

        /// <summary>
        /// Only the first entry of Offers is used, and its ChildOffers become the working list. An
        /// empty Offers list or an empty first group produces the no-offers state.
        /// </summary>
        void CheckOffersListCount(OffersList offersList)
        {
            if (offersList.Offers == null || offersList.Offers.Count == 0)
            {
                NoOffersLabel = true;
                OfferingListView = true;
            }
            else
            {
                var tempOfferings = new ObservableCollection<ChildOffer>(offersList.Offers[0].ChildOffers);
                if (tempOfferings.Count == 0)
                {
                    NoOffersLabel = true;
                    OfferingListView = true;
                }
                else
                {
                    GetOffersDetailsMethod(tempOfferings);
                }
            }
        }

        /// <summary>
        /// Rebuilds both lists from scratch, which also discards the shimmer placeholders. An offer
        /// goes to SpecialOfferss when DiscountOfferStatus is 1 and to Offerings otherwise. Its
        /// display flags are then set from guest state and the event and daily-schedule modes.
        /// </summary>
        public void GetOffersDetailsMethod(ObservableCollection<ChildOffer> tempOfferings)
        {
            Offerings = new ObservableCollection<ChildOffer>();
            SpecialOfferss = new ObservableCollection<ChildOffer>();
            foreach (var offer in tempOfferings)
            {
                if (offer.DiscountOfferStatus == 1)
                    CheckOfferStatusOne(offer);
                else
                    CheckHeightRequest(offer);
                offer.IsBookAppointmentVisible = !CoreAppData.IsGuest;
                // Cost is hidden in event and daily-schedule modes, and duration is hidden under
                // the same two modes below.
                offer.IsCostVisible = !IsFromEvent && !_isDailySchedule;
                offer.IsTimeSlotAvailable = true;
                // Daily schedule sets the drop-off caption. In event mode EventIdCheck may replace
                // the caption and can switch off IsTimeSlotAvailable, which was just set to true.
                if (_isDailySchedule)
                    offer.ButtonText = AppResources.DropOff;
                if (_isFromEvent)
                    EventIdCheck(offer);
                offer.IsDurationVisible = !_isDailySchedule && !IsFromEvent;
            }
            // List height: 3 regular offerings give 3 * 80 = 240, a single one gives 1 * 250 =
            // 250, and none gives 0.
            if (Offerings.Count > 1)
                OfferingsListHeight = Offerings.Count * 80;
            else
                OfferingsListHeight = Offerings.Count * 250;

            if (SpecialOfferss == null || SpecialOfferss.Count == 0)
                SpecialOfferVisible = false;
            else
            {
                SpecialOfferVisible = true;
                // The view-all button appears only with two or more special offers.
                ViewAllButtonVisible = SpecialOfferss.Count == 1 ? false : true;
            }
            // OfferingListView always ends true here, and only the label depends on the count.
            // When every offer is special, Offerings is empty and the no-offers label is set even
            // though SpecialOfferVisible is true.
            CheckOfferingsCount();
        }

        void CheckOfferingsCount()
        {
            if (Offerings == null || Offerings.Count == 0)
            {
                NoOffersLabel = true;
                OfferingListView = true;
            }
            else
            {
                NoOffersLabel = false;
                OfferingListView = true;
            }
        }
        /// <summary>
        /// Sets the caption and slot availability from AppData.EventTypeId. Types 1 and 2 enable
        /// slots only when AppData.IsEventStartedd is true. Type 3 disables slots and keeps the
        /// caption. Any other value sets the see-available-slots caption and leaves availability as
        /// it was.
        /// </summary>
        static void EventIdCheck(ChildOffer offer)
        {
            switch (AppData.EventTypeId)
            {
                case 1:
                    offer.ButtonText = AppResources.ShowTimesLabel;
                    offer.IsTimeSlotAvailable = AppData.IsEventStartedd;
                    break;

                case 2:
                    offer.IsTimeSlotAvailable = AppData.IsEventStartedd;
                    offer.ButtonText = AppResources.ReserveMyPlace;
                    break;

                case 3:
                    offer.IsTimeSlotAvailable = false;
                    break;

                default:
                    offer.ButtonText = AppResources.SeeAvailableTimeSlots;
                    break;
            }
        }

        /// <summary>
        /// A regular offer gets an image height of 150 unless its path is exactly empty. A null
        /// path counts as having an image.
        /// </summary>
        void CheckHeightRequest(ChildOffer offer)
        {
            if (offer.OfferImagePath == "")
                offer.ImageHeightReq = 0;
            else
                offer.ImageHeightReq = 150;

            Offerings.Add(offer);
        }

        /// <summary>
        /// Special offers also treat the placeholder image name as no image. Without an image the
        /// cell height drops from 230 to 90.
        /// </summary>
        void CheckOfferStatusOne(ChildOffer offer)
        {
            if (offer.OfferImagePath == "" || offer.OfferImagePath == "image_placeholder.png")
            {
                offer.ImageHeightReq = 0;
                offer.CellHeightReq = 90;
            }
            else
            {
                offer.ImageHeightReq = 150;
                offer.CellHeightReq = 230;
            }

            SpecialOfferss.Add(offer);
        }

        /// <summary>
        /// Does nothing in event or daily-schedule mode. Otherwise it copies the offer into the
        /// shared AppData booking fields, clears the slot choice with today's date, and opens
        /// SpecialOfferDetailPage. CanNavigate stays false after navigating and is restored by
        /// OnNavigatedTo or by the catch.
        /// </summary>
        public async Task OfferingSelected(ChildOffer data)
        {
            if (_isFromEvent || _isDailySchedule)
                return;

            CanNavigate = false;
            try
            {
                AppData.OfferName = data.OfferingName;
                AppData.OfferDesc = data.OfferingDescription;
                AppData.OfferDuration = data.OfferingDuration;

                // Discounted offers (status 1) use OfferingPrice and others use OfferActualPrice;
                // BookButtonAction applies the same rule.
                if (data.DiscountOfferStatus == 1)
                {
                    AppData.OfferPrice = data.OfferingPrice;
                }
                else
                {
                    AppData.OfferPrice = data.OfferActualPrice;
                }


                AppData.OfferID = data.OfferId;
                AppData.SlotTime = "";
                AppData.SlotNumber = "";
                AppData.SlotDate = AppResources.Today_Text;
                AppData.IsBookAPpointment = true;
                AppData.IsReBookAPpointment = false;
                AppData.SelectedFeedbackMessageDesc = "";
                AppData.SelectedChildOffers = data;
                AppData.IsTimeSlotAvialbale = data.IsTimeSlotAvailable;
                await NavigationService.NavigateAsync("SpecialOfferDetailPage");

            }
            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
                IsBusy = false;
                CanNavigate = true;
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// The string argument is ignored; closing only clears the flag.
        /// </summary>
        void PopUpCloseAction(string str)
        {
            IsMoreOptionPopUp = false;
        }

        /// <summary>
        /// Clearing CanNavigate blocks a second tap while the popup is pushed. The flag is set true
        /// again afterwards, including when the guard skipped the push.
        /// </summary>
        async Task MoreOptionsAction()
        {
            if (CanNavigate)
            {
                CanNavigate = false;
                var morePopup = new MorePopupPage(NavigationService);
                await PopupNavigation.Instance.PushAsync(morePopup);
            }
            CanNavigate = true;
        }

        /// <summary>
        /// These two actions switch between the full special-offers view and the strip with its
        /// view-all control, ignoring their arguments.
        /// </summary>
        void ViewAllSpecialOffersAction(TrendingOffer offerData)
        {
            IsViewAllStkVisible = false;
            IsViewAllVisible = true;
        }

        void OffersCommandAction(object sender)
        {
            IsViewAllStkVisible = true;
            IsViewAllVisible = false;
        }

        /// <summary>
        /// CanNavigate is cleared first, and guests get no navigation. Other users get the same
        /// AppData setup as OfferingSelected, without SelectedChildOffers and IsTimeSlotAvialbale.
        /// They then go to the daily-schedule booking page or to the date-and-time slot page, and
        /// only the slot page receives the IsDailySchedule parameter.
        /// </summary>
        public async Task BookButtonAction(ChildOffer data)
        {
            try
            {
                CanNavigate = false;
                if (!CoreAppData.IsGuest)
                {
                    AppData.OfferName = data.OfferingName;
                    AppData.OfferDesc = data.OfferingDescription;
                    AppData.OfferDuration = data.OfferingDuration;
                    if (data.DiscountOfferStatus == 1)
                    {
                        AppData.OfferPrice = data.OfferingPrice;
                    }
                    else
                    {
                        AppData.OfferPrice = data.OfferActualPrice;
                    }
                    AppData.OfferID = data.OfferId;
                    AppData.SlotTime = "";
                    AppData.SlotNumber = "";
                    AppData.SlotDate = AppResources.Today_Text;
                    AppData.IsBookAPpointment = true;
                    AppData.IsReBookAPpointment = false;
                    AppData.SelectedFeedbackMessageDesc = "";
                    NavigationParameters navigationParameters = new NavigationParameters
                    {
                        { "IsDailySchedule", _isDailySchedule }
                    };
                    if (_isDailySchedule)
                    {
                        await NavigationService.NavigateAsync(NavigationData.DailyScheduleBookingPage);
                    }
                    else
                    {
                        await NavigationService.NavigateAsync(NavigationData.DateAndTimeSlotPage, navigationParameters);
                    }
                }

            }
            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
                CanNavigate = true;
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// Books the event stored in AppData.TappedEvent by passing it to a new
        /// EventsServiceViewModel's BookSlotsAction, with null as that constructor's second
        /// argument. With no tapped event it only re-enables navigation.
        /// </summary>
        async Task BookEventAction()
        {
            CanNavigate = false;

            if (AppData.TappedEvent == null)
            {
                CanNavigate = true;
                return;
            }

            var eventsViewModel = new EventsServiceViewModel(NavigationService, null, _servicesListService);
            await eventsViewModel.BookSlotsAction(AppData.TappedEvent);
            CanNavigate = true;
        }

        /// <summary>
        /// Acts only when the tapped tab's SelectedTabColor is #80FFFFFF, the colour given to
        /// unselected tabs below, so tapping the active tab does not reload. The tab matched by
        /// ServiceSubCategoryName turns white and resets every list and flag; all other tabs go
        /// translucent.
        /// </summary>
        public void CategorySelectedAction(Categories obj)
        {
            try
            {
                if (obj.SelectedTabColor == "#80FFFFFF")
                {
                    for (int i = 0; i < CategoriesPageList.Count; i++)
                    {
                        Categories vm = CategoriesPageList[i];
                        if (obj.ServiceSubCategoryName == vm.ServiceSubCategoryName)
                        {
                            vm.SelectedColorr = "White";
                            vm.SelectedTabColor = "White";
                            SpecialOfferss.Clear();
                            Offerings.Clear();
                            SpecialOfferVisible = false;
                            NoOffersLabel = false;
                            OfferingListView = false;
                            IsViewAllStkVisible = true;
                            IsViewAllVisible = false;
                            OffersButtonVisible = true;
                            // Id 000000 shows the about-us panel and fetches no offers.
                            if (obj.ServiceSubCategoryId == "000000")
                            {
                                IsAboutUsPartialVisible = true;
                            }
                            else
                            {
                                // Order matters: the id must be in AppData before GetOfferDetails
                                // runs, because it snapshots that value to reject stale replies.
                                LoadPlaceHolderData();
                                IsAboutUsPartialVisible = false;
                                AppData.ServiceSubCategoryId = vm.ServiceSubCategoryId;
                                GetOfferDetails();
                            }
                        }
                        else
                        {
                            vm.SelectedColorr = "Transparent";
                            vm.SelectedTabColor = "#80FFFFFF";
                        }
                    }
                }
            }
            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// Each parameter is optional and overwrites its field only when present, so values from an
        /// earlier visit persist. The flags are cast directly to bool, while CategorieList is cast
        /// with as and becomes null if its type differs.
        /// </summary>
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            CanNavigate = true;
            if (parameters.ContainsKey("IsOpenEvent"))
            {
                IsMoreVisible = (bool)parameters["IsOpenEvent"];
            }
            if (parameters.ContainsKey("CategorieList"))
            {
                CategoriesPageList = parameters["CategorieList"] as ObservableCollection<Categories>;
                IsAboutUsPartialVisible = true;
            }

            if (parameters.ContainsKey("IsFromEvent"))
            {
                IsFromEvent = (bool)parameters["IsFromEvent"];
            }

            if (parameters.ContainsKey("IsDailySchedule"))
            {
                _isDailySchedule = (bool)parameters["IsDailySchedule"];
            }
        }

        /// <summary>
        /// Fills Offerings with eight shimmer rows of filler text so the list shows a loading
        /// shape; GetOffersDetailsMethod replaces the collection when real data arrives.
        /// SpecialOfferss is not touched here.
        /// </summary>
        void LoadPlaceHolderData()
        {
            Offerings = new ObservableCollection<ChildOffer>();
            var titleText = "xxxxxxxxxxxxx";
            SpecialOfferVisible = false;
            OfferingListView = true;
            for (var i = 0; i < 8; i++)
            {
                ChildOffer childOffer = new ChildOffer()
                {
                    OfferingName = titleText,
                    TrendingSubCategoryImages = new List<string>(),
                    DiscountOfferStatus = 1,
                    OfferingDuration = titleText + titleText,
                    IsDurationVisible = true,
                    ShowShimmer = true

                };
                Offerings.Add(childOffer);
            }
        }
    }
}
