/*
 * Wraps each Park and Ride backend endpoint in one async method that builds a URL and hands it to
 * the injected request provider. Each method starts from GlobalSettings.Instance.BaseEndpoint and
 * puts one of the precomputed endpoint paths in the UriBuilder Path. Some methods append query
 * values by string concatenation; others send a model as the POST body. Many GET methods first
 * stamp the shared CurrentTime property with the current local time and send it as the currentTime
 * query value. The provider's result is returned unchanged, and any exception it throws reaches
 * the caller, because nothing here catches.
 */
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using jalvoVan.Core;
using jalvoVan.Core.Base.Services;
using jalvoVan.ParkAndRide.Models;
using jalvoVan.ParkAndRide.Models.Carpool;
using jalvoVan.ParkAndRide.Models.Commute;
using jalvoVan.ParkAndRide.Models.MyCar;
using jalvoVan.ParkAndRide.Models.DeskControl;

namespace jalvoVan.ParkAndRide.Services
{
    /// <summary>
    /// Sends every request through _requestProvider. The only state that changes after construction
    /// is CurrentTime, which the time-stamped methods overwrite on each call.
    /// </summary>
    public class ParkAndRideServices : IParkAndRideServices
    {
        /// <summary>
        /// Set once in the constructor and used by every method. A null provider passed in is
        /// stored as is and only fails at the first call.
        /// </summary>
        private readonly IRequestProvider _requestProvider;
        /// <summary>
        /// These paths are field initializers, so they are read from GlobalURIPath once, when the
        /// instance is built. Changing GlobalURIPath later does not affect an existing instance.
        /// For example, if GlobalURIPath were "api/", this field would hold
        /// "api/createOrEditRegisterCar".
        /// </summary>
        private readonly string CreateOrEditRegisterCar = GlobalSettings.Instance.GlobalURIPath + "createOrEditRegisterCar";
        private readonly string DeleteRegisteredVehicle = GlobalSettings.Instance.GlobalURIPath + "deleteRegisteredVehicle";
        private readonly string GetRegisteredVehicleList= GlobalSettings.Instance.GlobalURIPath + "getRegisteredVehicles";
        private readonly string GetCommuteUserHomeLocation = GlobalSettings.Instance.GlobalURIPath + "getCommuteUserHomeLocation";
        private readonly string GetCommuteUserTravelModes = GlobalSettings.Instance.GlobalURIPath + "getCommuteUserTravelModes";
        private readonly string GetSuggestedRides= GlobalSettings.Instance.GlobalURIPath + "getSuggestedRides";
        private readonly string GetCommuteUserTravelDataForToday = GlobalSettings.Instance.GlobalURIPath + "getCommuteUserTravelData";
        /// <summary>
        /// This path is used with the user value added as an extra path segment, not as a query
        /// value (see GetAllCommuteSettings).
        /// </summary>
        private readonly string GetAllCommuteUserTravelData = GlobalSettings.Instance.GlobalURIPath + "getCommuteUserSettingsListByWwid";
        private readonly string SaveUserCommuteSettings = GlobalSettings.Instance.GlobalURIPath + "saveUserCommuteSettings";
        private readonly string SaveUserHomeLocation = GlobalSettings.Instance.GlobalURIPath + "saveUserHomeLocation";
        private readonly string DeleteCommuteSetting = GlobalSettings.Instance.GlobalURIPath + "deleteCommuteUserSetting";
        private readonly string GetCarpoolLocationUri = GlobalSettings.Instance.GlobalURIPath + "getCommuteUserLocations";
        private readonly string GetCarpoolUserHomeLocation = GlobalSettings.Instance.GlobalURIPath + "getCarpoolUserHomeLocation";
        private readonly string GetAllRideOffers = GlobalSettings.Instance.GlobalURIPath + "manageRideOffers";
        private readonly string GetAllRideRequests = GlobalSettings.Instance.GlobalURIPath + "manageRideRequests";
        private readonly string GetCarpoolAcceptedRides = GlobalSettings.Instance.GlobalURIPath + "getCarpoolAcceptedRides";
        private readonly string GetCarpoolOpenRides = GlobalSettings.Instance.GlobalURIPath + "getCarpoolOpenRideRequests";
        private readonly string GetCarpoolCompletedRides = GlobalSettings.Instance.GlobalURIPath + "getCarpoolCompletedRides";
        /// <summary>
        /// The driver and passenger suggestion paths are alternatives. GetCarpoolAvailableList
        /// picks one of them from its isDriver flag.
        /// </summary>
        private readonly string GetCarpoolDriverList = GlobalSettings.Instance.GlobalURIPath + "getDriverSuggestionsforPassenger";
        private readonly string GetCarpoolPassengerList = GlobalSettings.Instance.GlobalURIPath + "getPassengerSuggestionsforDriver";
        private readonly string SaveCarpoolUserLocation = GlobalSettings.Instance.GlobalURIPath + "saveCarpoolUserHomeLocation";
        private readonly string SaveCarpoolPassengerSettings = GlobalSettings.Instance.GlobalURIPath + "saveCarpoolPassengerSettings";
        private readonly string SaveCarpoolDriverSettings = GlobalSettings.Instance.GlobalURIPath + "saveCarpoolDriverSettings";
        /// <summary>
        /// UpdateCarpoolRideStatus and RejectCarpoolRide are posted with the same
        /// UpdateCarpoolStatusModel type and differ only in the endpoint chosen.
        /// </summary>
        private readonly string UpdateCarpoolRideStatus = GlobalSettings.Instance.GlobalURIPath + "updateCarpoolDailyRideStatus";
        private readonly string RejectCarpoolRide = GlobalSettings.Instance.GlobalURIPath + "updateCarpoolDailyRequestStatus";
        private readonly string RequestCarpoolRide = GlobalSettings.Instance.GlobalURIPath + "requestCarpoolRide";
        private readonly string CarpoolAcceptRideRequest = GlobalSettings.Instance.GlobalURIPath + "acceptRideRequest";
        private readonly string CarpoolLikeRide = GlobalSettings.Instance.GlobalURIPath + "likeCarpoolDailyRide";
        private readonly string CarpoolCommentRide = GlobalSettings.Instance.GlobalURIPath + "commentCarpoolDailyRide";
        private readonly string CarpoolBlockUser = GlobalSettings.Instance.GlobalURIPath + "blockCarpoolUser";
        /// <summary>
        /// The passenger and driver delete paths are alternatives. PostDeleteCarpoolRide picks one
        /// of them from its isDriver flag.
        /// </summary>
        private readonly string DeletePassengerSettings = GlobalSettings.Instance.GlobalURIPath + "deletePassengerSettings";
        private readonly string DeleteDriverSettings = GlobalSettings.Instance.GlobalURIPath + "deleteDriverSettings";
        private readonly string UpdateCarpoolDailyRidePassengerStatus = GlobalSettings.Instance.GlobalURIPath + "updateCarpoolDailyRidePassengerStatus";
        private readonly string UpdateDriverCurrentLocation = GlobalSettings.Instance.GlobalURIPath + "updateDriverCurrentLocation";
        private readonly string ChangeTemperature = GlobalSettings.Instance.GlobalURIPath + "changeTemperature";
        private readonly string GetDeskLocationAPI = GlobalSettings.Instance.GlobalURIPath + "getDeskLocationDetails";
        private readonly string GetWorkspaceEntityDetailsAPI = GlobalSettings.Instance.GlobalURIPath + "getWorkspaceEntityDetails";
        private readonly string GetWorkspaceByEntityType = GlobalSettings.Instance.GlobalURIPath + "getWorkspaceByEntityType";

