/*
 * Fills the special-offer detail screen from whichever offer was last stored in AppData: the
 * home-screen offer, the offer picked on the view-all list, or a child offer. The constructor
 * copies that offer's text and prices into bindable properties, then derives the strike-through
 * width and the height of the image area. The book command is unavailable while CanNavigate is
 * false, which BookButtonAction holds during its navigation. OnNavigatedTo decides from a
 * navigation parameter whether the duration is shown.
 */
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows.Input;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.ViewModels;
using jalvoVan.Services.Services;
using Xamarin.Forms;

namespace jalvoVan.Services.ViewModels
{
    public class SpecialOfferDetailViewModel : ViewModelBase
    {
        #region "Local Variables"

        private bool _canNavigate;
        private bool _isDurationVisible;
        /// <summary>
        /// Starts at 80, the same height used when the offer has no image.
        /// </summary>
        private float imageLayoutHeight = 80;
        #endregion

        #region "Public Properties"
        public string StrikeOutPrice
        {
            get
            {
                return strikeOutPrice;
            }
            set
            {
                strikeOutPrice = value;
                RaisePropertyChanged("StrikeOutPrice");
            }
        }
        /// <summary>
        /// Width of the strike-through line, kept as text and derived from the length of the
        /// strike-out price in the constructor.
        /// </summary>
        public string StrikeOutWidth
        {
            get
            {
                return strikeOutWidth;
            }
            set
            {
                strikeOutWidth = value;
                RaisePropertyChanged("StrikeOutWidth");
            }
        }
        public string ServiceImage
        {
            get
            {
                return serviceImage;
            }
            set
            {
                serviceImage = value;
                RaisePropertyChanged("ServiceImage");
            }
        }
        public string ActualPrice
        {
            get
            {
                return actualPrice;
            }
            set
            {
                actualPrice = value;
                RaisePropertyChanged("ActualPrice");
            }
        }

