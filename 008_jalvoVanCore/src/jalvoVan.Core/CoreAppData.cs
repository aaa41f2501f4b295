/*
 * Keeps app-wide state in static properties, and offers UI and device helpers through one shared
 * instance that is created on first read of GetInstance. Photo capture runs in two stages.
 * PickPhotoFromGallery and TakePhotoFromCamera settle iOS permissions first. TakePhotoMethod and
 * TakeFromCameraMethod then use the media plugin, and both hand the chosen file to
 * ConvertFileToBytes, which copies it and has the platform resize it. A null result at any stage
 * means no image. Popups go through the Rg popup stack. Toasts, resizing and the loading page come
 * from DependencyService, so each platform must register those implementations.
 */
using jalvoVan.Core.Authentication;
using jalvoVan.Core.Controls;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.DateConstants;
using jalvoVan.Core.Interfaces;
using jalvoVan.Core.Models;
using jalvoVan.Core.Resources;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Prism.Navigation;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Plugin.Permissions.Abstractions;
using jalvoVan.Core.Popups;

namespace jalvoVan.Core
{
    [ExcludeFromCodeCoverage]
    public sealed class CoreAppData
    {
        /// <summary>
        /// Backs GetInstance; it stays null until the first read.
        /// </summary>
        private static CoreAppData instance;
        public static bool CanRun { get; set; } = true;

        public static INavigationService FabNavigationService { get; set; }
        public static bool IsHamburgerFeedbackClicked { get; set; }
        public static int FeedbackFeatureId { get; set; } = 1;
        public static int CampusId { get; set; } = 0;
        /// <summary>
        /// Starts with a single entry: the time this type was first initialized, formatted in the
        /// current culture.
        /// </summary>
        public static List<string> UWPLogList { get; set; } = new List<string> { System.DateTime.Now.ToString() };


        private CoreAppData() { }

        /// <summary>
        /// Creates the instance on the first read; every later read returns that same object.
        /// </summary>
        public static CoreAppData GetInstance
        {
            get
            {
                if (instance == null)
                {
                    instance = new CoreAppData();
                }
                return instance;
            }
        }
        public int NumofTabs { get; set; }
        #region Google
        /// <summary>
        /// Defaults to an empty string, while the other name fields below default to null.
        /// </summary>
        public static string UserID { get; set; } = "";
        public static string FamilyName { get; set; }
        public static string GivenName { get; set; }
        public static string EmailId { get; set; }
        public static string UserName { get; set; }
        #endregion

        public static bool RunDashFromBehind { get; set; }

        public static object PageInstance { get; set; }
        public static string DeviceVersion { get; set; }
        public static string FCMToken { get; set; }
        public static string BuildVersion { get; set; }
        public static string LunchTimeReminderTime { get; set; }
        public static bool IsLunchReminderSet { get; set; }
        public static bool IsLogout { get; set; }

        public static string AccessToken { get; set; }
        public static bool IsNotify { get; set; }


        #region Managed Guest User

        public static bool IsManaged { get; set; } = false;
        public static bool IsGuest { get; set; } = false;
        public static string ManagedName { get; set; }

        #endregion


        public static int IsIntelNetwrok { get; set; } = 0;

        public static string IsBrokerProxie { get; set; } = "No";

        public static string CookieValue { get; set; }
        public static string CreatingPostFrom { get; set; }

        public static string FloorSelection { get; set; } = "";
        public static int testUser { get; set; } = 0;

        public static bool RgPluginWait { get; set; }
        public static string IpAddress { get; set; }

        public static string POIName { get; set; } = "";
        public static bool SelectedPoiOrNot { get; set; }

        public static bool appUpdateVisibility { get; set; } = false;
        public static int MeetingRoomId { get; set; }
        public static string Category { get; set; }
        public static int BuildingId { get; set; } = 0;
        public static bool IsUWPCarouselView { get; set; }

        public static string LatestVersion { get; set; }
        public static string androidVersion { get; set; }
        public static string windowsVersion { get; set; }
        public static string iOSVersion { get; set; }

        public static string IsTermsAccepted { get; set; }

        public static int TenantId { get; set; } = 1;
        public static string BuildingName { get; set; } = "";
        public static string TenantName { get; set; } = "";
        public static int CountryId { get; set; } = 0;