        /// <summary>
        /// Starts out formatted with DateConstants.DateFormats.FullDateString. Each time-stamped
        /// call then replaces it using ParkAndRideAppData.GetInstance.CurrentTimeDateFormat, so
        /// after the first such call it holds that format. It always holds the value from the most
        /// recent stamping call.
        /// </summary>
        [JsonProperty(PropertyName = "currentTime")]
        public string CurrentTime { get; set; } = DateTime.Now.ToString(DateConstants.DateFormats.FullDateString);
        
        /// <summary>
        /// Only stores the provider. The endpoint paths and the initial CurrentTime have already
        /// been set by the field initializers, which run before this body.
        /// </summary>
        public ParkAndRideServices(IRequestProvider requestProvider)
        {
            _requestProvider = requestProvider;
        }
        /// <summary>
        /// Sends a GET with the caller's value as the wwid query value, and no currentTime stamp. A
        /// null param throws NullReferenceException from ToString before any request is made.
        /// </summary>
        public async Task<GetRegisteredVehiclesModel> GetRegisteredVehicles(string param)
        {
            string uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            { Path = GetRegisteredVehicleList }.ToString() + "?wwid=" + param.ToString();
            var result = await _requestProvider.GetAsync<GetRegisteredVehiclesModel>(uriBuilder);
            return result;
        }
        /// <summary>
        /// Sends the model as the POST body. PostAsync's type argument is inferred from the model,
        /// so the reply is read back as DeleteRegisteredCarModel.
        /// </summary>
        public async Task<DeleteRegisteredCarModel> PostDeleteRegisteredVehicle(DeleteRegisteredCarModel deleteRegisteredCarModel)
        {
            string uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            { Path = DeleteRegisteredVehicle }.ToString();
            var result = await _requestProvider.PostAsync(uriBuilder, deleteRegisteredCarModel);
            return result;
        }
        /// <summary>
        /// The only multipart upload in this class. The car model and the raw image bytes go
        /// together in one request to the create-or-edit endpoint.
        /// </summary>
        public async Task<CreateOrRegisterCarModel> PostRegisterCarAsync(CreateOrRegisterCarModel createOrRegisterCarModel, byte[] imageAsBytes)
        {
            string uri = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            { Path = CreateOrEditRegisterCar }.ToString();
            // The request provider decides how the model and the bytes are laid out in the
            // multipart body. This method only chooses the URL.
            var result = await _requestProvider.PostMultipartAsync(uri, createOrRegisterCarModel,imageAsBytes);

            return result;
        }
        /// <summary>
        /// Sends a GET with three query values: wwid, a fresh currentTime, and
        /// CoreAppData.CountryId. A null param throws before any request is sent.
        /// </summary>
        public async Task<UserLocationsModel> GetCommuteUserLocations(string param)
        {
            // Re-stamped on every call, so the request carries the time at the moment of the call,
            // not the time the service was built.
            CurrentTime = DateTime.Now.ToString(ParkAndRideAppData.GetInstance.CurrentTimeDateFormat);
            // CurrentTime is written and then read back on the same synchronous path, before the
            // first await. The URL therefore holds the value this call just set. The order of the
            // query values is wwid, currentTime, countryId.
            string uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            { Path = GetCommuteUserHomeLocation }.ToString() + "?wwid=" + param.ToString() + "&currentTime=" + CurrentTime + "&countryId=" + CoreAppData.CountryId.ToString();
            var result = await _requestProvider.GetAsync<UserLocationsModel>(uriBuilder);
            return result;
        }