        public string Duration
        {
            get
            {
                return duration;
            }
            set
            {
                duration = value;
                RaisePropertyChanged("Duration");
            }
        }

        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
                RaisePropertyChanged("Description");
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                RaisePropertyChanged("Name");
            }
        }

        public bool IsActualPrice
        {
            get { return isActualPrice; }
            set
            {
                isActualPrice = value;
                RaisePropertyChanged("IsActualPrice");
            }
        }

        public bool IsTimeSlotAvailable
        {
            get { return isTimeSlotAvailable; }
            set
            {
                isTimeSlotAvailable = value;
                RaisePropertyChanged("IsTimeSlotAvailable");
            }
        }

        public float ImageLayoutHeight
        {
            get { return imageLayoutHeight; }
            set
            {
                imageLayoutHeight = value;
                RaisePropertyChanged("ImageLayoutHeight");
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

        /// <summary>
        /// Set in OnNavigatedTo from the IsDailySchedule parameter.
        /// </summary>
        public bool IsDurationVisible
        {
            get { return _isDurationVisible; }
            set { SetProperty(ref _isDurationVisible, value); }
        }

        #endregion

        #region "Commands"

        public ICommand CloseDetailPageCommand { get; private set; }
        public ICommand BookAppointmentDoneCommand { get; private set; }
        #endregion

        #region "Constructor"
        /// <summary>
        /// Backing fields for the bound properties above; each setter raises its change
        /// notification on every assignment.
        /// </summary>
        string strikeOutPrice;
        string strikeOutWidth;
        string serviceImage;
        string actualPrice;
        string duration;
        string description;
        string name;
        bool isActualPrice;
        bool isTimeSlotAvailable;

        public SpecialOfferDetailViewModel(INavigationService navigationService, IServicesListService servicesListService) : base(navigationService)
        {
            try
            {
                CanNavigate = true;
                // ObservesCanExecute re-checks CanNavigate whenever it raises a change, so the
                // command is disabled while BookButtonAction runs; the close command has no such
                // guard.
                BookAppointmentDoneCommand = new DelegateCommand(async () => await BookButtonAction()).ObservesCanExecute(() => CanNavigate);
                CloseDetailPageCommand = new Command(async () => await CloseDetailPageAction());
                IsActualPrice = true;

                // The source is picked by flag order: the home flag wins over the view-all flag,
                // and the child offer is used when neither is set.
                if (AppData.IsHomeSpecialDetail)
                {
                    var offerDetails = AppData.SpecialOfferDetailsHome;
                    Description = offerDetails.OfferDescc;
                    Name = offerDetails.SpecialOfferingName;
                    Duration = offerDetails.SpecialDiscountOfferDuration;
                    ActualPrice = offerDetails.SpecialofferingPrice;
                    StrikeOutPrice = offerDetails.SpecialOfferActualPrice;
                    ServiceImage = offerDetails.SpecialImagePath;
                }
                else if (AppData.isViewAll)
                {
                    var offerDetails = AppData.SelectedSpecialOffersViewAll;
                    Description = offerDetails.SpecialOfferingDescription;
                    Name = offerDetails.SpecialOfferingName;
                    Duration = offerDetails.OfferingDuration;
                    ActualPrice = offerDetails.SpecialofferingPrice;
                    StrikeOutPrice = offerDetails.SpecialOfferActualPrice;
                    ServiceImage = offerDetails.SpecialImagePath;
                }
                else
                {
                    var offerDetails = AppData.SelectedChildOffers;
                    // A child offer with discount status 0 shows its actual price as the main
                    // price, with IsActualPrice false; any other status shows the offering price,
                    // with the actual price as the strike-out value.
                    if (offerDetails.DiscountOfferStatus == 0)
                    {
                        IsActualPrice = false;
                        ActualPrice = offerDetails.OfferActualPrice;
                        StrikeOutPrice = offerDetails.OfferActualPrice;
                    }
                    else
                    {
                        ActualPrice = offerDetails.OfferingPrice;
                        StrikeOutPrice = offerDetails.OfferActualPrice;
                    }
                    Description = offerDetails.ChildOfferDescription;
                    Name = offerDetails.OfferingName;
                    Duration = offerDetails.OfferingDuration;
                    ServiceImage = offerDetails.OfferImagePath;
                }

                // Copied from AppData, which the view-all screen sets from the selected offer
                // before opening the special offer detail page.
                IsTimeSlotAvailable = AppData.IsTimeSlotAvialbale;
                // Uses 15 per character, so a strike-out price of "120.00" gives "90". A null
                // price throws here; the exception is logged and the image height keeps its
                // initial 80.
                StrikeOutWidth = (StrikeOutPrice.Length * 15).ToString();
                // An empty path or the placeholder file name counts as no image and collapses the
                // image area to 80; any other value, null included, gives 255.
                if (serviceImage == "" || serviceImage == "image_placeholder.png")
                {
                    ServiceImage = string.Empty;
                    ImageLayoutHeight = 80;
                }
                else
                {
                    ImageLayoutHeight = 255;
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        #endregion

        #region "Methods"

        [ExcludeFromCodeCoverage]
        private async Task CloseDetailPageAction()
        {
            await NavigationService.GoBackAsync();
        }

        [ExcludeFromCodeCoverage]
        async Task BookButtonAction()
        {
            try
            {
                // Disabling first blocks a second tap through the observed CanExecute; the finally
                // block re-enables it after navigation returns or fails.
                CanNavigate = false;

                // Guests stay on the page and nothing is navigated.
                if (!Core.CoreAppData.IsGuest)
                    await NavigationService.NavigateAsync(NavigationData.DateAndTimeSlotPage);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            finally
            {
                CanNavigate = true;
            }
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // The parameter is cast to bool, so a daily-schedule flag of true hides the duration;
            // without the parameter the duration is shown.
            if (parameters.ContainsKey("IsDailySchedule"))
            {

                IsDurationVisible = !((bool)parameters["IsDailySchedule"]);

            }
            else
            {
                IsDurationVisible = true;
            }
        }

        #endregion
    }
}
