/*
 * Shows the list of special offers for the view-all screen and lets the user open an offer's
 * details or go straight to booking. The constructor fills the list with shimmer placeholders,
 * then starts a fetch without waiting for it. When the fetch completes, the list is replaced with
 * only the offers whose discount status is 1. Selecting or booking an offer writes the offer and
 * default slot values into the shared AppData state that the detail and time-slot pages read, then
 * navigates. On platforms other than UWP, both of those commands follow CanNavigate through
 * ObservesCanExecute.
 */
using System;
using Xamarin.Forms;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

using jalvoVan.Services.Models;
using Prism.Navigation;
using jalvoVan.Core.CustomException;
using Prism.Services;
using Xamarin.Essentials;
using System.Collections.Generic;
using Prism.Commands;
using System.Windows.Input;
using jalvoVan.Core.Resources;
using jalvoVan.Core.ViewModels;
using jalvoVan.Services.Services;

namespace jalvoVan.Services.ViewModels
{
    public class SpecialOfferViewAllViewModel : ViewModelBase
    {
        #region "Local Variables"
        private readonly IServicesListService _servicesListService;
        private bool _canNavigate;
        /// <summary>
        /// Replaced wholesale by the placeholder loader and by each successful fetch, so bindings
        /// receive a new instance rather than a cleared one.
        /// </summary>
        private ObservableCollection<SpecialOffersViewAll> specialOfferss;
        private bool isMoreOptionPopUp;
        private bool isViewAllVisible;
        private bool offeringListView = false;
        private bool offersButtonVisible;
        int offeringsListHeight;
        bool isSearchBarVisible;
        string _searchText;
        #endregion

        #region "Public Properties"
        public ObservableCollection<SpecialOffersViewAll> SpecialOfferss
        {
            get
            {
                return specialOfferss;
            }
            set
            {
                SetProperty(ref specialOfferss, value);
            }
        }

        public bool IsMoreOptionPopUp
        {
            get { return isMoreOptionPopUp; }
            set { SetProperty(ref isMoreOptionPopUp, value); }
        }
        public bool IsViewAllVisible
        {
            get { return isViewAllVisible; }
            set { SetProperty(ref isViewAllVisible, value); }
        }

        public bool OfferingListView { get => offeringListView; set => SetProperty(ref offeringListView, value); }
        public bool OffersButtonVisible { get => offersButtonVisible; set => SetProperty(ref offersButtonVisible, value); }
        public int OfferingsListHeight
        {
            get { return offeringsListHeight; }
            set
            {
                SetProperty(ref offeringsListHeight, value);
            }
        }

        /// <summary>
        /// Gets or sets the search bar enabled.
        /// </summary>
        /// <value>The search bar enabled.</value>
        public bool IsSearchBarVisible
        {
            get { return isSearchBarVisible; }

            set
            {
                SetProperty(ref isSearchBarVisible, value);
            }
        }

        /// <summary>
        /// Gets or sets the text of the search.
        /// </summary>
        /// <value>The text of the search.</value>
        public string SearchText
        {
            get { return _searchText; }
            set
            {
                // Only a changed value is stored, and only then is the change raised and IsBusy
                // cleared.
                if (_searchText != value)
                {
                    _searchText = value;
                    RaisePropertyChanged("SearchText");
                    IsBusy = false;
                }
            }
        }
        public bool CanNavigate
        {
            get { return _canNavigate; }
            set
            {
                _canNavigate = value;
                RaisePropertyChanged("CanNavigate");
            }
        }

        #endregion

        #region "Commands"
        public DelegateCommand<SpecialOffersViewAll> OfferingSelectedCommand { get; }
        public ICommand BookCommand { get; private set; }
        public ICommand MoreOptionsCommand { get; private set; }
        public ICommand PopUpCloseCommand { get; private set; }
        #endregion

        #region "Constructor"

        public SpecialOfferViewAllViewModel(INavigationService navigationService, IPageDialogService dialogService, IServicesListService servicesListService) : base(navigationService)
        {
            try
            {
                // Busy stays set until GetViewAllDetails finishes; its finally block clears it.
                IsBusy = true;
                IsViewAllVisible = true;
                _servicesListService = servicesListService;
                SpecialOfferss = new ObservableCollection<SpecialOffersViewAll>();
                // On UWP neither command is tied to CanNavigate, and BookCommand is a
                // Xamarin.Forms Command rather than a Prism DelegateCommand.
                if (Device.RuntimePlatform != "UWP")
                {
                    OfferingSelectedCommand = new DelegateCommand<SpecialOffersViewAll>(async (x) => await OfferingSelected(x)).ObservesCanExecute(() => CanNavigate);
                    BookCommand = new DelegateCommand<SpecialOffersViewAll>(async (x) => await BookButtonAction(x)).ObservesCanExecute(() => CanNavigate);
                }
                else
                {
                    OfferingSelectedCommand = new DelegateCommand<SpecialOffersViewAll>(async (x) => await OfferingSelected(x));
                    BookCommand = new Command<SpecialOffersViewAll>(async (x) => await BookButtonAction(x));
                }

                // The string parameter is ignored; this command only opens the pop-up, and
                // PopUpCloseCommand closes it.
                MoreOptionsCommand = new Command<string>((str) => IsMoreOptionPopUp = true);
                PopUpCloseCommand = new Command<string>(PopUpCloseAction);
                LoadPlaceHolderData();
                // Task.WhenAll over one task returns that task; it is not awaited, so the
                // constructor returns with placeholders showing, and errors are logged inside
                // GetViewAllDetails.
                Task.WhenAll(GetViewAllDetails());
            }
            catch (Exception ex)
            {		AnalyticsSingleton.GetInstance.Analyze(ex);
                IsBusy = false;
            }
        }
        #endregion