        #region My Commute

        /// <summary>
        /// Takes no user value. The only query value is the freshly stamped currentTime.
        /// </summary>
        public async Task<UserTravelModeModel> GetCommuteUserTravelData()
        {
            CurrentTime = DateTime.Now.ToString(ParkAndRideAppData.GetInstance.CurrentTimeDateFormat);
            string uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            { Path = GetCommuteUserTravelModes }.ToString() + "?currentTime=" + CurrentTime;
            var result = await _requestProvider.GetAsync<UserTravelModeModel>(uriBuilder);
            return result;
        }
        /// <summary>
        /// Despite the Get prefix, this sends a POST. The request object is the body, and the reply
        /// comes back as the same model type.
        /// </summary>
        public async Task<SuggestedRidesModel> GetCommuteSuggestedRides(SuggestedRidesModel suggestedRidesRequestObject)
        {
            string uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            { Path = GetSuggestedRides }.ToString();
            var result = await _requestProvider.PostAsync<SuggestedRidesModel>(uriBuilder, suggestedRidesRequestObject);
            return result;
        }
        /// <summary>
        /// Combines both styles: currentTime goes in the query string, and the data model goes in
        /// the POST body.
        /// </summary>
        public async Task<UserTravelDataModel> GetCommuteSettingsForToday(UserTravelDataModel data)
        {
            CurrentTime = DateTime.Now.ToString(ParkAndRideAppData.GetInstance.CurrentTimeDateFormat);
            string uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            { Path = GetCommuteUserTravelDataForToday }.ToString() + "?currentTime=" + CurrentTime;
            // The type argument is given explicitly here. The reply is read back into a new
            // UserTravelDataModel from the provider.
            var result = await _requestProvider.PostAsync<UserTravelDataModel>(uriBuilder, data);
            return result;
        }
        /// <summary>
        /// Differs from the other GET methods in that param becomes a path segment after a slash.
        /// For example, param "42" gives ".../getCommuteUserSettingsListByWwid/42?currentTime=...".
        /// </summary>
        public async Task<CommuteListModel> GetAllCommuteSettings(string param)
        {
            CurrentTime = DateTime.Now.ToString(ParkAndRideAppData.GetInstance.CurrentTimeDateFormat);
            string uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            { Path = GetAllCommuteUserTravelData }.ToString() + "/" + param.ToString() + "?currentTime=" + CurrentTime;
            var result = await _requestProvider.GetAsync<CommuteListModel>(uriBuilder);
            return result;
        }
        /// <summary>
        /// A plain save: the model is the POST body, with no query values or time stamp.
        /// </summary>
        public async Task<UserCommuteModel> PostUserCommuteSettings(UserCommuteModel userCommuteModel)
        {
            string uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            { Path = SaveUserCommuteSettings }.ToString();
            var result = await _requestProvider.PostAsync<UserCommuteModel>(uriBuilder, userCommuteModel);
            return result;
        }
        /// <summary>
        /// Same pattern as the other save methods. Only the endpoint differs.
        /// </summary>
        public async Task<SaveUserLocationModel> PostUserHomeLocation(SaveUserLocationModel saveUserLocationModel)
        {
            string uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            { Path = SaveUserHomeLocation }.ToString();
            var result = await _requestProvider.PostAsync<SaveUserLocationModel>(uriBuilder, saveUserLocationModel);
            return result;
        }
        /// <summary>
        /// Deletion is sent as a POST with the model body, not as an HTTP DELETE.
        /// </summary>
        public async Task<DeleteCommuteSettingModel> PostDeleteCommuteSetting(DeleteCommuteSettingModel deleteCommuteSettingModel)
        {
            string uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            { Path = DeleteCommuteSetting }.ToString();
            var result = await _requestProvider.PostAsync<DeleteCommuteSettingModel>(uriBuilder, deleteCommuteSettingModel);
            return result;
        }

