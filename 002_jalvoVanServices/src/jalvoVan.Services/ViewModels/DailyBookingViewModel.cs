/*
 * Lets the user record a daily or weekly drop-off: a message whose trimmed length is counted
 * against 500, plus one proof photo from the camera or the gallery. Both photo commands get
 * cropped bytes through CoreAppData, and PhotoMethod keeps those bytes for the preview and the
 * upload. BookDailyScheduleCommand posts the bytes with the subcategory, offer, vendor service and
 * user ids from AppData. The post is stamped with the time this view model was created, and on
 * success the app navigates to upcoming appointments.
 */
using jalvoVan.Core;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.DateConstants;
using jalvoVan.Core.Models;
using jalvoVan.Core.Resources;
using jalvoVan.Core.ViewModels;
using jalvoVan.Services.Models;
using jalvoVan.Services.Services;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

/// <summary>
/// View model for daily and weekly book
/// </summary>
namespace jalvoVan.Services.ViewModels
{
    public class DailyBookingViewModel : ViewModelBase
    {
        readonly IServicesListService _servicesListService;

        string _serviceName;
        ImageSource _proofImage;
        byte[] _proofImageCroped;
        bool _isTickVisible;
        bool _isUploadPhotoView;
        bool _isSendPostSwitch;
        bool _floatingVisibility;
        bool _imageUploadLine;
        bool _isPostImageEnabled;
        /// <summary>
        /// Captured once at construction. Both the on-screen CurrentDateTime and the posted Date
        /// and Time use it, so they match however long the page stays open.
        /// </summary>
        readonly DateTimeOffset _currentDateTime = DateTimeOffset.Now;
        string _message = string.Empty;

        /// <summary>
        /// Date separators become slashes and leading zeros are trimmed from the time; if the time
        /// renders as 09:05 AM, it is displayed as 9:05 AM.
        /// </summary>
        public string CurrentDateTime => _currentDateTime.ToString(DateFormats.ddmmyyyyString).Replace("-", "/") + ", " + _currentDateTime.ToString(DateFormats.HhMmTt).TrimStart(new char[] { '0' });

        public string ServiceName
        {
            get { return _serviceName; }
            set 
            {
                SetProperty(ref _serviceName, value);
            }
        }

        public string Message
        {
            get { return _message; }
            set
            {
                SetProperty(ref _message, value);
                // MessageCharCount is derived from Message, so it is re-announced whenever Message
                // changes.
                RaisePropertyChanged(nameof(MessageCharCount));
            }
        }
        /// <summary>
        /// Counts the trimmed text, so "  hi  " shows 2 / 500. The limit is only displayed here,
        /// not enforced.
        /// </summary>
        public string MessageCharCount => $"{Message.Trim().Length} / 500";

        public bool IsTickVisible
        {
            get { return _isTickVisible; }
            set
            {
                SetProperty(ref _isTickVisible, value);
            }
        }

        public ImageSource ProofImage 
        {
            get { return _proofImage; }
            set 
            {
                SetProperty(ref _proofImage, value);
            }
        }

        public bool IsUploadPhotoView
        {
            get { return _isUploadPhotoView; }
            set
            {
                SetProperty(ref _isUploadPhotoView, value);
            }
        }

        public bool IsSendPostSwitch
        {
            get { return _isSendPostSwitch; }
            set
            {
                SetProperty(ref _isSendPostSwitch, value);
            }
        }

        public bool FloatingVisibility
        {
            get { return _floatingVisibility; }
            set
            {
                SetProperty(ref _floatingVisibility, value);
            }
        }

        public bool ImageUploadLine
        {
            get { return _imageUploadLine; }
            set
            {
                SetProperty(ref _imageUploadLine, value);
            }
        }

        public bool IsPostImageEnabled
        {
            get { return _isPostImageEnabled; }
            set
            {
                SetProperty(ref _isPostImageEnabled, value);
            }
        }

        public ICommand BookDailyScheduleCommand { private set; get; }

        public ICommand CameraCommand { private set; get; }

        public ICommand GalleryCommand { private set; get; }

        public ICommand PencilCommand { get; set; }

        /// <summary>
        /// ServiceName is copied from AppData.OfferName once, at construction.
        /// </summary>
        public DailyBookingViewModel(INavigationService navigationService, IServicesListService servicesListService) : base(navigationService)
        {
            _servicesListService = servicesListService;
            Title = AppResources.DropOff;
            ServiceName = AppData.OfferName;
            IsUploadPhotoView = true;
            IsPostImageEnabled = false;
            BookDailyScheduleCommand = new DelegateCommand(async () =>
            {
                await BookDailyScheduleAction();
            });
            CameraCommand = new Command(async () =>
            {
                await CameraUploadAction();
            });
            GalleryCommand = new Command(async () =>
            {
                await GalleryUploadAction();
            });
            PencilCommand = new Command(PencilAction);
        }