        public static int CarpoolOfficeLocationId { get; set; } = 0;

        public static string HamburgerMenuTitle { get; set; } = "";
        public static string EULAPageName { get; set; } = "DisclaimerPage";

        /// <summary>
        /// Includes a trailing space, so text built by prepending it has a gap before the amount.
        /// </summary>
        public static string CurrencySymbol { get; set; } = "₪ ";
        public static bool IsFromHamburgerMenuPR { get; set; }
        /// <summary>
        /// Captures the device's local time zone id once, at type initialization; later changes to
        /// the device zone do not update it.
        /// </summary>
        public static string UserTimeZone { get; set; } = TimeZoneInfo.Local.Id;
        public static string BuildingTimeZone { get; set; } = "";

        /// <summary>
        /// Uses the device's local clock. Friday or Saturday gives true, so a Sunday gives false.
        /// </summary>
        public static bool IsIsraelWeekend
        {
            get
            {
                if (DateTime.Now.DayOfWeek == DayOfWeek.Friday || DateTime.Now.DayOfWeek == DayOfWeek.Saturday)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Pushes the popup on the main thread because it touches UI. The method returns before the
        /// popup has been shown.
        /// </summary>
        public void NoConnectivityAlert()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                InternetCheckPopUp internetCheckPopUp = new InternetCheckPopUp();
                await PopupNavigation.Instance.PushAsync(internetCheckPopUp, true);
            });
        }

        /// <summary>
        /// Pushes on the caller's thread and does not await the push, so control returns before the
        /// popup appears.
        /// </summary>
        public void GenericAlert(string header, string body)
        {
            var _genericInfoPopUp = new GenericInfoPopUp(header, body);
            PopupNavigation.Instance.PushAsync(_genericInfoPopUp, true);
        }

        public bool VerifyEmail(string emailId)
        {
            return Regex.IsMatch(emailId, @"[A-Z0-9a-z._%+-]+@[A-Za-z0-9.-]+\.[A-Za-z]{2,64}");
        }

        /// <summary>
        /// To check the Parsability of the given string with given DateTime format
        /// </summary>
        /// <param name="dateTime"></param>
        /// <param name="format"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public bool ExtractDateTimeFromString(string dateTime, string format, out DateTime result)
        {
            // Requires the whole string to match the format exactly, in the invariant culture.
            // With DateTimeStyles.None, surrounding whitespace makes the parse fail. On failure,
            // result is DateTime.MinValue.
            DateTime Time;
            if (DateTime.TryParseExact(dateTime, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out Time))
            {
                result = Time;
                return true;
            }
            else
            {
                result = new DateTime();
                return false;
            }
        }

        /// <summary>
        /// On iOS, only the Photos permission is checked. If it is not granted, it is requested
        /// once. A denial shows an alert and returns null. Other platforms skip the check. Callers
        /// receive null on denial, cancel, unsupported picking or a failed resize.
        /// </summary>
        public async Task<byte[]> PickPhotoFromGallery()
        {
            if (Device.RuntimePlatform == "iOS")
            {
                Plugin.Permissions.Abstractions.PermissionStatus storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Photos);

                if (storageStatus != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                {
                    var result2 = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Photos);
                    // RequestPermissionsAsync returns a dictionary, so the new status is read back
                    // under the same permission key.
                    storageStatus = result2[Permission.Photos];

                }

                if (storageStatus == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                {
                    return await TakePhotoMethod();
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Permissions denied", "Unable to access photos, go to settings and enable permission.", "OK");
                    return null;
                }
            }
            else
            {
                return await TakePhotoMethod();
            }
        }

        /// <summary>
        /// Parses the string twice: once to test it and once to convert it. Input that does not
        /// parse is returned unchanged, so the caller cannot tell a converted value from an
        /// untouched one.
        /// </summary>
        public string ConvertStringToDateFormat(string createdDate, string dateFormatStyle)
        {
            if (DateTime.TryParseExact(createdDate, dateFormatStyle, CultureInfo.InvariantCulture, DateTimeStyles.None, out _))
                return DateTime.ParseExact(createdDate, dateFormatStyle, CultureInfo.InvariantCulture).ToString(DateFormats.ddmmyyyyString, CultureInfo.InvariantCulture);
            else
                return createdDate;
        }

