/*
 * Calls the locker endpoints. Each method builds the address from the base endpoint and a fixed
 * path under the global URI prefix, adds the current building from the shared app data where the
 * endpoint takes it, and forwards the request to the injected request provider. The lookups for
 * the user's locker and for free lockers take the user id as an argument and send it with the
 * building as query values. Sharing a locker sends a multipart body with image bytes, and the zone
 * lookup posts its request model as the body. No call catches exceptions, so failures reach the
 * caller.
 */
using Newtonsoft.Json;
using jalvoVan.Bulletin.Lockers.Models;
using jalvoVan.Core;
using jalvoVan.Core.Base.Services;
using System;
using System.Threading.Tasks;

namespace jalvoVan.Bulletin.Services
{
    public class LockerServices : ILockerServices
    {
        private readonly IRequestProvider _requestProvider;
        /// <summary>
        /// Paths are fixed when the service is constructed, like those in the bulletin service.
        /// </summary>
        private readonly string WhereIsMyLockerAPI = GlobalSettings.Instance.GlobalURIPath + "whereIsMyLockerForMultiBuildingId";
        private readonly string ShareMyLockerAPI = GlobalSettings.Instance.GlobalURIPath + "sharemylockerForMultiBuilding";
        private readonly string FindFreeLockersAPI = GlobalSettings.Instance.GlobalURIPath + "findfreeLockersForMultiBuilding";
        private readonly string LockerFloorListForMobileAPI = GlobalSettings.Instance.GlobalURIPath + "lockerFloorListforMobile";
        private readonly string LockerGroupListForMobileAPI = GlobalSettings.Instance.GlobalURIPath + "lockerGroupListforMobileMultiBuilding";
        public LockerServices(IRequestProvider requestProvider)
        {
            this._requestProvider = requestProvider;
        }
        public async Task<LockersResult> FetchMyLocker(string wwid)
        {  
            var UriBuilderInstance = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
               
                Path = WhereIsMyLockerAPI
            };
            var uri = UriBuilderInstance.ToString();
            // The building is sent as buildingEntityId here, whereas the sharing and floor calls
            // name it buildingId.
            var strUri1 = uri + "?wwid=" + wwid + "&buildingEntityId="+ CoreAppData.BuildingId.ToString();
            return await _requestProvider.GetAsync<LockersResult>(strUri1);
        }

        public async Task<ShareLockerPost> ShareMyLocker(ShareLockerPost postObj, byte[] imageAsBytes)
        {
            var UriBuilderInstance = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
              
                Path = ShareMyLockerAPI
            };
            var uri = UriBuilderInstance.ToString();
            var strUri1 = uri + "?buildingId=" + CoreAppData.BuildingId.ToString();
            // The share model and image bytes go out as one multipart request, with the building
            // in the query string.
            return await _requestProvider.PostMultipartAsync<ShareLockerPost>(strUri1, postObj, imageAsBytes);
        }

        public async Task<FreeLockerResponse> FindFreeLockers(string wwid)
        {
            var UriBuilderInstance = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                
                Path = FindFreeLockersAPI
            };
            var uri = UriBuilderInstance.ToString();
            var strUri1 = uri + "?wwid=" + wwid + "&buildingEntityId=" + CoreAppData.BuildingId.ToString();
            return await _requestProvider.GetAsync<FreeLockerResponse>(strUri1);
        }

        public async Task<FloorListResponse> GetFloors()
        {
            var UriBuilderInstance = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
               
                Path = LockerFloorListForMobileAPI
            };
            var uri = UriBuilderInstance.ToString();
            var strUri1 = uri + "?buildingId=" + CoreAppData.BuildingId.ToString(); 
            return await _requestProvider.GetAsync<FloorListResponse>(strUri1);
        }

        public async Task<ZoneListResponse> GetZones(ZoneListResponse postObj)
        {
            
            var UriBuilderInstance = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = LockerGroupListForMobileAPI
            };
            var uri = UriBuilderInstance.ToString();
            // This call adds no building to the query, so any filter must already be in postObj;
            // the reply is deserialised into the same model type.
            return await _requestProvider.PostAsync<ZoneListResponse>(uri, postObj);
        }
    }
}