        /// <summary>
        /// Both upload actions set IsSendPostSwitch and hide ImageUploadLine before asking for a
        /// photo.
        /// </summary>
        async Task CameraUploadAction()
        {
            IsSendPostSwitch = true;
            ImageUploadLine = false;
            await TakePhotoFromCamera();
        }

        async Task GalleryUploadAction()
        {
            IsSendPostSwitch = true;
            ImageUploadLine = false;
            await PickPhotoFromGallery();
        }

        /// <summary>
        /// The IsBusy check prevents a second capture while one is pending. The floating menu is
        /// hidden when the attempt ends, whether or not a photo came back.
        /// </summary>
        async Task TakePhotoFromCamera()
        {
            try
            {
                if (IsBusy)
                    return;

                IsBusy = true;


                var data = await CoreAppData.GetInstance.TakePhotoFromCamera();
                PhotoMethod(data);
            }
            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
            finally
            {
                FloatingVisibility = false;
                IsBusy = false;
            }
        }

        async Task PickPhotoFromGallery()
        {
            try
            {
                if (!IsBusy)
                {
                    IsBusy = true;
                    var data = await CoreAppData.GetInstance.PickPhotoFromGallery();
                    PhotoMethod(data);
                }
            }
            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
            finally
            {
                FloatingVisibility = false;
                IsBusy = false;
            }
        }

        /// <summary>
        /// A null result leaves any earlier photo and the preview flags unchanged. IsTickVisible is
        /// only ever turned on here. The stream factory creates a new MemoryStream over the stored
        /// bytes each time the image source is read.
        /// </summary>
        void PhotoMethod(byte[] cropedData)
        {
            try
            {
                IsTickVisible = IsTickVisible || (cropedData != null);

                if (cropedData == null)
                    return;

                _proofImageCroped = cropedData;
                ProofImage = ImageSource.FromStream(() => new System.IO.MemoryStream(_proofImageCroped));
                IsUploadPhotoView = false;
                IsPostImageEnabled = true;
            }
            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
        }

        /// <summary>
        /// Toggles the floating menu; both photo actions set it back to false when they finish.
        /// </summary>
        void PencilAction()
        {
            FloatingVisibility = !FloatingVisibility;
        }

        /// <summary>
        /// Returns without feedback when offline or when no photo was taken. The tick is hidden
        /// while the post runs and shown again in finally.
        /// </summary>
        async Task BookDailyScheduleAction()
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet || _proofImageCroped == null)
                return;

            IsTickVisible = false;
            IsBusy = true;

            try
            {
                // Convert.ToInt32 throws on a non-numeric ServiceSubCategoryId; that exception
                // reaches the catch and only analytics records it. Date reuses the captured
                // timestamp with dashes as separators.
                DailySchedulePost dsPost = new DailySchedulePost()
                {
                    CategoryId = Convert.ToInt32(AppData.ServiceSubCategoryId),
                    Date = _currentDateTime.ToString(DateFormats.yyyymmddString).Replace("/", "-"),
                    Time = _currentDateTime.ToString(DateFormats.HhMmTt).TrimStart(new char[] { '0' }),
                    Details = Message,
                    OfferId = AppData.OfferID,
                    VendorServiceId = AppData.VendorServiceId,
                    Wwid = AppData.UserID
                };

                var post = await _servicesListService.SaveDailyOrWeeklySchedule(dsPost, _proofImageCroped);

                // A null reply or a non-success code shows the failure toast. A success code whose
                // message differs from AppResources.Success shows nothing and stays on this page.
                if (post == null || post.Data.Code != HttpResponseCode.Instance.Success)
                {
                    CoreAppData.GetInstance.InvokeToast(AppResources.Failed_Text);
                    return;
                }
                else
                {
                    if (post.Data.Message == AppResources.Success)
                    {
                        CoreAppData.GetInstance.InvokeToast(AppResources.DropOffSuccess);
                        await NavigationService.NavigateAsync(NavigationData.UpcomingAppointmentsPath);
                    }
                }
            }
            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
            finally 
            {
                IsTickVisible = true;
                IsBusy = false;
            }
        }
    }
}
