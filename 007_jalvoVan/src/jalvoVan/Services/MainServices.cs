/*
 * Puts each backend call the app makes behind one async method. Each method builds a URL from the
 * base endpoint, a path prefix from GlobalSettings and a per-call segment, and adds query values
 * read from AppData or CoreAppData. It then passes the URL, along with any body or image bytes, to
 * the injected IRequestProvider and returns whatever that provider gives back. The endpoint
 * strings are computed once, when the instance is created. Only the home screen call does more
 * than build and forward: on success it records the user's active flag, and on a null reply it
 * starts re-authentication before returning null.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using jalvoVan.Core;
using jalvoVan.Core.Authentication;
using jalvoVan.Core.Base.Services;
using jalvoVan.Core.Services;
using jalvoVan.Models;
using Xamarin.Essentials;
using Xamarin.Forms;


namespace jalvoVan.Services
{
    public class MainServices : IMainServices
    {
        /// <summary>
        /// Every request is sent through this provider; the methods below only build the URL and
        /// pass the body along.
        /// </summary>
        private readonly IRequestProvider _requestProvider;
        /// <summary>
        /// Each endpoint is the GlobalURIPath prefix plus a segment, read once when the instance is
        /// built, so a later change to GlobalSettings doesn't reach an existing instance. The
        /// trailing slash here lets GetData append the user id as the last path segment.
        /// </summary>
        public string UserLogin { get; set; } = GlobalSettings.Instance.GlobalURIPath + "getUserInfo/";
        public string HomeScreenInfo { get; set; } = GlobalSettings.Instance.GlobalURIPath + "mobileHomeScreenInfo?wwid=";
        public string UploadAvatar { get; set; } = GlobalSettings.Instance.GlobalURIPath + "uploadAvatar";
        public string FeaturedHomeScreenInfo { get; set; } = GlobalSettings.Instance.GlobalURIPath + "mobileHomeScreenInfo";
        public string HamburgerMenuAPI { get; set; } = GlobalSettings.Instance.GlobalURIPath + "hembergerMenuData";
        public string RegisterUserAPI { get; set; } = GlobalSettings.Instance.GlobalURIPath + "registerUser";
        /// <summary>
        /// This endpoint and the user existence, test user and access token endpoints below use
        /// GlobalURIPathOpen instead of GlobalURIPath.
        /// </summary>
        public string PostLogInfo { get; set; } = GlobalSettings.Instance.GlobalURIPathOpen + "insertMobileLogs";
        public string CardSettingsAPI { get; set; } = GlobalSettings.Instance.GlobalURIPath + "cardSettings";
        public string WidgetSettingsAPI { get; set; } = GlobalSettings.Instance.GlobalURIPath + "widgetSettings";
        public string SaveCardSettingsAPI { get; set; } = GlobalSettings.Instance.GlobalURIPath + "saveCardSettings";
        public string SaveWidgetSettingsAPI { get; set; } = GlobalSettings.Instance.GlobalURIPath + "saveWidgetSettings";
        public string GetSmartNetworkIPDetails { get; set; } = GlobalSettings.Instance.GlobalURIPath + "getSmartNetworkIPDetails";
        public string TermsAndPrivacy { get; set; } = GlobalSettings.Instance.GlobalURIPath + "termsAndPrivacy";
        public string BuildingList { get; set; } = GlobalSettings.Instance.GlobalURIPath + "getBuildingListByWwid";
        public string BuildingListCountry { get; set; } = GlobalSettings.Instance.GlobalURIPath + "getBuildingListByCountry";
        public string GetCountryList { get; set; } = GlobalSettings.Instance.GlobalURIPath + "getCountryList";
        public string UpdateBaseLocationForUser { get; set; } = GlobalSettings.Instance.GlobalURIPath + "updateLastAccessedLocation";
        public string IsUserExistAPI { get; set; } = GlobalSettings.Instance.GlobalURIPathOpen + "isUserExist";
        public string AuthenticateTestUserAPI { get; set; } = GlobalSettings.Instance.GlobalURIPathOpen + "authenticateTestUser";
        public string GetAccessTokenApi { get; set; } = GlobalSettings.Instance.GlobalURIPathOpen + "getNewAccessToken";
        public string RegisterDeviceInfoAPI { get; set; } = GlobalSettings.Instance.GlobalURIPath + "registerUserDeviceInfo";
        /// <summary>
        /// The endpoints from here on are get-only, so they can't be reassigned after construction,
        /// unlike the settable ones above.
        /// </summary>
        public string NotificationDetailsAPI { get; } = GlobalSettings.Instance.GlobalURIPath + "notificationDetails";
        public string SaveUserNotificationMappingAPI { get; } = GlobalSettings.Instance.GlobalURIPath + "saveUserNotificationMapping";
        public string SaveAppfeedback { get; } = GlobalSettings.Instance.GlobalURIPath + "saveAppfeedback";
        public string GetAppFeatureAPI { get; } = GlobalSettings.Instance.GlobalURIPath + "getAppFeature";
        public string GetFeedbackTypeAPI { get; } = GlobalSettings.Instance.GlobalURIPath + "getFeedbackType";
        public MainServices(IRequestProvider requestProvider)
        {
            _requestProvider = requestProvider;
        }

        public async Task<UserLoginData> GetData()
        {
            // Setting Path on UriBuilder replaces any path in BaseEndpoint, so the endpoint string
            // must carry the full path. The user id is then appended as text: a path ending in
            // getUserInfo/ and an id of u1 give .../getUserInfo/u1.
            string uri = new UriBuilder(GlobalSettings.Instance.BaseEndpoint) { Path = UserLogin }.ToString() + AppData.UserID;
            return await _requestProvider.GetAsync<UserLoginData>(uri);
        }
        public async Task<GetAccessTokenModel> GetAccessTokenMethod()
        {
            string uri = new UriBuilder(GlobalSettings.Instance.BaseEndpoint) { Path = GetAccessTokenApi }.ToString();

            return await _requestProvider.GetAsync<GetAccessTokenModel>(uri);

        }
        public async Task<GetIntelNetworkInfoResponse> GetSmartNetworkIPDetailsMethod()
        {
            // Interpolating the UriBuilder calls its ToString, which gives the same URL shape as
            // the other methods.
            string uri = $"{new UriBuilder(GlobalSettings.Instance.BaseEndpoint) { Path = GetSmartNetworkIPDetails }}";

            return await _requestProvider.GetAsync<GetIntelNetworkInfoResponse>(uri);

        }
        public async Task<GroupList> GetHamburgerMenu(string role)
        {
            UriBuilder uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint) { Path = HamburgerMenuAPI };
            // Query values are appended as plain text. role must not be null because Trim is
            // called on it, and Trim removes only outer whitespace.
            var uri = uriBuilder.ToString() + "?role=" + role.Trim() + "&wwid=" + AppData.UserID + "&userVersion=" + CoreAppData.BuildVersion + "&buildingId=" + CoreAppData.BuildingId;
            return await _requestProvider.GetAsync<GroupList>(uri);
        }
        public async Task<DashboardData> GetHomeScreenData(DashboardData postObject)
        {
            string uri;
            // Unlike the other methods, this one joins BaseEndpoint and the path as plain strings,
            // so the form of BaseEndpoint decides whether a slash separates them. Outside global
            // mode the query holds only the time and building; in global mode tenantId is added as
            // well.
            if(!GlobalSettings.Instance.iSGlobal)
            {
                // currentTime is the local device time in the FullDateString format.
                uri = $"{GlobalSettings.Instance.BaseEndpoint}{FeaturedHomeScreenInfo}?currentTime={DateTime.Now.ToString(DateConstants.DateFormats.FullDateString)}&buildingId={CoreAppData.BuildingId}";
            }
            else
            {
                uri = $"{GlobalSettings.Instance.BaseEndpoint}{FeaturedHomeScreenInfo}?currentTime={DateTime.Now.ToString(DateConstants.DateFormats.FullDateString)}&buildingId={CoreAppData.BuildingId}&tenantId={CoreAppData.TenantId}";
            }

            DashboardData dashboardData = await _requestProvider.PostAsync<DashboardData>(uri, postObject);

            if (dashboardData != null)
            {
                // Records the server's active flag globally before handing the data back.
                AppData.IsActiveUser = dashboardData.IsActive;
                return dashboardData;
            }
            else 
            {
                // A null reply triggers re-authentication when an AccessAuthToken preference is
                // stored, but never on UWP. IsManaged chooses between the managed and the
                // unmanaged flow.
                if (Device.RuntimePlatform != "UWP" && Preferences.ContainsKey("AccessAuthToken"))
                {
                    if (CoreAppData.IsManaged)
                    {
                        await DependencyService.Get<IAuth>().AuthenticationCall();
                    }
                    else
                    {
                        await DependencyService.Get<IAuth>().UnManagedAuthenticationCall();
                    }
                }
                // Returns null even after re-authenticating; this method doesn't retry, so the
                // caller must call again to get data.
                return null;
            }

        }
        public async Task<ImageUploadBody> PostImageData(ImageUploadBody bodyData, byte[] imageAsBytes)
        {
            var uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint) { Path = UploadAvatar };
            // The tenant id goes into the query string, while the body fields and image bytes go
            // to the multipart call.
            var uri = uriBuilder.ToString() + "?tenantId=" + CoreAppData.TenantId;
            return await _requestProvider.PostMultipartAsync<ImageUploadBody>(uri, bodyData, imageAsBytes);
        }
        public async Task<SsoModel> RegisterUser(SsoModel postObject)
        {
            string uri = new UriBuilder(GlobalSettings.Instance.BaseEndpoint) { Path = RegisterUserAPI }.ToString();
            return await _requestProvider.PostAsync<SsoModel>(uri, postObject);
        }
        public async Task<AuthenticateTestUserModel> AuthenticateTestUser(AuthenticateTestUserModel postObject)
        {
            string uri = new UriBuilder(GlobalSettings.Instance.BaseEndpoint) { Path = AuthenticateTestUserAPI }.ToString();
            return await _requestProvider.PostAsync<AuthenticateTestUserModel>(uri, postObject);
        }
        public async Task<UserExistsModel> UserExistsApi(UserExistsModel postObject)
        {
            string uri = new UriBuilder(GlobalSettings.Instance.BaseEndpoint) { Path = IsUserExistAPI }.ToString();
            return await _requestProvider.PostAsync<UserExistsModel>(uri, postObject);
        }
        public async Task<CardSettingsResponse> GetCardPreferenes(string wwid)
        {
            var uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint) { Path = CardSettingsAPI };
            // The wwid comes from the caller here, while the building id is read from CoreAppData;
            // the widget call below follows the same pattern.
            var uri = uriBuilder.ToString() + "?wwid=" + wwid + "&buildingId=" + CoreAppData.BuildingId;
            return await _requestProvider.GetAsync<CardSettingsResponse>(uri);
        }
        public async Task<WidgetSettingsResponse> GetWidgetPreferences(string wwid)
        {
            var uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint) { Path = WidgetSettingsAPI };
            var uri = uriBuilder.ToString() + "?wwid=" + wwid + "&buildingId=" + CoreAppData.BuildingId;
            return await _requestProvider.GetAsync<WidgetSettingsResponse>(uri);
        }
        public async Task<PostCardSettings> PostCardsPreference(PostCardSettings postObj)
        {
            var uri = new UriBuilder(GlobalSettings.Instance.BaseEndpoint) { Path = SaveCardSettingsAPI }.ToString();
            // Both save calls post the settings object and read the reply back as the same type,
            // whose wwid defaults from AppData.UserID.
            return await _requestProvider.PostAsync<PostCardSettings>(uri, postObj);
        }
        public async Task<PostWidgetSettings> PostWidgetsPreference(PostWidgetSettings postObj)
        {
            var uri = new UriBuilder(GlobalSettings.Instance.BaseEndpoint) { Path = SaveWidgetSettingsAPI }.ToString();
            return await _requestProvider.PostAsync<PostWidgetSettings>(uri, postObj);
        }
        public async Task<DisclaimerData> PostDisclaimerInfo(DisclaimerData postObj)
        {
            string uri = new UriBuilder(GlobalSettings.Instance.BaseEndpoint) { Path = TermsAndPrivacy }.ToString();
            return await _requestProvider.PostAsync<DisclaimerData>(uri, postObj);
        }
        public async Task<UpdateBUildingLocationModel> PostBuildingLocation(UpdateBUildingLocationModel data)
        {
            string uri = new UriBuilder(GlobalSettings.Instance.BaseEndpoint) { Path = UpdateBaseLocationForUser }.ToString();
            return await _requestProvider.PostAsync<UpdateBUildingLocationModel>(uri, data);
        }
        public async Task<BuildingLocationResponse> BuildingLocationDetailsInfo()
        {
            var uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint) { Path = BuildingList };
            // The tenant id is fixed at 1 and the user id comes from CoreAppData.UserID, whereas
            // GetData and the notification call use AppData.UserID.
            var uri = uriBuilder.ToString() + "?tenantId=1&wwid=" + CoreAppData.UserID;
            return await _requestProvider.GetAsync<BuildingLocationResponse>(uri);
        }
        public async Task<BuildingLocationResponse> BuildingLocationDetailsInfoCountryBased()
        {
            var uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint) { Path = BuildingListCountry };
            // Same fixed tenant id, but the buildings are filtered by CoreAppData.CountryId
            // instead of by user.
            var uri = uriBuilder.ToString() + "?tenantId=1&countryId=" + CoreAppData.CountryId;
            return await _requestProvider.GetAsync<BuildingLocationResponse>(uri);
        }
        public async Task<CountryListInfo> GetCountryListInfo()
        {
            var uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint) { Path = GetCountryList };
            // The only query value sent is the local device time in FullDateString format.
            var uri = uriBuilder.ToString() + "?currentTime=" + DateTime.Now.ToString(DateConstants.DateFormats.FullDateString);
            return await _requestProvider.GetAsync<CountryListInfo>(uri);
        }
        public async Task<UserRegistrationModel> RegisterDevice(UserRegistrationModel postObject)
        {
            string uri = new UriBuilder(GlobalSettings.Instance.BaseEndpoint) { Path = RegisterDeviceInfoAPI }.ToString();
            return await _requestProvider.PostAsync<UserRegistrationModel>(uri, postObject);
        }
        public async Task<NotificationDetailResponse> GetNotificationDetails()
        {
            var uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint) { Path = NotificationDetailsAPI };
            var uri = uriBuilder.ToString() + "?buildingId=" + CoreAppData.BuildingId + "&wwid=" + AppData.UserID;
            return await _requestProvider.GetAsync<NotificationDetailResponse>(uri);
        }
        public async Task<NotificationPost> PostNotificationDetails(NotificationPost postObj)
        {
            var uri = new UriBuilder(GlobalSettings.Instance.BaseEndpoint) { Path = SaveUserNotificationMappingAPI }.ToString();
            return await _requestProvider.PostAsync<NotificationPost>(uri, postObj);
        }
        public async Task<FeedbackiSmartModel> PostAppFeddbackAsync(FeedbackiSmartModel feedbackModel, byte[] imageAsBytes)
        {
            var uri = new UriBuilder(GlobalSettings.Instance.BaseEndpoint) { Path = SaveAppfeedback }.ToString();
            // Sends the feedback fields and the image bytes as one multipart request and returns
            // the reply as the same model type.
            return await _requestProvider.PostMultipartAsync<FeedbackiSmartModel>(uri, feedbackModel, imageAsBytes);
        }

        /// <summary>
        /// Picks the lookup endpoint by number: 1 selects the feedback type list and any other
        /// value selects the app feature list. For example, 1 gives
        /// .../getFeedbackType?isMobile=true and 0 gives .../getAppFeature?isMobile=true.
        /// </summary>
        public async Task<GetFeedbackEntityResponse> GetFeedbackMeta(int api)
        {
            var url = GetAppFeatureAPI;
            if (api == 1)  // GetFeedbackType 
            {
                url = GetFeedbackTypeAPI;
            }

            var uri= new UriBuilder(GlobalSettings.Instance.BaseEndpoint) { Path = url }.ToString()  + "?isMobile=true";
            return await _requestProvider.GetAsync<GetFeedbackEntityResponse>(uri);
        }
    }
}