        #endregion

        #region CarPool

        /// <summary>
        /// Needs no user value. It stamps currentTime and adds CoreAppData.CountryId, so the
        /// location list depends on the current country setting.
        /// </summary>
        public async Task<CarpoolLocationsModel> GetCarpoolLocations()
        {
            CurrentTime = DateTime.Now.ToString(ParkAndRideAppData.GetInstance.CurrentTimeDateFormat);
            string uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            { Path = GetCarpoolLocationUri }.ToString() + "?currentTime=" + CurrentTime + "&countryId=" + CoreAppData.CountryId.ToString();
            var result = await _requestProvider.GetAsync<CarpoolLocationsModel>(uriBuilder);
            return result;
        }

        /// <summary>
        /// Builds the same query shape as GetCommuteUserLocations (wwid, currentTime, countryId)
        /// but uses the carpool home-location endpoint. The reply is read as CarpoolLocationsModel.
        /// </summary>
        public async Task<CarpoolLocationsModel> GetCarpoolUserLocation(string param)
        {
            CurrentTime = DateTime.Now.ToString(ParkAndRideAppData.GetInstance.CurrentTimeDateFormat);
            string uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            { Path = GetCarpoolUserHomeLocation }.ToString() + "?wwid=" + param.ToString() + "&currentTime=" + CurrentTime + "&countryId=" + CoreAppData.CountryId.ToString();
            var result = await _requestProvider.GetAsync<CarpoolLocationsModel>(uriBuilder);
            return result;
        }
        /// <summary>
        /// GET with wwid and a fresh currentTime. The reply is read as RideOfferListModel.
        /// </summary>
        public async Task<RideOfferListModel> GetRideOffers(string param)
        {
            CurrentTime = DateTime.Now.ToString(ParkAndRideAppData.GetInstance.CurrentTimeDateFormat);
            string uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            { Path = GetAllRideOffers }.ToString() + "?wwid=" + param.ToString() + "&currentTime=" + CurrentTime;
            var result = await _requestProvider.GetAsync<RideOfferListModel>(uriBuilder);
            return result;
        }
        /// <summary>
        /// Same shape as GetRideOffers, but uses the ride-requests endpoint and
        /// RideRequestListModel.
        /// </summary>
        public async Task<RideRequestListModel> GetRideRequests(string param)
        {
            CurrentTime = DateTime.Now.ToString(ParkAndRideAppData.GetInstance.CurrentTimeDateFormat);
            string uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            { Path = GetAllRideRequests }.ToString() + "?wwid=" + param.ToString() + "&currentTime=" + CurrentTime;
            var result = await _requestProvider.GetAsync<RideRequestListModel>(uriBuilder);
            return result;
        }

