/*
 * Builds URLs for room control calls and sends them through the injected IRequestProvider. The
 * calls cover floor and meeting-room lists, BMS air conditioning on/off, fan speed, set point and
 * lighting levels. Each method joins GlobalSettings.Instance.BaseEndpoint with a path held in a
 * field, then appends a query string. GET calls read the building, and usually the room, from
 * shared app data. POST calls send a caller-supplied model and add only the current time. Only the
 * two list methods catch exceptions, report them to analytics and return null; every other method
 * lets failures reach the caller.
 */
using jalvoVan.Bulletin.RoomControl.Models;
using jalvoVan.Core;
using jalvoVan.Core.Base.Services;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.DateConstants;
using jalvoVan.Core.Models;
using System;
using System.Threading.Tasks;

namespace jalvoVan.Bulletin.Services
{
    public class RoomControlServices : IRoomControlServices
    {
        private readonly IRequestProvider _requestProvider;
        /// <summary>
        /// Field initializers run when the service is constructed, so these paths capture the
        /// GlobalSettings values of that moment; the first two use GlobalURIPathMaps, the rest
        /// GlobalURIPath.
        /// </summary>
        readonly string GetFloorlistApi = GlobalSettings.Instance.GlobalURIPathMaps + "getFloorMap";
        readonly string MeetingRoomsListApi = GlobalSettings.Instance.GlobalURIPathMaps + "floordetails/getMeetingRoomStatus";
        readonly string SetBMSValueApi = GlobalSettings.Instance.GlobalURIPath + "setBMSValueForMultiBuilding";
        readonly string SetBMSFanSpeedValue = GlobalSettings.Instance.GlobalURIPath + "setBMSFanSpeedValueForMultiBuilding";
        readonly string SetBMSSetPointValue = GlobalSettings.Instance.GlobalURIPath + "setBMSSetPointValueForMultiBuilding";
        readonly string GetRoomFcOnOffStatus = GlobalSettings.Instance.GlobalURIPath + "getBMSValueForMultiBuilding";
        readonly string GetRoomFanSpeedStatus = GlobalSettings.Instance.GlobalURIPath + "getRoomFanSpeedStatusForMultiBuilding";
        readonly string GetBMSPointValueForMultiBuilding = GlobalSettings.Instance.GlobalURIPath + "getBMSPointValueForMultiBuilding";
        readonly string GetCurrentEnlightedRoomLightLevel = GlobalSettings.Instance.GlobalURIPath + "getCurrentEnlightedRoomLightLevel";
        readonly string GetEnlightedRoomDetails = GlobalSettings.Instance.GlobalURIPath + "getEnlightedRoomDetails";
        readonly string SetEnlightedValue = GlobalSettings.Instance.GlobalURIPath + "setEnlightedValue";
        readonly string SetBMSLightValue = GlobalSettings.Instance.GlobalURIPath + "setBMSLightingValueForMultiBuilding";
        readonly string GetCurrentBMSRoomLightLevel = GlobalSettings.Instance.GlobalURIPath+ "getBMSLightingValueForMultiBuilding";
        /// <summary>
        /// Added between the path and the query by the three BMS status reads, giving URLs of the
        /// form .../getBMSValueForMultiBuilding/?roomName=...; no other method uses it.
        /// </summary>
        readonly string pathString = "/";

        public RoomControlServices(IRequestProvider requestProvider)
        {
            _requestProvider = requestProvider;
        }

        public async Task<FloorWiseRoomDetailsList> GetFloorWiseMeetingRoomsListasync()
        {
            // UriBuilder.ToString yields scheme, host, port and path; the query is then attached
            // by plain string concatenation, so values go into the URL as they are.
            UriBuilder uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = MeetingRoomsListApi
            };
            // capacity=-111 and type=conference are fixed values; floorno is the floor picked in
            // FloorAndRoomPicker, or 1111 right after RoomControlTabbedPage resets it.
            var urlLink = uriBuilder.ToString() + "?buildingId=" + CoreAppData.BuildingId+ "&capacity=-111&type=conference&floorno=" + BulletinAppData.GetInstance.FloorNo;
            try
            {
                return await _requestProvider.GetAsync<FloorWiseRoomDetailsList>(urlLink);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
                return null;
            }
        }

