/*
 * Declares the asynchronous operations for four areas: registered cars, commute settings and
 * locations, carpool rides between drivers and passengers, and desk control (temperature, weather
 * forecast, desk location and workspace entities). Each method returns a Task, so callers await
 * it. Most methods that take a model return a Task of that same model type. The interface imposes
 * no order of calls and holds no shared state.
 */
using System.Threading.Tasks;
using jalvoVan.ParkAndRide.Models;
using jalvoVan.ParkAndRide.Models.Carpool;
using jalvoVan.ParkAndRide.Models.Commute;
using jalvoVan.ParkAndRide.Models.DeskControl;
using jalvoVan.ParkAndRide.Models.MyCar;

namespace jalvoVan.ParkAndRide.Services
{
    /// <summary>
    /// Este <see cref="IParkAndRideServices"/> esta dedicado a redefinir todos los 
    /// endpoints y metodos a utilizar en este modulo
    /// </summary>
    public interface IParkAndRideServices
    {
        //-->Start MyCar Endpoints
        Task<CreateOrRegisterCarModel> PostRegisterCarAsync(CreateOrRegisterCarModel createOrRegisterCarModel, byte[] imageAsBytes);

        Task<DeleteRegisteredCarModel> PostDeleteRegisteredVehicle(DeleteRegisteredCarModel deleteRegisteredCarModel);

        Task<GetRegisteredVehiclesModel> GetRegisteredVehicles(string param);
        //-->End MyCar Endpoints

        //-->Start Commute Endpoints
        Task<UserLocationsModel> GetCommuteUserLocations(string param = null);

        /// <summary>
        /// Takes no arguments, so nothing in the call says whose travel data is returned.
        /// </summary>
        Task<UserTravelModeModel> GetCommuteUserTravelData();

        /// <summary>
        /// The request and the result share one model type, so the caller fills in a
        /// SuggestedRidesModel and gets back a model of the same shape.
        /// </summary>
        Task<SuggestedRidesModel> GetCommuteSuggestedRides(SuggestedRidesModel suggestedRidesRequestObject);

        Task<UserTravelDataModel> GetCommuteSettingsForToday(UserTravelDataModel data);

        Task<CommuteListModel> GetAllCommuteSettings(string param);

        Task<UserCommuteModel> PostUserCommuteSettings(UserCommuteModel userCommuteModel);

        Task<SaveUserLocationModel> PostUserHomeLocation(SaveUserLocationModel saveUserLocationModel);

        Task<DeleteCommuteSettingModel> PostDeleteCommuteSetting(DeleteCommuteSettingModel deleteCommuteSettingModel);
        //-->End Commute Endpoints


        //-->Start Carpool Endpoints

        Task<CarpoolLocationsModel> GetCarpoolLocations();

        Task<SaveCarpoolLocationModel> PostSaveUserLocation(SaveCarpoolLocationModel postObj);

        Task<CarpoolLocationsModel> GetCarpoolUserLocation(string param);

        Task<CarpoolPassengerModel> PostPassengerSettings(CarpoolPassengerModel carpoolPassengerModel);

        Task<CarpoolDriverModel> PostDriverSettings(CarpoolDriverModel carpoolDriverModel);

        Task<RideOfferListModel> GetRideOffers(string param);

        Task<RideRequestListModel> GetRideRequests(string param);

        /// <summary>
        /// The depart date is passed as a plain string, so its format is set by the implementation
        /// rather than by this signature.
        /// </summary>
        Task<CarpoolAcceptedModel> GetCarpoolUserCarpoolAcceptedRides(string param, string departDate);

        Task<CarpoolOpenModel> GetCarpoolUserCarpoolOpenRides(string param, string departDate);

        Task<CarpoolCompletedModel> GetCarpoolUserCompletedRides(string param);

        /// <summary>
        /// Apart from the model, the isDriver flag is the only input, so one method serves both the
        /// driver and the passenger role.
        /// </summary>
        Task<CarpoolAvailableModel> GetCarpoolAvailableList(CarpoolAvailableModel carpoolAvailableModel, bool isDriver);

        Task<UpdateCarpoolStatusModel> PostUserCarpoolRideStatus(UpdateCarpoolStatusModel model);
        /// <summary>
        /// Has the same signature as the status update above, so the method name alone tells the
        /// two operations apart.
        /// </summary>
        Task<UpdateCarpoolStatusModel> PostUserRejectCarpoolRide(UpdateCarpoolStatusModel model);
        Task<CarpoolRequestModel> PostUserRequestCarpoolRide(CarpoolRequestModel model);
        
        Task<AcceptRideRequestModel> PostUserCarpoolAcceptedRide(AcceptRideRequestModel model);

        /// <summary>
        /// The isLike flag chooses between the two interactions carried by the same
        /// UserInteractionModel.
        /// </summary>
        Task<UserInteractionModel> PostUserLikeAndCommentStatus(UserInteractionModel model, bool isLike);

        Task<CarpoolBlockUserModel> PostBlockUser(CarpoolBlockUserModel model);

        /// <summary>
        /// The isDriver flag works as it does for the available list, letting one method delete a
        /// ride from either role.
        /// </summary>
        Task<DeleteRideModel> PostDeleteCarpoolRide(DeleteRideModel deleteRideModel, bool isDriver);

        Task<UpdateCarpoolStatusModel> PostDailyRidePassengerStatus(UpdateCarpoolStatusModel model);

        Task<UpdateLiveLocationModel> PostDriverCurrentLocation(UpdateLiveLocationModel model);

        //-->End Carpool Endpoints


        //-->Start Desk Control Module

        Task PostTemparature(ChangeTemparatureModel changeTemparatureModel);

        /// <summary>
        /// The forecast call takes no location, so whatever it is queried for comes from outside
        /// this signature.
        /// </summary>
        Task<OpenWeatherForecastModel> OpenWeatherForecastCall();

        Task<DeskLocationModel> GetDeskLocationDetails(string email);

        Task<Entity> GetWorkspaceEntity();

        /// <summary>
        /// Unlike GetWorkspaceEntity, which takes no arguments, this call picks the entity by an ID
        /// and a type, both passed as strings.
        /// </summary>
        Task<Entity> GetEntityByWorkspace(string entityID, string entityType);
        //-->End Desk Control Module
    }
}
