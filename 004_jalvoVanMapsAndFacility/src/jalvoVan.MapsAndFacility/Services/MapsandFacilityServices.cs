/*
 * Wraps the maps and facility HTTP endpoints behind IMapsandFacilityServices. Each method builds
 * an absolute URL from GlobalSettings.Instance.BaseEndpoint plus a path fixed when the instance is
 * built, appends a query string by plain concatenation, and hands it to the injected
 * IRequestProvider.GetAsync for typed deserialization. Query values come either from arguments or
 * from shared static state in CoreAppData and MapsAndFacilityAppData, which callers must set
 * first. Every method catches any exception thrown by the request, logs it through
 * AnalyticsSingleton and returns null, so callers see failure only as a null result.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using jalvoVan.Core;
using jalvoVan.Core.Base.Services;
using jalvoVan.Core.CustomException;
using jalvoVan.Core.Models;
using jalvoVan.MapsAndFacility.Models;

namespace jalvoVan.MapsAndFacility.Services
{
    public class MapsandFacilityServiceList : IMapsandFacilityServices
    {
        /// <summary>
        /// Performs the GET and deserialization for every method; it is injected once and never
        /// replaced.
        /// </summary>
        private readonly IRequestProvider _requestProvider;
        /// <summary>
        /// These paths are built once per instance from GlobalSettings at construction, so a later
        /// change to GlobalURIPathMaps won't reach an existing instance.
        /// </summary>
        private readonly string GetFloorlistApi = GlobalSettings.Instance.GlobalURIPathMaps + "getFloorMap";
        private readonly string GetFloorwiseFacilitylistApi = GlobalSettings.Instance.GlobalURIPathMaps + "floordetails/facilities";
        private readonly string GetPersonByFloorListApi = GlobalSettings.Instance.GlobalURIPathMaps + "floordetails/people";
        private readonly string GetFloorWiseMeetingRoomsStatusListApi = GlobalSettings.Instance.GlobalURIPathMaps + "floordetails/getMeetingRoomStatus";
        private readonly string GetBuildingCategory = GlobalSettings.Instance.GlobalURIPathMaps + "getBuildingCategory";
        private readonly string GetMeetingRoomFilterDetails = GlobalSettings.Instance.GlobalURIPathMaps + "getMeetingRoomFilterDetails";
        private readonly string CampusbuildingList = GlobalSettings.Instance.GlobalURIPathMaps + "campusbuildingList";
        private readonly string GetRoomTypeBasedOnFloor = GlobalSettings.Instance.GlobalURIPathMaps + "getRoomTypeBasedOnFloor";
        private readonly string GetCapacityBasedOnFloor = GlobalSettings.Instance.GlobalURIPathMaps + "getCapacityBasedOnFloor";
        /// <summary>
        /// Only this path starts from GlobalURIPath rather than GlobalURIPathMaps.
        /// </summary>
        private readonly string GetRestroomStatusForMobileApp = GlobalSettings.Instance.GlobalURIPath + "getRestroomStatusForMobileApp";

        public MapsandFacilityServiceList(IRequestProvider requestProvider)
        {
            _requestProvider = requestProvider;
        }

        public async Task<FloorDetailsList> GetFloorListasync(int param, string token)
        {
            // The base endpoint's scheme, host and port are kept and its path is replaced by the
            // stored one, and ToString gives the absolute URL that the query string is appended
            // to.
            var uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = GetFloorlistApi ?? ""
            };
            // For example, param 12 and UserID "u1" append "?buildingId=12&wwid=u1". Values are
            // concatenated without URL encoding, so they must contain no reserved characters.
            var uri = uriBuilder.ToString() + "?buildingId=" + param + "&wwid=" + CoreAppData.UserID;
            FloorDetailsList FloorList;
            try
            {
                FloorList = await _requestProvider.GetAsync<FloorDetailsList>(uri, "");
            }
            catch (Exception ex)
            {
                // Any failure in the request or deserialization is logged and turned into a null
                // result, so callers must check for null rather than catch.
                AnalyticsSingleton.GetInstance.Analyze(ex);
                FloorList = null;
            }
            return FloorList;
        }

        public async Task<RoomTypeBasedOnFloorResponse> GetRoomTypeBasedOnFloorAsync(int param, int floorId)
        {
            var uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = GetRoomTypeBasedOnFloor ?? ""
            };
            // floorId is passed straight through, so 0 or negative ids are sent as they are.
            var uri = uriBuilder.ToString() + "?buildingId=" + param + "&floorId=" + floorId;
            RoomTypeBasedOnFloorResponse FloorList;
            try
            {
                // The result type fixes the mapping: this reply nests its list under "response".
                FloorList = await _requestProvider.GetAsync<RoomTypeBasedOnFloorResponse>(uri, "");
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
                FloorList = null;
            }
            return FloorList;
        }

        public async Task<RoomCapacityBasedOnFloorResponse> GetCapacityBasedOnFloorAsyns(int param, int floorId, string roomType)
        {
            var uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = GetCapacityBasedOnFloor ?? ""
            };
            // For example, param 3, floorId 7 and roomType "Board" give
            // "?buildingId=3&floorId=7&roomType=Board", while a null roomType leaves "roomType="
            // empty.
            var uri = uriBuilder.ToString() + "?buildingId=" + param + "&floorId=" + floorId + "&roomType=" + roomType;
            RoomCapacityBasedOnFloorResponse FloorList;
            try
            {
                FloorList = await _requestProvider.GetAsync<RoomCapacityBasedOnFloorResponse>(uri, "");
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
                FloorList = null;
            }
            return FloorList;
        }

        public async Task<BuildingCategoryList> GetBuildingCategoriesListAsync()
        {
            var uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = GetBuildingCategory ?? ""
            };
            // Unlike the floor-based calls, this reads CoreAppData.BuildingId rather than
            // MapsAndFacilityAppData.MeetingsBuildingId, and always asks for the meeting_rooms
            // category.
            var uri = uriBuilder.ToString() + "?buildingId=" + CoreAppData.BuildingId + "&categoryType=meeting_rooms";
            BuildingCategoryList vehicledetails;
            try
            {
                vehicledetails = await _requestProvider.GetAsync<BuildingCategoryList>(uri, "");
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
                vehicledetails = null;
            }
            return vehicledetails;
        }

        public async Task<CampusBuildingListResponse> GetCampusbuildingListAsync()
        {
            var uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = CampusbuildingList ?? ""
            };
            // The campus comes from CoreAppData.CampusId, which must be set before the call.
            var uri = uriBuilder.ToString() + "?campusId=" + CoreAppData.CampusId;
            CampusBuildingListResponse vehicledetails;
            try
            {
                vehicledetails = await _requestProvider.GetAsync<CampusBuildingListResponse>(uri, "");
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
                vehicledetails = null;
            }
            return vehicledetails;
        }

        public async Task<FacilityDetailsList> GetFloorWiseFacilityListasync(string param, string token)
        {
            var uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = GetFloorwiseFacilitylistApi ?? ""
            };
            // param is the floor number as text, and the building comes from
            // MapsAndFacilityAppData.MeetingsBuildingId, so that shared value decides which
            // building's floor is read.
            var uri = uriBuilder.ToString() + "?floorno=" + param + "&buildingId=" + MapsAndFacilityAppData.MeetingsBuildingId;
            FacilityDetailsList FloorList;
            try
            {
                // The facilities sit under the reply's "facilities" key.
                FloorList = await _requestProvider.GetAsync<FacilityDetailsList>(uri, "");
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
                FloorList = null;
            }
            return FloorList;
        }

        public async Task<MeetingRoomFilterResponse> GetMeetingRoomFilterDetailsAPI()
        {
            var uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = GetMeetingRoomFilterDetails ?? ""
            };
            // Filter details depend on both the user and the building, and both come from
            // CoreAppData.
            var uri = uriBuilder.ToString() + "?wwid=" + CoreAppData.UserID + "&buildingId=" + CoreAppData.BuildingId;
            MeetingRoomFilterResponse vehicledetails;
            try
            {
                vehicledetails = await _requestProvider.GetAsync<MeetingRoomFilterResponse>(uri, "");
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
                vehicledetails = null;
            }
            return vehicledetails;
        }


        public async Task<PeronDetailsList> GetPersonByFloorListasync(string param, string token)
        {
            var uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = GetPersonByFloorListApi ?? ""
            };
            // Uses the same query as the facility list, with the floor number from param and the
            // building from MapsAndFacilityAppData, so both lists describe the same floor when
            // given the same value.
            var uri = uriBuilder.ToString() + "?floorno=" + param + "&buildingId=" + MapsAndFacilityAppData.MeetingsBuildingId;
            PeronDetailsList FloorList;
            try
            {
                FloorList = await _requestProvider.GetAsync<PeronDetailsList>(uri, "");
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
                FloorList = null;
            }
            return FloorList;
        }

        public async Task<FloorWiseRoomDetailsList> GetFloorWiseMeetingRoomsListasync()
        {
            var uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = GetFloorWiseMeetingRoomsStatusListApi ?? ""
            };
            // All four filters come from MapsAndFacilityAppData and must be set first, and any
            // null one is sent empty; for example, a null Type gives "&type=&floorno=".
            var uri = uriBuilder.ToString() + "?buildingId=" + MapsAndFacilityAppData.MeetingsBuildingId + "&capacity=" + MapsAndFacilityAppData.Capacity + "&type=" + MapsAndFacilityAppData.Type + "&floorno=" + MapsAndFacilityAppData.Floor;
            FloorWiseRoomDetailsList FloorList;
            try
            {
                FloorList = await _requestProvider.GetAsync<FloorWiseRoomDetailsList>(uri, "");
            }
            catch (Exception ex)
            {
                AnalyticsSingleton.GetInstance.Analyze(ex);
                FloorList = null;
            }
            return FloorList;
        }
        public async Task<BuzzTechModel> GetRestroomstatusAPI()
        {
            var uriBuilder = new UriBuilder(GlobalSettings.Instance.BaseEndpoint)
            {
                Path = GetRestroomStatusForMobileApp ?? ""
            };
            // Building and floor both come from MapsAndFacilityAppData. Here FloorId is sent as
            // floorId, whereas the meeting-room call sends Floor as floorno.
            var uri = uriBuilder.ToString() + "?buildingId=" + MapsAndFacilityAppData.MeetingsBuildingId + "&floorId=" + MapsAndFacilityAppData.FloorId;
            BuzzTechModel vehicledetails;
            try
            {
                vehicledetails = await _requestProvider.GetAsync<BuzzTechModel>(uri, "");
            }
            catch (Exception ex)
            {
                // As in the other methods, a failure yields null after logging.
                AnalyticsSingleton.GetInstance.Analyze(ex);
                vehicledetails = null;
            }
            return vehicledetails;
        }
    }
}
