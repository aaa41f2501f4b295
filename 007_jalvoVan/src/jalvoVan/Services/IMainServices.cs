using System.Threading.Tasks;
using jalvoVan.Models;

namespace jalvoVan.Services
{
    /// <summary>
    /// I main services.
    /// </summary>
	public interface IMainServices
    {
        /// <summary>
        /// Gets the data.
        /// </summary>
        /// <returns>The data.</returns>
        Task<UserLoginData> GetData();

        /// <summary>
        /// Gets the smart network IP details method.
        /// </summary>
        /// <returns>The smart network IP details method.</returns>
        Task<GetIntelNetworkInfoResponse> GetSmartNetworkIPDetailsMethod();

        /// <summary>
        /// Gets the hamburger menu.
        /// </summary>
        /// <returns>The hamburger menu.</returns>
        Task<GroupList> GetHamburgerMenu(string role);

        /// <summary>
        /// Gets the home screen data.
        /// </summary>
        /// <returns>The home screen data.</returns>
        /// <param name="postObject">Post object.</param>
        Task<DashboardData> GetHomeScreenData(DashboardData postObject);

        /// <summary>
        /// Posts the image data.
        /// </summary>
        /// <returns>The image data.</returns>
        /// <param name="bodyData">Body data.</param>
        /// <param name="imageAsBytes">Image as bytes.</param>
        Task<ImageUploadBody> PostImageData(ImageUploadBody bodyData, byte[] imageAsBytes);

        /// <summary>
        /// Registers the user.
        /// </summary>
        /// <returns>The user.</returns>
        /// <param name="postObject">Post object.</param>
        Task<SsoModel> RegisterUser(SsoModel postObject);

        /// <summary>
        /// Gets the card preferenes.
        /// </summary>
        /// <returns>The card preferenes.</returns>
        /// <param name="wwid">Wwid.</param>
        Task<CardSettingsResponse> GetCardPreferenes(string wwid);

        /// <summary>
        /// Gets the widget preferences.
        /// </summary>
        /// <returns>The widget preferences.</returns>
        /// <param name="wwid">Wwid.</param>
        Task<WidgetSettingsResponse> GetWidgetPreferences(string wwid);

        /// <summary>
        /// Posts the cards preference.
        /// </summary>
        /// <returns>The cards preference.</returns>
        /// <param name="postObj">Post object.</param>
        Task<PostCardSettings> PostCardsPreference(PostCardSettings postObj);

        /// <summary>
        /// Posts the widgets preference.
        /// </summary>
        /// <returns>The widgets preference.</returns>
        /// <param name="postObj">Post object.</param>
        Task<PostWidgetSettings> PostWidgetsPreference(PostWidgetSettings postObj);

        /// <summary>
        /// Posts the disclaimer info.
        /// </summary>
        /// <returns>The disclaimer info.</returns>
        /// <param name="postObj">Post object.</param>
        Task<DisclaimerData> PostDisclaimerInfo(DisclaimerData postObj);

        /// <summary>
        /// Users the exists API.
        /// </summary>
        /// <returns>The exists API.</returns>
        /// <param name="postObject">Post object.</param>
        Task<UserExistsModel> UserExistsApi(UserExistsModel postObject);

        /// <summary>
        /// Authenticates the test user.
        /// </summary>
        /// <returns>The test user.</returns>
        /// <param name="postObject">Post object.</param>
        Task<AuthenticateTestUserModel> AuthenticateTestUser(AuthenticateTestUserModel postObject);

        /// <summary>
        /// Gets the access token method.
        /// </summary>
        /// <returns>The access token method.</returns>
        Task<GetAccessTokenModel> GetAccessTokenMethod();

        /// <summary>
        /// Registers the device.
        /// </summary>
        /// <returns>The device.</returns>
        /// <param name="postObject">Post object.</param>
        Task<UserRegistrationModel> RegisterDevice(UserRegistrationModel postObject);

        /// <summary>
        /// Buildings the location details info.
        /// </summary>
        /// <returns>The location details info.</returns>
        Task<BuildingLocationResponse> BuildingLocationDetailsInfo();
        /// <summary>
        /// Sends the building location update and returns the service's answer as the same model
        /// type.
        /// </summary>
        Task<UpdateBUildingLocationModel> PostBuildingLocation(UpdateBUildingLocationModel data);

        /// <summary>
        /// Gets the notification details.
        /// </summary>
        /// <returns>The notification details.</returns>
        Task<NotificationDetailResponse> GetNotificationDetails();

        /// <summary>
        /// Posts the notification details.
        /// </summary>
        /// <returns>The notification details.</returns>
        /// <param name="postObj">Post object.</param>
        Task<NotificationPost> PostNotificationDetails(NotificationPost postObj);

        /// <summary>
        /// Gets the country list info.
        /// </summary>
        /// <returns>The country list info.</returns>
        Task<CountryListInfo> GetCountryListInfo();

        /// <summary>
        /// Buildings the location details info country based.
        /// </summary>
        /// <returns>The location details info country based.</returns>
        Task<BuildingLocationResponse> BuildingLocationDetailsInfoCountryBased();

        /// <summary>
        /// Posts the app feddback async.
        /// </summary>
        /// <returns>The app feddback async.</returns>
        /// <param name="feedbackModel">The feedback to post.</param>
        /// <param name="imageAsBytes">Image as bytes.</param>
        Task<FeedbackiSmartModel> PostAppFeddbackAsync(FeedbackiSmartModel feedbackModel, byte[] imageAsBytes);

        /// <summary>
        /// Gets the feedback meta.
        /// </summary>
        /// <returns>The feedback meta.</returns>
        /// <param name="api">API.</param>
        Task<GetFeedbackEntityResponse> GetFeedbackMeta(int api);
    }
}