        #region "Methods"
        public async Task GetViewAllDetails()
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    AppData.IsNetworkAvailable = true;
                    // Only the first service entry's list is used; if there is no entry or the
                    // list is null the call throws, the error is logged and the placeholder rows
                    // stay.
                    var model = (await _servicesListService.GetSpecialOffersViewAllListAsync($"isForViewAll=true", "")).Services[0].SpecialOfferViewAlllist;

                    var list = new List<SpecialOffersViewAll>(model);

                    // A new collection is assigned before filtering, so the placeholders vanish
                    // even when no offer passes; offers with any status other than 1 are dropped.
                    SpecialOfferss = new ObservableCollection<SpecialOffersViewAll>();
                    list.ForEach(offer =>
                    {
                        if (offer.SpecialDiscountOfferStatus == 1)
                        {
                            SpecialOfferss.Add(offer);
                        }
                    });
                }

                else
                    Core.CoreAppData.GetInstance.NoConnectivityAlert();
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

        private async Task OfferingSelected(SpecialOffersViewAll data)
        {
            // Cleared before the shared state is written, which disables the command on platforms
            // where it observes CanNavigate.
            CanNavigate = false;
            AppData.OfferName = data.SpecialOfferingName;
            AppData.OfferDesc = data.SpecialOfferingDescription;
            AppData.OfferDuration = data.OfferingDuration;
            AppData.OfferPrice = data.SpecialofferingPrice;
            AppData.OfferID = data.SpecialOfferId; ;

            //To Dispaly Default values
            AppData.SlotTime = string.Empty;
            AppData.SlotNumber = string.Empty;
            AppData.SlotDate = AppResources.Today_Text;

            // Marks the flow as a new booking rather than a rebooking and clears any stored
            // feedback text.
            AppData.IsBookAPpointment = true;
            AppData.IsReBookAPpointment = false;
            AppData.SelectedFeedbackMessageDesc = string.Empty;
            // SpecialOfferDetailViewModel reads this offer when AppData.isViewAll is set.
            AppData.SelectedSpecialOffersViewAll = data;
            // Joins the two ids with an underscore: vendor 12 and service 7 give "12_7".
            AppData.VendorServiceId = data.SpecialVendorId + "_" + data.SpecialServiceId;
            AppData.ServiceSubCategoryId = data.SpecialTrendingSubCategoryId.ToString();

            // SpecialOfferDetailViewModel copies this into its IsTimeSlotAvailable.
            AppData.IsTimeSlotAvialbale = data.IsTimeSlotAvailable;

            await NavigationService.NavigateAsync(NavigationData.SpecialOfferDetailPage);
        }

        private void PopUpCloseAction(string str)
        {
            IsMoreOptionPopUp = false;
        }

        /// <summary>
        /// Books the button action.
        /// </summary>
        async Task BookButtonAction(SpecialOffersViewAll data)
        {
            try
            {
                // Same AppData setup as OfferingSelected, except that the selected offer and its
                // time-slot flag are not stored, because this path skips the detail page and opens
                // the time-slot page directly.
                CanNavigate = false;
                AppData.OfferName = data.SpecialOfferingName;
                AppData.OfferDesc = data.SpecialOfferingDescription;
                AppData.OfferDuration = data.OfferingDuration;
                AppData.OfferPrice = data.SpecialofferingPrice;
                AppData.OfferID = data.SpecialOfferId; ;

                //To Dispaly Default values
                AppData.SlotTime = string.Empty;
                AppData.SlotNumber = string.Empty;
                AppData.SlotDate = AppResources.Today_Text;

                AppData.IsBookAPpointment = true;
                AppData.IsReBookAPpointment = false;
                AppData.SelectedFeedbackMessageDesc = string.Empty;
                AppData.VendorServiceId = data.SpecialVendorId + "_" + data.SpecialServiceId;
                AppData.ServiceSubCategoryId = data.SpecialTrendingSubCategoryId.ToString();

                await NavigationService.NavigateAsync(NavigationData.DateAndTimeSlotPage);
            }
            catch (Exception ex)
            {
                // Re-enabled only when writing the state or navigating throws.
                CanNavigate = true;
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        void LoadPlaceHolderData()
        {
            // Four shimmer rows with filler text and status 1; their image list holds only the
            // placeholder image name, the same name the detail view model treats as no image.
            SpecialOfferss = new ObservableCollection<SpecialOffersViewAll>();
            string data = "xxxxxxxxxxxxx";
            List<string> list = new List<string>();
            list.Add("image_placeholder.png");
            for (int i = 0; i < 4; i++)
            {
                SpecialOffersViewAll emptyAppt = new SpecialOffersViewAll
                {
                    SpecialDiscountOfferStatus = 1,
                    SpecialOfferingName = data,
                    SpecialOfferActualPrice = data,
                    SpecialofferingPrice = data,
                    OfferingDuration = data,
                    SpecialTrendingSubCategoryImages = list,
                    ShowShimmer = true
                };

                SpecialOfferss.Add(emptyAppt);
            }
        }
        #endregion
    }
}