        /// <summary>
        /// Holds the raw bytes of the most recent photo. Each call to ConvertFileToBytes overwrites
        /// it.
        /// </summary>
        private byte[] ImageAsBytes { get; set; }

        /// <summary>
        /// The plugin must be initialized before IsPickPhotoSupported is read. The two branches
        /// pass the same options, except that iOS also turns off RotateImage.
        /// </summary>
        private async Task<byte[]> TakePhotoMethod()
        {
            await CrossMedia.Current.Initialize();

            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                return null;
            }

            if (Device.RuntimePlatform == "iOS")
            {
                var file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                {
                    PhotoSize = PhotoSize.Custom,
                    CompressionQuality = 100,
                    CustomPhotoSize = 100,
                    RotateImage = false,
                    SaveMetaData = false,
                });

                return await ConvertFileToBytes(file);
            }
            else
            {
                var file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                {
                    PhotoSize = PhotoSize.Custom,
                    CompressionQuality = 100,
                    CustomPhotoSize = 100,
                    SaveMetaData = false,
                });
                return await ConvertFileToBytes(file);
            }
        }

        /// <summary>
        /// A null file, as when the user cancels, returns null at once. Otherwise the rotated image
        /// stream is copied into memory and the file is disposed. The raw bytes are stored in
        /// ImageAsBytes and passed with 270 and 480 to the platform resize service.
        /// </summary>
        private async Task<byte[]> ConvertFileToBytes(MediaFile file)
        {
            if (file == null)
            {
                return null;
            }
            else
            {
                using (var memoryStream = new MemoryStream())
                {
                    file.GetStreamWithImageRotatedForExternalStorage().CopyTo(memoryStream);
                    file.Dispose();
                    ImageAsBytes = memoryStream.ToArray();
                }

                var resizedbytes = await DependencyService.Get<IImageService>().ImageResizeAnd(ImageAsBytes, 270, 480);
                if (resizedbytes == null)
                {
                    // A null from the resize service leads to this warning, and the method then
                    // falls through to return null.
                    await Application.Current.MainPage.DisplayAlert("Warning", "Please upload a bigger or higher quality image.", AppResources.OkayText);
                }
                else
                {
                    return resizedbytes;
                }
            }

            return null;
        }

        /// <summary>
        /// On iOS, both Camera and Photos must be granted. If either one is missing, both are
        /// requested in turn, and the method proceeds only if both end up granted.
        /// </summary>
        public async Task<byte[]> TakePhotoFromCamera()
        {
            if (Device.RuntimePlatform == "iOS")
            {
                var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
                var storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Photos);

                if (cameraStatus != Plugin.Permissions.Abstractions.PermissionStatus.Granted || storageStatus != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                {
                    var result1 = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera);
                    var result2 = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Photos);
                    cameraStatus = result1[Permission.Camera];
                    storageStatus = result2[Permission.Photos];

                }

                if (cameraStatus == Plugin.Permissions.Abstractions.PermissionStatus.Granted && storageStatus == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                {
                    return await TakeFromCameraMethod();
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Permissions denied", "Unable to access photos, go to settings and enable permission.", "OK");
                    return null;
                }
            }
            else
            {
                return await TakeFromCameraMethod();
            }
        }

        /// <summary>
        /// After initialization, the method checks that a camera is present and that photo capture
        /// is supported. If not, it shows the no-camera message with an empty header and returns
        /// null. Captured photos are also saved to the device album.
        /// </summary>
        private async Task<byte[]> TakeFromCameraMethod()
        {
            await CrossMedia.Current.Initialize();

            if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
            {
                GetInstance.GenericAlert(String.Empty, AppResources.NoCameraInfo);
                return null;
            }

            var file = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
            {
                Directory = "PTK1Pictures",
                SaveToAlbum = true,
                CompressionQuality = 100,
                CustomPhotoSize = 100,
                MaxWidthHeight = 1080,
                SaveMetaData = false
            });

            return await ConvertFileToBytes(file);
        }

        /// <summary>
        /// Checks the stack count first, so PopAllAsync is called only when at least one popup is
        /// open.
        /// </summary>
        public async Task RemovePopupPageMethod(bool isAnimated = true)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                await PopupNavigation.Instance.PopAllAsync(isAnimated);
            }
        }

        /// <summary>
        /// Preferences.Clear erases every stored key. On iOS, the notification flag is read before
        /// the clear and written back after it. Reading it after the clear would give the default,
        /// false.
        /// </summary>
        public void ClearEssentialPreferences()
        {
            var enableNotifications = false;
            if (Device.RuntimePlatform == "iOS")
            {
                enableNotifications = Preferences.Get("iOSEnableNotifications", false);
            }

            Preferences.Clear();

            if (Device.RuntimePlatform == "iOS")
            {
                Preferences.Set("iOSEnableNotifications", enableNotifications);
            }
        }

        /// <summary>
        /// Moves maxTime one month later before building the picker. For example, a maxTime three
        /// months ahead lets the user pick up to four months ahead. The page is pushed first, and
        /// Show then waits for the selection.
        /// </summary>
        public async Task<RgCalendarModel> RgCalendar(DateTime minTime, DateTime maxTime, DateTime selectedDate)
        {
            var calendarPage = new RgCalendarPicker(minTime, maxTime.AddMonths(1), selectedDate);

            await PopupNavigation.Instance.PushAsync(calendarPage, true);

            return await calendarPage.Show();
        }

        /// <summary>
        /// UWP uses a generic popup with an empty header. Every other platform uses the registered
        /// toast service.
        /// </summary>
        public void InvokeToast(string message)
        {
            if (Device.RuntimePlatform == "UWP")
            {
                GenericAlert("", message);
            }
            else
            {
                DependencyService.Get<ICoreToastMessage>().ShowToast(message);
            }
        }

        /// <summary>
        /// Returns a new collection on each call, so selection changes made by one caller do not
        /// affect another. It holds four unselected buttons, with Ids 0 to 3, all drawn in the same
        /// white, black and gray colors.
        /// </summary>
        public static ObservableCollection<LightButtons> GetBrightnessButtons()
        {
            return new ObservableCollection<LightButtons>
            {
                new LightButtons { Id = 0, Name = AppResources.Off, BgColor = ColorCode.Instance.WhiteColor, TextColor = ColorCode.Instance.BlackColor, BorderColor = ColorCode.Instance.GrayColor, IsSelected = false },
                new LightButtons { Id = 1, Name = AppResources.Dim, BgColor = ColorCode.Instance.WhiteColor, TextColor = ColorCode.Instance.BlackColor, BorderColor = ColorCode.Instance.GrayColor, IsSelected = false },
                new LightButtons { Id = 2, Name = AppResources.Bright, BgColor = ColorCode.Instance.WhiteColor, TextColor = ColorCode.Instance.BlackColor, BorderColor = ColorCode.Instance.GrayColor, IsSelected = false },
                new LightButtons { Id = 3, Name = AppResources.Brightest, BgColor = ColorCode.Instance.WhiteColor, TextColor = ColorCode.Instance.BlackColor ,BorderColor = ColorCode.Instance.GrayColor, IsSelected = false }
            };
        }

        /// <summary>
        /// Does nothing while the floating button has no main view. Any exception is reported to
        /// analytics and not rethrown.
        /// </summary>
        public void ChangeUniversalFabVisibility(bool state)
        {
            try
            {
                if (CoaFloatingactionbutton.Current.MainButtonView == null)
                {
                    return;
                }
                if (state)
                {
                    CoaFloatingactionbutton.Current.Open();
                }
                else
                {
                    CoaFloatingactionbutton.Current.Close();
                }
            }
            catch (Exception e)
            {
                AnalyticsSingleton.GetInstance.Analyze(e);
            }
        }

        /// <summary>
        /// Both indicator methods forward to the platform loading-page service. Calls to show and
        /// hide are expected to come in pairs.
        /// </summary>
        public static void ShowActivityIndicator()
        {
            DependencyService.Get<ILodingPageService>().ShowLoadingPage();
        }

        public static void HideActivityIndicator()
        {
            DependencyService.Get<ILodingPageService>().HideLoadingPage();
        }
    }
}