        public async Task<FloorDetailsList> GetFloorListData()
        {
            UriBuilder uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = GetFloorlistApi
            };
            // wwid carries CoreAppData.UserID alongside the building, so the floor list request is
            // made per user.
            var urlLink =  uriBuilder.ToString() + "?buildingId=" + CoreAppData.BuildingId + "&wwid=" + CoreAppData.UserID;
            try
            {
                return await _requestProvider.GetAsync<FloorDetailsList>(urlLink);
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
                return null;
            }
        }

        public async Task<AcOnOffModel> SetBMSValueAsync(AcOnOffModel postdata)
        {
            UriBuilder uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = SetBMSValueApi
            };
            // currentTime is local DateTime.Now formatted with DateFormats.FullDateString; the
            // room and value travel only in postdata, which is posted and read back as
            // AcOnOffModel.
            string urlLink = uriBuilder.ToString()+ "?currentTime=" +DateTime.Now.ToString(DateFormats.FullDateString);
            return await _requestProvider.PostAsync<AcOnOffModel>(urlLink, postdata);
        }

        /// <summary>
        /// Same shape as SetBMSValueAsync, differing only in the endpoint path.
        /// </summary>
        public async Task<AcOnOffModel> SetBMSFanSpeedValueAsync(AcOnOffModel postdata)
        {
            UriBuilder uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = SetBMSFanSpeedValue
            };
            string urlLink = uriBuilder.ToString() + "?currentTime=" + DateTime.Now.ToString(DateFormats.FullDateString);
            return await _requestProvider.PostAsync<AcOnOffModel>(urlLink, postdata);
        }

        /// <summary>
        /// Same shape as SetBMSValueAsync, posting to the set-point path.
        /// </summary>
        public async Task<AcOnOffModel> SetBMSSetPointValueAsync(AcOnOffModel postdata)
        {
            UriBuilder uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = SetBMSSetPointValue
            };
            string urlLink = uriBuilder.ToString() + "?currentTime=" + DateTime.Now.ToString(DateFormats.FullDateString);
            return await _requestProvider.PostAsync<AcOnOffModel>(urlLink, postdata);
        }

        public async Task<ResponseModel> GetBMSValueAsync()
        {
            UriBuilder uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = GetRoomFcOnOffStatus
            };
            // The room comes from SelectedEntityRoom, not the SelectedRoom that FloorAndRoomPicker
            // writes; network or parse errors are not caught here and propagate to the caller.
            var urlLink = uriBuilder.ToString() + pathString + "?roomName=" + BulletinAppData.GetInstance.SelectedEntityRoom
                + "&currentTime=" + DateTime.Now.ToString(DateFormats.FullDateString) + "&buildingId=" +CoreAppData.BuildingId;
            return await _requestProvider.GetAsync<ResponseModel>(urlLink);
        }

         /// <summary>
         /// Same query as GetBMSValueAsync, sent to the fan speed status path.
         /// </summary>
         public async Task<ResponseModel> GetBMSFanSpeedValueAsync()
        {
            UriBuilder uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = GetRoomFanSpeedStatus
            };
            var urlLink = uriBuilder.ToString() + pathString + "?roomName=" + BulletinAppData.GetInstance.SelectedEntityRoom
                + "&currentTime=" + DateTime.Now.ToString(DateFormats.FullDateString) + "&buildingId=" + CoreAppData.BuildingId;
            return await _requestProvider.GetAsync<ResponseModel>(urlLink);
        }

         /// <summary>
         /// Same query as GetBMSValueAsync, sent to the BMS point value path.
         /// </summary>
         public async Task<ResponseModel> GetBMSPointValueForMultiBuildingAsync()
        {
            UriBuilder uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = GetBMSPointValueForMultiBuilding
            };
            var urlLink = uriBuilder.ToString() + pathString + "?roomName=" + BulletinAppData.GetInstance.SelectedEntityRoom
                + "&currentTime=" + DateTime.Now.ToString(DateFormats.FullDateString) + "&buildingId=" + CoreAppData.BuildingId;
            return await _requestProvider.GetAsync<ResponseModel>(urlLink);
        }

        /// <summary>
        /// Although this reads a light level, it is a POST with only currentTime in the query, so
        /// the room selection must be carried inside postdata.
        /// </summary>
        public async Task<LightingModel> GetCurrentEnlightedRoomLightLevelAsync(LightingModel postdata)
        {
            UriBuilder uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = GetCurrentEnlightedRoomLightLevel
            };
            string urlLink = uriBuilder.ToString() + "?currentTime=" + DateTime.Now.ToString(DateFormats.FullDateString);
            return await _requestProvider.PostAsync<LightingModel>(urlLink, postdata);
        }

        /// <summary>
        /// POST with only currentTime in the query; room details are requested through postdata and
        /// returned as LightingRoomModel.
        /// </summary>
        public async Task<LightingRoomModel> GetEnlightedRoomDetailsAsync(LightingRoomModel postdata)
        {
            UriBuilder uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = GetEnlightedRoomDetails
            };
            string urlLink = uriBuilder.ToString() + "?currentTime=" + DateTime.Now.ToString(DateFormats.FullDateString);
            return await _requestProvider.PostAsync<LightingRoomModel>(urlLink, postdata);
        }

        /// <summary>
        /// Writes a lighting value by posting postdata; the result is typed as the same
        /// SetLigthingValueModel.
        /// </summary>
        public async Task<SetLigthingValueModel> SetEnlightedValueAsync(SetLigthingValueModel postdata)
        {
            UriBuilder uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = SetEnlightedValue
            };
            string urlLink = uriBuilder.ToString() + "?currentTime=" + DateTime.Now.ToString(DateFormats.FullDateString);
            return await _requestProvider.PostAsync<SetLigthingValueModel>(urlLink, postdata);
        }

        /// <summary>
        /// Unlike the three BMS status reads, this omits pathString, so the query string follows
        /// the path with no slash in between.
        /// </summary>
        public async Task<LightingModel> GetCurrentBMSRoomLightLevelAsync()
        {
            UriBuilder uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = GetCurrentBMSRoomLightLevel
            };
            var urlLink = uriBuilder.ToString() + "?roomName=" + BulletinAppData.GetInstance.SelectedEntityRoom
                + "&currentTime=" + DateTime.Now.ToString(DateFormats.FullDateString) + "&buildingId=" + CoreAppData.BuildingId;
            return await _requestProvider.GetAsync<LightingModel>(urlLink);
        }

        /// <summary>
        /// BMS counterpart of SetEnlightedValueAsync: same model and query, different endpoint
        /// path.
        /// </summary>
        public async Task<SetLigthingValueModel> SetBMSLightValueAsync(SetLigthingValueModel postdata)
        {
            UriBuilder uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = SetBMSLightValue
            };
            string urlLink = uriBuilder.ToString() + "?currentTime=" + DateTime.Now.ToString(DateFormats.FullDateString);
            return await _requestProvider.PostAsync<SetLigthingValueModel>(urlLink, postdata);
        }
    }
}
