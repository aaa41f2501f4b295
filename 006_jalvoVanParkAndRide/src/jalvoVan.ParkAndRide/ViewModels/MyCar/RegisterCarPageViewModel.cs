/*
 * Backs a page that registers a new car or edits an existing one, holding the plate number as
 * three space-stripped entry segments plus an optional photo. Navigation into the page picks the
 * mode: an "EditCar" parameter loads the stored car, splits its plate into the segments and shows
 * its image from a URI. The Done command goes through CallCarCreateOrRegisterAPI, which sends
 * RegisterId 0 or -1 down the create path (CheckLimitedCarListCount, then CallCreateAPI) and any
 * other id down the edit path (CallEditSelectedCarAPI, then CallEditAPI). Both paths post through
 * PostRegisterCarAsync with the shared croped bytes and go back with navigation parameters on
 * success. The back action shows a discard popup whose confirmation leaves the page.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Essentials;
using System.Threading.Tasks;
using jalvoVan.ParkAndRide.Popups;
using jalvoVan.Services;
using System.IO;
using System.Net;
using jalvoVan.Core.CustomException;
using jalvoVan.Core;
using jalvoVan.Core.Resources;
using Newtonsoft.Json.Linq;
using jalvoVan.Core.ViewModels;
using jalvoVan.Core.Models;
using Prism.Commands;
using jalvoVan.ParkAndRide.Services;
using jalvoVan.ParkAndRide.Models.MyCar;


namespace jalvoVan.ParkAndRide.ViewModels.MyCar
{
    #region Class - RegisterMyCarPageViewModel
    public class RegisterCarPageViewModel : ViewModelBase
    {

        #region variables

        /// <summary>
        /// Starts true and is set false once an existing car is loaded for editing, so the car type
        /// cannot be switched then.
        /// </summary>
        private bool _isEnableCarTypeSwitch = true;

        private bool _isEnableCarPlate = true;

        /// <summary>
        /// Accepts one or more ASCII digits and nothing else; ValidationOfInput applies it to the
        /// joined plate number.
        /// </summary>
        readonly Regex regex = new Regex("^[0-9]+$");

        /// <summary>
        /// Toggled by CreateFABsForImagesEdit to show or hide the image action buttons, and cleared
        /// by PhotoMethod once a photo is chosen.
        /// </summary>
        private bool _visibility;
        private string _titleName;


        /// <summary>
        /// Drives DoneCommand's CanExecute; it is cleared while a submit runs so Done cannot fire
        /// twice, and finally blocks set it back to true.
        /// </summary>
        private bool _canNavigate = true;


        private readonly IParkAndRideServices _parkAndRideServices;

        /// <summary>
        /// The register view and the edit view are shown as alternatives; PhotoMethod and
        /// IsImageExists always flip both together.
        /// </summary>
        private bool isVisibleCarRegisterView = true;

        /// <summary>
        /// Latest photo bytes, from the camera or gallery, or downloaded from the stored image URL
        /// before an edit. They are posted with the car and returned to the previous page after an
        /// edit.
        /// </summary>
        byte[] croped;

        /// <summary>
        /// Header and body of the discard popup; OnNavigatingTo sets them to the register or the
        /// edit wording.
        /// </summary>
        private string _headerText;
        private string _bodyText;


        /// <summary>
        /// Takes a command parameter, which CreateFABsForImagesEdit casts to StackLayout.
        /// </summary>
        public Command EditCommand { get; set; }

        public ICommand BackCommand { get; set; }

        public ICommand DoneCommand { get; set; }

        public ICommand ChooseGalleryCommand { get; set; }

        public ICommand TakePictureCommand { get; set; }

        private bool isVisibleCarEditView;

        /// <summary>
        /// Shared model; its RegisterId decides whether Done creates or edits.
        /// </summary>
        public CreateOrRegisterCarModel createOrRegisterCarModel { get; set; } = new CreateOrRegisterCarModel();

        private ImageSource capturedImage = default;

        private string carPlateNumber;

        /// <summary>
        /// The segments start empty so GetPinData returns an empty string before any input.
        /// </summary>
        private string pin1String = string.Empty;

        private string pin2String = string.Empty;

        private string pin3String = string.Empty;

        private bool isNotifyForParkedCarStatus;

        private string totalPinEntry;

        /// <summary>
        /// Read from the "CarTypeKey" parameter in edit mode and sent as CarType when the edit is
        /// posted.
        /// </summary>
        private string carType;

        private bool isEnabledPin1Entry = true;


        private bool isEnabledPin2Entry = true;


        private bool isEnabledPin3Entry = true;

        /// <summary>
        /// URL of the stored car photo in edit mode; it is loaded with FromUri, downloaded by
        /// VlidateImageBytes and passed back as "EditedImage".
        /// </summary>
        public string image { get; set; }

        #endregion


        #region properties

        /// <summary>
        /// Raises the change by hand rather than through SetProperty, so listeners are notified
        /// even when the value is unchanged.
        /// </summary>
        public string HeaderText
        {
            get => _headerText;
            set
            {
                _headerText = value;
                RaisePropertyChanged("HeaderText");
            }
        }

        public string BodyText
        {
            get => _bodyText;
            set
            {
                _bodyText = value;
                RaisePropertyChanged("BodyText");
            }
        }

        public string TitleName
        {
            get => _titleName;
            set { SetProperty(ref _titleName, value, "TitleName"); }
        }


        public bool IsEnableCarPlate
        {
            get => _isEnableCarPlate;

            set { SetProperty(ref _isEnableCarPlate, value, nameof(IsEnableCarPlate)); }
        }


        public bool IsEnableCarTypeSwitch
        {
            get => _isEnableCarTypeSwitch;

            set { SetProperty(ref _isEnableCarTypeSwitch, value, nameof(IsEnableCarTypeSwitch)); }
        }


        public bool IsVisibleCarRegisterView
        {
            get => isVisibleCarRegisterView;
            set
            {
                SetProperty(ref isVisibleCarRegisterView, value, "IsVisibleCarRegisterView");
            }
        }
        public bool IsVisibleCarEditView
        {
            get => isVisibleCarEditView;
            set
            {
                SetProperty(ref isVisibleCarEditView, value, "IsVisibleCarEditView");
            }
        }

        public ImageSource CapturedImage
        {
            get => capturedImage;
            set
            {
                SetProperty(ref capturedImage, value, "CapturedImage");
            }
        }

        public string CarPlateNumber
        {
            get => carPlateNumber;
            set
            {
                SetProperty(ref carPlateNumber, value, "CarPlateNumber");
            }
        }

        public bool IsNotifyForParkedCarStatus
        {
            get => isNotifyForParkedCarStatus;
            set
            {
                SetProperty(ref isNotifyForParkedCarStatus, value, "IsNotifyForParkedCarStatus");
            }
        }

        /// <summary>
        /// The setter removes every space, so "12 3" is stored as "123", and raises the change on
        /// every assignment.
        /// </summary>
        public string Pin1String
        {
            get => pin1String;
            set
            {
                string trimmed = value;
                pin1String = trimmed.Replace(" ", string.Empty);
                RaisePropertyChanged("Pin1String");
            }
        }

        public string Pin2String
        {
            get => pin2String;
            set
            {
                string trimmed = value;
                pin2String = trimmed.Replace(" ", string.Empty);
                RaisePropertyChanged("Pin2String");
            }
        }

        public string Pin3String
        {
            get => pin3String;
            set
            {
                string trimmed = value;
                pin3String = trimmed.Replace(" ", string.Empty);
                RaisePropertyChanged("Pin3String");
            }
        }

        /// <summary>
        /// Each read rebuilds the value from the three segments and also writes CarPlateNumber; for
        /// "123", "45" and "678" it returns "12345678". A value passed to the setter is replaced on
        /// the next read.
        /// </summary>
        public string TotalPinEntry
        {
            get => totalPinEntry = GetPinData();
            set
            {
                SetProperty(ref totalPinEntry, value, "TotalPinEntry");
            }
        }


        public bool Visibility
        {
            get => _visibility;
            set { SetProperty(ref _visibility, value, "Visibility"); }
        }



        public bool IsEnabledPin1Entry
        {
            get => isEnabledPin1Entry;
            set
            {
                SetProperty(ref isEnabledPin1Entry, value, "IsEnabledPin1Entry");
            }
        }

        public bool IsEnabledPin2Entry
        {
            get => isEnabledPin2Entry;
            set
            {
                SetProperty(ref isEnabledPin2Entry, value, "IsEnabledPin2Entry");
            }
        }

        public bool IsEnabledPin3Entry
        {
            get => isEnabledPin3Entry;
            set
            {
                SetProperty(ref isEnabledPin3Entry, value, "IsEnabledPin3Entry");
            }
        }

        /// <summary>
        /// Always raises the change, so the DelegateCommand watching it with ObservesCanExecute
        /// re-evaluates whether Done is enabled.
        /// </summary>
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


        #region constructor
        /// <summary>
        /// Wires the commands. Only DoneCommand is a Prism DelegateCommand with an enabled state,
        /// which follows CanNavigate; the others are Xamarin.Forms commands with no can-execute
        /// check.
        /// </summary>
        public RegisterCarPageViewModel(INavigationService navigationService, IParkAndRideServices parkAndRideServices) : base(navigationService)
        {
            _parkAndRideServices = parkAndRideServices;

            EditCommand = new Command(EditAction);
            BackCommand = new Command(() => BacktToPreviousPageAction());
            DoneCommand = new DelegateCommand(async () => await CarRegisterDoneAction()).ObservesCanExecute(() => CanNavigate);
            ChooseGalleryCommand = new Command(async () => await ChooseGalleryAction());
            TakePictureCommand = new Command(async () => await TakePictureAction());

        }

        #endregion



        #region methods
        /// <summary>
        /// Joins the segments with no separator and stores the result in CarPlateNumber as a side
        /// effect.
        /// </summary>
        private string GetPinData()
        {
            CarPlateNumber = Pin1String + Pin2String + Pin3String;
            return CarPlateNumber;
        }

        /// <summary>
        /// Callback from the discard popup. True leaves the page: on UWP it navigates to the car
        /// home path, and on other platforms it goes back on the main thread. False does nothing,
        /// so the user stays on the page.
        /// </summary>
        private void ProceedCommandAction(bool proceed)
        {
            if (proceed)
            {
                if (Device.RuntimePlatform == "UWP")
                {
                    NavigationService.NavigateAsync(NavData.MyCarHomePagePath);
                    return;
                }
                Device.BeginInvokeOnMainThread(() =>
                {
                    NavigationService.GoBackAsync();
                });
            }
        }


        /// <summary>
        /// IsBusy covers only the picker call and PhotoMethod; failures are sent to analytics and
        /// not shown to the user.
        /// </summary>
        public async Task ChooseGalleryAction()
        {
            try
            {
                IsBusy = true;
                byte[] galleryData = await CoreAppData.GetInstance.PickPhotoFromGallery();
                PhotoMethod(galleryData);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            finally { IsBusy = false; }
        }

        /// <summary>
        /// A null result, such as a cancelled pick, keeps the earlier croped bytes, so the previous
        /// photo stays. When any bytes are present, the preview is rebuilt and the page switches to
        /// the edit view with the buttons hidden.
        /// </summary>
        private void PhotoMethod(byte[] cropedData)
        {
            try
            {
                if (cropedData != null)
                {
                    croped = cropedData;
                }
                if (croped != null)
                {
                    // The stream factory reads the croped field each time it runs and wraps it in
                    // a new MemoryStream, so the image can be loaded more than once.
                    CapturedImage = ImageSource.FromStream(() => new MemoryStream(croped));
                    Visibility = false;
                    IsVisibleCarRegisterView = false;
                    IsVisibleCarEditView = true;
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
        /// <summary>
        /// Same flow as ChooseGalleryAction, but IsBusy is not set around the camera call.
        /// </summary>
        public async Task TakePictureAction()
        {
            try
            {
                var cropedData = await CoreAppData.GetInstance.TakePhotoFromCamera();
                PhotoMethod(cropedData);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }


        /// <summary>
        /// Sets busy and disables Done before the call; CallCarCreateOrRegisterAPI's finally block
        /// restores both.
        /// </summary>
        private async Task CarRegisterDoneAction()
        {
            IsBusy = true;
            CanNavigate = false;
            await CallCarCreateOrRegisterAPI();
        }

        /// <summary>
        /// RegisterId 0 or -1 means the car is not stored yet. Connectivity is checked here only
        /// for the create path, because CallEditSelectedCarAPI does its own check.
        /// </summary>
        public async Task CallCarCreateOrRegisterAPI()
        {
            try
            {
                if (createOrRegisterCarModel.RegisterId == 0 || createOrRegisterCarModel.RegisterId == -1)
                {
                    if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                    {
                        IsBusy = true;
                        await CheckLimitedCarListCount();
                    }
                    else
                    {
                        CoreAppData.GetInstance.NoConnectivityAlert();
                    }

                }
                else
                {
                    await CallEditSelectedCarAPI(createOrRegisterCarModel);
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            finally
            {
                CanNavigate = true;
                IsBusy = false;
            }
        }

        /// <summary>
        /// Fills the shared model for a new registration from the page state and hands it to
        /// CallCreateAPI. Reading TotalPinEntry joins the segments first. RegisterId is set to -1,
        /// which keeps a repeated Done on the create path. CarType is always the lease resource
        /// string, and make and model are always empty.
        /// </summary>
        public async Task CheckLimitedCarListCount()
        {

            try
            {
                CarPlateNumber = TotalPinEntry;

                createOrRegisterCarModel.RegisterId = -1;
                createOrRegisterCarModel.Wwid = AppData.UserID;
                createOrRegisterCarModel.LprNo = CarPlateNumber;
                // IsImageExists also switches the visible views as a side effect.
                createOrRegisterCarModel.ImageExists = IsImageExists(CapturedImage, croped);

                createOrRegisterCarModel.NotifyStatus = Notificationinput(IsNotifyForParkedCarStatus);
                createOrRegisterCarModel.CarType = AppResources.LeaseLowerCase;
                createOrRegisterCarModel.CarModel = string.Empty;
                createOrRegisterCarModel.CarMake = string.Empty;
                await CallCreateAPI(createOrRegisterCarModel);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }


        /// <summary>
        /// Returns without a message when Wwid is empty; when validation fails, ValidationOfInput
        /// has already shown an alert. A null result shows the failure alert, and a message
        /// containing the LPRExists text or "500" shows the plate-exists alert. Any other response
        /// counts as success.
        /// </summary>
        public async Task CallCreateAPI(CreateOrRegisterCarModel createOrRegisterCarModel)
        {
            try
            {
                if (!string.IsNullOrEmpty(createOrRegisterCarModel.Wwid))
                {
                    if (ValidationOfInput(createOrRegisterCarModel))
                    {
                        var jArray = await _parkAndRideServices.PostRegisterCarAsync(createOrRegisterCarModel, croped);

                        if (jArray == null)
                        {
                            CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.CarRegistrationFailed);
                            IsBusy = false;
                            return;
                        }
                        else if (jArray.ResponseObject.Message.Contains(AppResources.LPRExists) || jArray.ResponseObject.Message.Contains("500"))
                        {
                            CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.LPRExists);
                            IsBusy = false;
                            return;
                        }
                        // The toast reads CarInformation, a space, the plate, a space and
                        // AddSuccessfullyPeriod, e.g. "<CarInformation> 12345678
                        // <AddSuccessfullyPeriod>".
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            IsBusy = false;
                            StringBuilder sb = new StringBuilder();

                            sb.Append(AppResources.CarInformation);

                            sb.Append(" ");
                            sb.Append(createOrRegisterCarModel.LprNo);
                            sb.Append(" ");
                            sb.Append(AppResources.AddSuccessfullyPeriod);
                            
                            CoreAppData.GetInstance.InvokeToast(sb.ToString());

                            // The previous page receives the plate, a registered flag and the car
                            // type through these keys.
                            NavigationParameters parameters = new NavigationParameters();
                            
                            parameters.Add("CarNo", createOrRegisterCarModel.LprNo);
                            parameters.Add("IsCarRegistered", true);
                            parameters.Add("RegisteredCarTypeKey", createOrRegisterCarModel.CarType);
                            NavigationService.GoBackAsync(parameters);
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
                // Done is re-enabled on every outcome, including the early returns and exceptions.
                CanNavigate = true;
            }
            IsBusy = false;
        }

        /// <summary>
        /// Converts the switch into the 1 or 0 that the model's NotifyStatus expects.
        /// </summary>
        public int Notificationinput(bool isNotify)
        {
            if (isNotify)
            {
                return 1;
            }
            return 0;
        }



        /// <summary>
        /// Checks the page's CarPlateNumber: it must be 1 to 9 digits. "12345678" passes, "12-345"
        /// fails the regex and "1234567890" fails the length check. On failure it alerts and clears
        /// CarPlateNumber.
        /// </summary>
        public bool ValidationOfInput(CreateOrRegisterCarModel createOrRegisterCarModel)
        {
            if (string.IsNullOrEmpty(CarPlateNumber) || CarPlateNumber.Length < 1 || !regex.IsMatch(CarPlateNumber) || CarPlateNumber.Length > 9)
            {
                CoreAppData.GetInstance.GenericAlert(AppResources.AlertLabel, AppResources.EnterValidLPR);
                CarPlateNumber = string.Empty;
                return false;
            }
            return true;
        }


        /// <summary>
        /// Defaults to the cancel-register popup texts. An "EditCar" key carries the title string
        /// and switches to the discard texts and the loading of the existing car. Exceptions are
        /// logged.
        /// </summary>
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            try
            {
                HeaderText = AppResources.CancelRegisterTitle;
                BodyText = AppResources.CancelRegisterBody;
                if (parameters.ContainsKey("EditCar"))
                {
                    TitleName = (string)parameters["EditCar"];

                    HeaderText = AppResources.DiscardCarInformation;
                    BodyText = AppResources.DiscardCarInformationBody;
                    GetParametersFromCarListItemEdit(parameters);
                }
                else
                {
                    TitleName = AppResources.RegisterMyCarTitle;
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }

        /// <summary>
        /// Loads the car only when all four keys are present; otherwise nothing is filled in. A
        /// value of the wrong type makes a cast throw, which is caught and logged.
        /// </summary>
        public void GetParametersFromCarListItemEdit(NavigationParameters parameters)
        {
            try
            {
                IsBusy = true;
                if (parameters.ContainsKey("RegisteredID") && parameters.ContainsKey("CarImageKey") && parameters.ContainsKey("LprNoKey") && parameters.ContainsKey("notifcationStatusKey"))
                {
                    int RegisteredId = (int)parameters["RegisteredID"];
                    CarPlateNumber = (string)parameters["LprNoKey"];
                    image = (string)parameters["CarImageKey"];
                    int notifyStatus = (int)parameters["notifcationStatusKey"];
                    carType = (string)parameters["CarTypeKey"];
                    SetDataToModelFromAllParameters(RegisteredId, CarPlateNumber, image, notifyStatus, createOrRegisterCarModel.CarType);
                }

            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
                IsBusy = false;
            }
            finally
            {
                IsBusy = false;
            }

        }

        /// <summary>
        /// Splits the stored plate into the three segments by length. For length 10, the characters
        /// at index 3 and 6 are dropped: "123-45-678" becomes "123", "45", "678". For length 9 with
        /// a dash, index 2 and 6 are dropped: "12-345-67" becomes "12", "345", "67". For length 11,
        /// index 3 and 7 are dropped: "123-456-789" becomes "123", "456", "789".
        /// </summary>
        public void SetDataToModelFromAllParameters(int id, string lprNo, string image, int notifyStatus, string carType)
        {
            try
            {
                IsBusy = true;

                createOrRegisterCarModel.Wwid = AppData.UserID;
                createOrRegisterCarModel.RegisterId = id;

                if (CarPlateNumber.Length == 10)
                {
                    Pin1String = lprNo.Substring(0, 1) + lprNo.Substring(1, 1) + lprNo.Substring(2, 1);
                    Pin2String = lprNo.Substring(4, 1) + lprNo.Substring(5, 1);
                    Pin3String = lprNo.Substring(7, 1) + lprNo.Substring(8, 1) + lprNo.Substring(9, 1);
                    CarPlateNumber = Pin1String + Pin2String + Pin3String;
                }
                else if (CarPlateNumber.Length == 9 && CarPlateNumber.Contains("-"))
                {
                    Pin1String = lprNo.Substring(0, 1) + lprNo.Substring(1, 1);
                    Pin2String = lprNo.Substring(3, 1) + lprNo.Substring(4, 1) + lprNo.Substring(5, 1);
                    Pin3String = lprNo.Substring(7, 1) + lprNo.Substring(8, 1);
                    CarPlateNumber = Pin1String + Pin2String + Pin3String;
                }
                else if (CarPlateNumber.Length == 11)
                {
                    Pin1String = lprNo.Substring(0, 1) + lprNo.Substring(1, 1) + lprNo.Substring(2, 1);
                    Pin2String = lprNo.Substring(4, 1) + lprNo.Substring(5, 1) + lprNo.Substring(6, 1);
                    Pin3String = lprNo.Substring(8, 1) + lprNo.Substring(9, 1) + lprNo.Substring(10, 1);
                }
                else
                {
                    // Undashed plates fill up to three digits per segment in order: "12345"
                    // becomes "123" and "45", and "12345678" becomes "123", "456" and "78". A
                    // length of 0 or over 11 leaves the segments untouched.
                    switch (lprNo.Length)
                    {
                        case 1: Pin1String = lprNo.Substring(0, 1); break;

                        case 2: Pin1String = lprNo.Substring(0, 1) + lprNo.Substring(1, 1); break;

                        case 3: Pin1String = lprNo.Substring(0, 1) + lprNo.Substring(1, 1) + lprNo.Substring(2, 1); break;

                        case 4:
                            Pin1String = lprNo.Substring(0, 1) + lprNo.Substring(1, 1) + lprNo.Substring(2, 1);
                            Pin2String = lprNo.Substring(3, 1);
                            break;

                        case 5:
                            Pin1String = lprNo.Substring(0, 1) + lprNo.Substring(1, 1) + lprNo.Substring(2, 1);
                            Pin2String = lprNo.Substring(3, 1) + lprNo.Substring(4, 1);
                            break;

                        case 6:
                            Pin1String = lprNo.Substring(0, 1) + lprNo.Substring(1, 1) + lprNo.Substring(2, 1);
                            Pin2String = lprNo.Substring(3, 1) + lprNo.Substring(4, 1) + lprNo.Substring(5, 1);
                            break;

                      
                        case 7:
                            Pin1String = lprNo.Substring(0, 3);
                            Pin2String = lprNo.Substring(3, 3);
                            Pin3String = lprNo.Substring(6, 1);
                            break;

                        case 8:
                            Pin1String = lprNo.Substring(0, 3);
                            Pin2String = lprNo.Substring(3, 3);
                            Pin3String = lprNo.Substring(6, 2);
                            break;

                        case 9:
                            Pin1String = lprNo.Substring(0, 3);
                            Pin2String = lprNo.Substring(3, 3);
                            Pin3String = lprNo.Substring(6, 3);
                            break;
                    }
                }
                // Keeps the three entries editable, locks the car type switch and loads the stored
                // photo from its URL. Because CapturedImage is now set, ImageExists becomes true
                // and the edit view is shown.
                IsEnableCarPlateNumber(true);
                IsNotifyForParkedCarStatus = NotifyStatus(notifyStatus);
                IsEnableCarTypeSwitch = false;
                CapturedImage = ImageSource.FromUri(new Uri(image.ToString()));
                createOrRegisterCarModel.ImageExists = IsImageExists(CapturedImage, croped);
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
        /// Sets the enabled flag of all three plate entries to the argument.
        /// </summary>
        public void IsEnableCarPlateNumber(bool disable)
        {
            IsEnabledPin1Entry = disable;
            IsEnabledPin2Entry = disable;
            IsEnabledPin3Entry = disable;
        }



        /// <summary>
        /// Treats 0 as off and any other value as on.
        /// </summary>
        public bool NotifyStatus(int notifyStatus)
        {
            if (notifyStatus == 0) { return false; }
            return true;
        }


        /// <summary>
        /// Builds a fresh model rather than changing the shared one. It copies RegisterId, joins
        /// the plate from the segments and takes CarType from the carType field captured on
        /// navigation. When offline, it shows the connectivity alert instead.
        /// </summary>
        public async Task CallEditSelectedCarAPI(CreateOrRegisterCarModel createOrRegisterCarModel)
        {
            try
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    IsBusy = true;

                    CarPlateNumber = TotalPinEntry;

                    var carModel = new CreateOrRegisterCarModel
                    {
                        RegisterId = createOrRegisterCarModel.RegisterId,
                        Wwid = AppData.UserID,
                        LprNo = CarPlateNumber,
                        ImageExists = IsImageExists(CapturedImage, croped),
                        NotifyStatus = Notificationinput(IsNotifyForParkedCarStatus),
                        CarType = carType,
                        CarModel = string.Empty,
                        CarMake = string.Empty

                    };
                    await CallEditAPI(carModel);
                    IsBusy = false;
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
                IsBusy = false;
            }
        }


        /// <summary>
        /// Requires a non-empty user id and plate, otherwise it shows an alert. It makes sure
        /// croped holds image bytes before validating and posting. Only the Success code counts as
        /// edited; for any other code the server message is shown as a toast. If validation fails,
        /// it falls through to the finally block.
        /// </summary>
        public async Task CallEditAPI(CreateOrRegisterCarModel carModel)
        {
            try
            {
                IsBusy = true;
                if (!string.IsNullOrEmpty(carModel.Wwid) && !string.IsNullOrEmpty(carModel.LprNo))
                {
                    // Downloads the stored photo when no new one was picked, so the post carries
                    // bytes for the existing image. A failed download jumps to the catch block and
                    // nothing is posted.
                    await VlidateImageBytes(image);

                    if (ValidationOfInput(carModel))
                    {
                        var result = await _parkAndRideServices.PostRegisterCarAsync(carModel, croped);

                        if (result == null)
                        {
                            CoreAppData.GetInstance.GenericAlert(string.Empty, AppResources.CarEditFailed);
                        }
                        else if (result.ResponseObject.Code == HttpResponseCode.Instance.Success)
                        {
                            CoreAppData.GetInstance.InvokeToast(AppResources.CarInformationEdited);
                            SendEditedCarDataToCarList(carModel);
                        }
                        else
                        {
                            CoreAppData.GetInstance.InvokeToast(result.ResponseObject.Message);
                        }

                        IsBusy = false;
                        return;
                    }
                }
                else
                {
                    CoreAppData.GetInstance.GenericAlert(AppResources.AlertLabel, AppResources.DataShouldNotBeEmpty);
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
            finally
            {
                CanNavigate = true;

                IsBusy = false;
            }
        }

        /// <summary>
        /// Goes back on the main thread with the plate, the original image URL and the current
        /// bytes, so the car list can refresh that entry.
        /// </summary>
        public void SendEditedCarDataToCarList(CreateOrRegisterCarModel carModel)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                NavigationParameters parameters = new NavigationParameters();

                parameters.Add("CarNo", carModel.LprNo);
                parameters.Add("EditedImage", image);
                parameters.Add("imageBytes", croped);
                NavigationService.GoBackAsync(parameters);
            });
        }

        /// <summary>
        /// Downloads only when no local bytes exist and a URL is given, so a freshly picked photo
        /// always wins. The WebClient is disposed after a successful download.
        /// </summary>
        public async Task VlidateImageBytes(string image)
        {
            if (croped == null && !string.IsNullOrEmpty(image))
            {
                WebClient wc = new WebClient();
                croped = await wc.DownloadDataTaskAsync(image);
                wc.Dispose();
            }

        }
        /// <summary>
        /// True when either a preview or bytes exist. It also switches between the edit and
        /// register views. The croped parameter hides the field of the same name inside this
        /// method.
        /// </summary>
        public bool IsImageExists(ImageSource imageSource, byte[] croped)
        {
            bool imageExists;
            if (imageSource != null || croped != null)
            {
                imageExists = true;
                IsVisibleCarEditView = true;
                IsVisibleCarRegisterView = false;
            }
            else
            {
                imageExists = false;
                IsVisibleCarEditView = false;
                IsVisibleCarRegisterView = true;
            }
            return imageExists;
        }

        /// <summary>
        /// Shows the discard popup with the header and body texts chosen for the current mode.
        /// </summary>
        private void BacktToPreviousPageAction()
        {
            DiscardPopUp(HeaderText, BodyText);
        }
        private void EditAction(object obj)
        {
            CreateFABsForImagesEdit(obj);
        }
        /// <summary>
        /// Only a StackLayout whose ClassId is "8" toggles the buttons. A parameter of any other
        /// type fails the cast, which is caught and logged.
        /// </summary>
        public void CreateFABsForImagesEdit(object obj)
        {
            try
            {
                if (((StackLayout)obj).ClassId == "8")
                {
                    Visibility = !Visibility;// controls for showing FABs (editScreen)
                }
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }


        /// <summary>
        /// Builds and pushes the popup on the main thread; the user's choice is passed to
        /// ProceedCommandAction.
        /// </summary>
        public void DiscardPopUp(string head, string body)
        {
            Device.BeginInvokeOnMainThread(async () => {
                DiscardRegisterPopUp discardRegisterPopUp = new DiscardRegisterPopUp(head, body, (x) =>
                ProceedCommandAction(x));
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(discardRegisterPopUp);
            });
        }

        /// <summary>
        /// Shows the same discard popup as BackCommand.
        /// </summary>
        public void GoBack()
        {
            DiscardPopUp(HeaderText, BodyText);
        }

        #endregion
    }
    #endregion
}
