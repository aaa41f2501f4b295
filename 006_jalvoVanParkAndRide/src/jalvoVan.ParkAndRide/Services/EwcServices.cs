/*
 * Wraps the HTTP calls for desk environment control and favourite desks. Each method builds an
 * absolute URL from GlobalSettings.Instance.BaseEndpoint plus a stored path, then hands it to the
 * injected IRequestProvider for a GET or a POST and returns the deserialized model. Read calls add
 * query values taken from CoreAppData or from their arguments. Write calls send the caller's model
 * as the POST body and expect the same type back. The weather call instead uses a full URL from
 * settings.
 */
using System.Threading.Tasks;
using jalvoVan.Core;
using jalvoVan.Core.Base.Services;
using jalvoVan.ParkAndRide.Models.DeskControl;

namespace jalvoVan.ParkAndRide.Services
{
    public class EwcServices : IEwcServices
    {
        private readonly IRequestProvider _requestProvider;
        /// <summary>
        /// Endpoint paths are field initializers, so each is read from GlobalURIPath once, when the
        /// service is created. Later changes to that setting do not reach an existing instance.
        /// Each value is used as UriBuilder.Path, not as a full URL.
        /// </summary>
        private readonly string GetDeskLocationDetailsForEWCAPI = GlobalSettings.Instance.GlobalURIPath + "getDeskLocationDetailsForEWC";
        private readonly string ChangeTemperatureForEWCAPI = GlobalSettings.Instance.GlobalURIPath + "v2/changeTemperatureForEWC";
        private readonly string ChangeLighteLevelForEWCAPI = GlobalSettings.Instance.GlobalURIPath + "v2/changeLighteLevelForEWC";
        private readonly string changeLighteColorLevelForEWCAPI = GlobalSettings.Instance.GlobalURIPath + "v2/changeLighteColorLevelForEWC";
        private readonly string GetWorkspaceEntityDetailsAPI = GlobalSettings.Instance.GlobalURIPath + "getWorkspaceEntityDetails";
        private readonly string GetWorkspaceByEntityType = GlobalSettings.Instance.GlobalURIPath + "getWorkspaceByEntityType";
        private readonly string GetExtendedDeskLocationDetailsForEWC = GlobalSettings.Instance.GlobalURIPath + "getExtendedDeskLocationDetailsForEWC";
        private readonly string DeleteFavoriteDeskLocationAPI = GlobalSettings.Instance.GlobalURIPath + "deleteFavoriteDeskLocation";
        private readonly string updateDefaultDeskLocationAPI = GlobalSettings.Instance.GlobalURIPath + "updateDefaultDeskLocation";
        private readonly string SaveFavoriteDeskLocationAPI = GlobalSettings.Instance.GlobalURIPath + "saveFavoriteDeskLocation";

        #region Constructor

        public EwcServices(IRequestProvider requestProvider)
        {
            _requestProvider = requestProvider;
        }

        #endregion

        public async Task<EwcMeta> GetDeskDetails()
        {
            // UriBuilder keeps the scheme, host and port from BaseEndpoint and replaces only the
            // path. ToString therefore yields the base host plus the endpoint path, and the query
            // string is appended to that.
            var uriBuilder = new System.UriBuilder(GlobalSettings.Instance.BaseEndpoint);
            uriBuilder.Path = GetDeskLocationDetailsForEWCAPI;
            // The email value is read from CoreAppData at call time, so it reflects whichever user
            // is stored when the request runs.
            var uri = uriBuilder.ToString() + "?emailId=" + CoreAppData.EmailId;
            return await _requestProvider.GetAsync<EwcMeta>(uri);
        }

        public async Task<EwcPostModel> Change(EwcType type, EwcPostModel postObj)
        {
            // Temperature is the fallback: any EwcType other than LightLevel or LightColor posts
            // to the temperature endpoint.
            string api = ChangeTemperatureForEWCAPI;
            if (type == EwcType.LightLevel)
            {
                api = ChangeLighteLevelForEWCAPI;
            }
            else if (type == EwcType.LightColor)
            {
                api = changeLighteColorLevelForEWCAPI;
            }
            var uriBuilder = new System.UriBuilder(GlobalSettings.Instance.BaseEndpoint);
            uriBuilder.Path =api;
            var uri = uriBuilder.ToString();
            // The same model type is posted and expected back, so the caller receives the server's
            // reply in the shape it sent.
            return await _requestProvider.PostAsync<EwcPostModel>(uri, postObj);
        }

        public async Task<Entity> GetWorkspaceEntity()
        {
            var uriBuilder = new System.UriBuilder(GlobalSettings.Instance.BaseEndpoint);
            uriBuilder.Path = GetWorkspaceEntityDetailsAPI;
            var uri = uriBuilder.ToString();
            return await _requestProvider.GetAsync<Entity>(uri);
        }
        public async Task<Entity> GetEntityByWorkspace(string entityID,string entityType)
        {
            var uriBuilder = new System.UriBuilder(GlobalSettings.Instance.BaseEndpoint);
            uriBuilder.Path = GetWorkspaceByEntityType;
            // Both arguments are concatenated straight into the query; for example, entityID "12"
            // and entityType "Room" give ...?entityId=12&entityType=Room.
            var uri = uriBuilder.ToString()+ "?entityId="+entityID+ "&entityType="+entityType;
            return await _requestProvider.GetAsync<Entity>(uri);
        }

        public async Task<OpenWeatherForecastModel> OpenWeatherForecastCall()
        {
            // The full URL comes directly from settings and does not pass through BaseEndpoint or
            // GlobalURIPath.
            string uri = GlobalSettings.Instance.OpenWeatherForecastAPI;
            return await _requestProvider.GetAsync<OpenWeatherForecastModel>(uri);
        }

        public async Task<EwcMeta> GetExtendedDeskDetails()
        {
            var uriBuilder = new System.UriBuilder(GlobalSettings.Instance.BaseEndpoint);
            uriBuilder.Path = GetExtendedDeskLocationDetailsForEWC;

            // Same request as GetDeskDetails, but the lookup is also scoped by the stored building
            // ID.
            var uri = uriBuilder.ToString() + "?emailId=" + CoreAppData.EmailId + "&buildingId="+CoreAppData.BuildingId;
            return await _requestProvider.GetAsync<EwcMeta>(uri);
        }

        public async Task<DeskMap> DeleteFavoriteDeskLocation(DeskMap obj)
        {
            var uriBuilder = new System.UriBuilder(GlobalSettings.Instance.BaseEndpoint);
            uriBuilder.Path = DeleteFavoriteDeskLocationAPI;
            var uri = uriBuilder.ToString();            
            // Deletion is sent as a POST carrying the DeskMap body, not as an HTTP DELETE.
            return await _requestProvider.PostAsync<DeskMap>(uri, obj);
        }

        public async Task<FavDeskWrap> UpdateDefaultDeskLocation(FavDeskWrap obj)
        {
            var uriBuilder = new System.UriBuilder(GlobalSettings.Instance.BaseEndpoint);
            uriBuilder.Path = updateDefaultDeskLocationAPI;
            var uri = uriBuilder.ToString();
            return await _requestProvider.PostAsync<FavDeskWrap>(uri, obj);
        }

        public async Task<FavDeskPost> SaveFavoriteDeskLocation(FavDeskPost obj)
        {
            var uriBuilder = new System.UriBuilder(GlobalSettings.Instance.BaseEndpoint);
            uriBuilder.Path = SaveFavoriteDeskLocationAPI;
            var uri = uriBuilder.ToString();
            return await _requestProvider.PostAsync<FavDeskPost>(uri, obj);
        }
    }
}