        /// <summary>
        /// Adds travelDate to the query, taken from departDate exactly as the caller formatted it.
        /// A null departDate concatenates as an empty string, leaving "travelDate=" with no value.
        /// </summary>
        public async Task<CarpoolAcceptedModel> GetCarpoolUserCarpoolAcceptedRides(string param, string departDate)
        {
            CurrentTime = DateTime.Now.ToString(ParkAndRideAppData.GetInstance.CurrentTimeDateFormat);
            // The order of the query values is wwid, currentTime, travelDate. A null param throws
            // when ToString is called on it.
            string uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            { Path = GetCarpoolAcceptedRides }.ToString() + "?wwid=" + param.ToString() + "&currentTime=" + CurrentTime + "&travelDate=" + departDate;
            var result = await _requestProvider.GetAsync<CarpoolAcceptedModel>(uriBuilder);
            return result;
        }
        /// <summary>
        /// Same query shape as the accepted-rides call but with the open-ride-requests endpoint, so
        /// both lists can be fetched for one travel date.
        /// </summary>
        public async Task<CarpoolOpenModel> GetCarpoolUserCarpoolOpenRides(string param, string departDate)
        {
            CurrentTime = DateTime.Now.ToString(ParkAndRideAppData.GetInstance.CurrentTimeDateFormat);
            string uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            { Path = GetCarpoolOpenRides }.ToString() + "?wwid=" + param.ToString() + "&currentTime=" + CurrentTime + "&travelDate=" + departDate;
            var result = await _requestProvider.GetAsync<CarpoolOpenModel>(uriBuilder);
            return result;
        }
        /// <summary>
        /// Takes no date. Only wwid and currentTime are sent.
        /// </summary>
        public async Task<CarpoolCompletedModel> GetCarpoolUserCompletedRides(string param)
        {
            CurrentTime = DateTime.Now.ToString(ParkAndRideAppData.GetInstance.CurrentTimeDateFormat);
            string uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            { Path = GetCarpoolCompletedRides }.ToString() + "?wwid=" + param.ToString() + "&currentTime=" + CurrentTime;
            var result = await _requestProvider.GetAsync<CarpoolCompletedModel>(uriBuilder);
            return result;
        }
        /// <summary>
        /// Sends a POST of the filter model to one of two suggestion endpoints chosen by isDriver.
        /// The reply is read back as CarpoolAvailableModel.
        /// </summary>
        public async Task<CarpoolAvailableModel> GetCarpoolAvailableList(CarpoolAvailableModel carpoolAvailableModel, bool isDriver)
        {
            CurrentTime = DateTime.Now.ToString(ParkAndRideAppData.GetInstance.CurrentTimeDateFormat);
            UriBuilder uriBuilder;
            // true selects GetCarpoolDriverList and false selects GetCarpoolPassengerList. The
            // choice changes only the path, never the body.
            if (isDriver)
            {
                uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint) { Path = GetCarpoolDriverList };
            }
            else
            {
                uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint) { Path = GetCarpoolPassengerList };
            }
            string url = uriBuilder.ToString();
            // The type argument is inferred from carpoolAvailableModel, so both branches read the
            // reply into the same model type.
            var result = await _requestProvider.PostAsync(url, carpoolAvailableModel);
            return result;
        }
        /// <summary>
        /// Saves passenger settings as a POST body, with no time stamp.
        /// </summary>
        public async Task<CarpoolPassengerModel> PostPassengerSettings(CarpoolPassengerModel carpoolPassengerModel)
        {
            string uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            { Path = SaveCarpoolPassengerSettings }.ToString();
            var result = await _requestProvider.PostAsync<CarpoolPassengerModel>(uriBuilder, carpoolPassengerModel);
            return result;
        }
        /// <summary>
        /// Saves driver settings. The matching delete is PostDeleteCarpoolRide with isDriver set to
        /// true.
        /// </summary>
        public async Task<CarpoolDriverModel> PostDriverSettings(CarpoolDriverModel carpoolDriverModel)
        {
            string uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            { Path = SaveCarpoolDriverSettings }.ToString();
            var result = await _requestProvider.PostAsync<CarpoolDriverModel>(uriBuilder, carpoolDriverModel);
            return result;
        }
        /// <summary>
        /// Posts to the carpool home-location save endpoint, which is separate from the commute
        /// PostUserHomeLocation endpoint.
        /// </summary>
        public async Task<SaveCarpoolLocationModel> PostSaveUserLocation(SaveCarpoolLocationModel postObj)
        {
            string uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            { Path = SaveCarpoolUserLocation }.ToString();
            var result = await _requestProvider.PostAsync<SaveCarpoolLocationModel>(uriBuilder, postObj);
            return result;
        }
        /// <summary>
        /// Posts a daily ride status update. PostUserRejectCarpoolRide and
        /// PostDailyRidePassengerStatus take the same model type but go to different endpoints.
        /// </summary>
        public async Task<UpdateCarpoolStatusModel> PostUserCarpoolRideStatus(UpdateCarpoolStatusModel model)
        {
            string uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            { Path = UpdateCarpoolRideStatus }.ToString();
            var result = await _requestProvider.PostAsync<UpdateCarpoolStatusModel>(uriBuilder, model);
            return result;
        }
        /// <summary>
        /// Uses the daily request status endpoint. The caller fills the model to express the
        /// rejection.
        /// </summary>
        public async Task<UpdateCarpoolStatusModel> PostUserRejectCarpoolRide(UpdateCarpoolStatusModel model)
        {
            string uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            { Path = RejectCarpoolRide }.ToString();
            var result = await _requestProvider.PostAsync<UpdateCarpoolStatusModel>(uriBuilder, model);
            return result;
        }
        /// <summary>
        /// Creates a ride request from the model and returns the server's reply as
        /// CarpoolRequestModel.
        /// </summary>
        public async Task<CarpoolRequestModel> PostUserRequestCarpoolRide(CarpoolRequestModel model)
        {
            string uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            { Path = RequestCarpoolRide }.ToString();
            var result = await _requestProvider.PostAsync<CarpoolRequestModel>(uriBuilder, model);
            return result;
        }
        /// <summary>
        /// Posts the acceptance model to the accept-ride-request endpoint.
        /// </summary>
        public async Task<AcceptRideRequestModel> PostUserCarpoolAcceptedRide(AcceptRideRequestModel model)
        {
            string uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            { Path = CarpoolAcceptRideRequest }.ToString();
            var result = await _requestProvider.PostAsync<AcceptRideRequestModel>(uriBuilder, model);
            return result;
        }
        /// <summary>
        /// Sends one model type to either the like or the comment endpoint, depending on isLike.
        /// </summary>
        public async Task<UserInteractionModel> PostUserLikeAndCommentStatus(UserInteractionModel model, bool isLike)
        {
            UriBuilder uriBuilder;
            // true posts to the like endpoint and false to the comment endpoint. Nothing else
            // changes between the two branches.
            if (isLike)
            {
                uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint) { Path = CarpoolLikeRide };
            }
            else
            {
                uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint) { Path = CarpoolCommentRide };
            }
            string url = uriBuilder.ToString();
            var result = await _requestProvider.PostAsync<UserInteractionModel>(url, model);
            return result;
        }
        /// <summary>
        /// Posts the block model. The reply is returned without checking it.
        /// </summary>
        public async Task<CarpoolBlockUserModel> PostBlockUser(CarpoolBlockUserModel model)
        {
            string uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            { Path = CarpoolBlockUser }.ToString();
            var result = await _requestProvider.PostAsync<CarpoolBlockUserModel>(uriBuilder, model);
            return result;
        }
        /// <summary>
        /// Removes carpool settings. isDriver true selects DeleteDriverSettings and false selects
        /// DeletePassengerSettings, and the body is the same DeleteRideModel either way.
        /// </summary>
        public async Task<DeleteRideModel> PostDeleteCarpoolRide(DeleteRideModel deleteRideModel, bool isDriver)
        {
            UriBuilder uriBuilder;
            if (isDriver)
            {
                uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
                { Path = DeleteDriverSettings };
            }
            else
            {
                uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
                { Path = DeletePassengerSettings };
            }
            // Both branches leave uriBuilder assigned, so the URL is always built from the
            // endpoint just chosen.
            string url= uriBuilder.ToString();
            var result = await _requestProvider.PostAsync<DeleteRideModel>(url, deleteRideModel);
            return result;
        }
        /// <summary>
        /// Same model as the other status updates, sent to the passenger-status endpoint.
        /// </summary>
        public async Task<UpdateCarpoolStatusModel> PostDailyRidePassengerStatus(UpdateCarpoolStatusModel model)
        {
            string uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            { Path = UpdateCarpoolDailyRidePassengerStatus }.ToString();
            var result = await _requestProvider.PostAsync<UpdateCarpoolStatusModel>(uriBuilder, model);
            return result;
        }
        /// <summary>
        /// Posts the driver's current position. Each call is a single request, and repeating it is
        /// up to the caller.
        /// </summary>
        public async Task<UpdateLiveLocationModel> PostDriverCurrentLocation(UpdateLiveLocationModel model)
        {
            string uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            { Path = UpdateDriverCurrentLocation }.ToString();
            var result = await _requestProvider.PostAsync<UpdateLiveLocationModel>(uriBuilder, model);
            return result;
        }
        #endregion

        #region Desk Control
        /// <summary>
        /// Returns a plain Task and discards whatever PostAsync produces. Callers only learn about
        /// failure through an exception.
        /// </summary>
        public async Task PostTemparature(ChangeTemparatureModel changeTemparatureModel)
        {
            string uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            { Path = ChangeTemperature }.ToString();
            // The model type is inferred from changeTemparatureModel. Because the call is awaited,
            // the returned task completes only after the post does.
            await _requestProvider.PostAsync(uriBuilder, changeTemparatureModel);
        }

        /// <summary>
        /// Does not use BaseEndpoint or UriBuilder. The full URI is taken as is from
        /// GlobalSettings.Instance.OpenWeatherForecastAPI.
        /// </summary>
        public async Task<OpenWeatherForecastModel> OpenWeatherForecastCall()
        {
            // Any query values needed by the forecast service must already be part of this
            // setting, because nothing is appended here.
            string uri = GlobalSettings.Instance.OpenWeatherForecastAPI;
            var result = await _requestProvider.GetAsync<OpenWeatherForecastModel>(uri);
            return result;
        }
        #endregion
        #region Desk Location

        /// <summary>
        /// The email is appended verbatim as the emailId query value. A null email concatenates as
        /// empty, giving "emailId=" with no value.
        /// </summary>
        public async Task<DeskLocationModel> GetDeskLocationDetails(string email)
        {
            // Combines the builder and the query in one expression, giving
            // ".../getDeskLocationDetails?emailId=" followed by the email.
            string uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint) { Path = GetDeskLocationAPI }.ToString() + "?emailId=" + email;
            DeskLocationModel locationModel = await _requestProvider.GetAsync<DeskLocationModel>(uriBuilder);
            return locationModel;
        }
        #endregion
        #region Calendar Composite

        /// <summary>
        /// A GET with no query values. The reply is read as Entity.
        /// </summary>
        public async Task<Entity> GetWorkspaceEntity()
        {
            string uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint) { Path = GetWorkspaceEntityDetailsAPI }.ToString();
            Entity entityModel = await _requestProvider.GetAsync<Entity>(uriBuilder);
            return entityModel;
        }

        /// <summary>
        /// Sends both ids as query values in the order entityId then entityType. Null values
        /// concatenate as empty strings.
        /// </summary>
        public async Task<Entity> GetEntityByWorkspace(string entityID, string entityType)
        {
            UriBuilder uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint) { Path = GetWorkspaceByEntityType };
            // The values are appended after UriBuilder.ToString, so they are not passed through
            // the builder's Query property.
            var url = uriBuilder.ToString() + "?entityId=" + entityID + "&entityType=" + entityType;
            Entity entityModel = await _requestProvider.GetAsync<Entity>(url);
            return entityModel;
        }
        #endregion

    }
}
