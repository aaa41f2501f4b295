/*
 * Declares the server calls behind the maps and facility screens, each returning a typed reply, or
 * null on failure in MapsandFacilityServiceList. Several take no arguments because their query
 * values come from shared app state that must already be set.
 */
using System.Threading.Tasks;
using jalvoVan.Core.Models;
using jalvoVan.MapsAndFacility.Models;

namespace jalvoVan.MapsAndFacility.Services
{
    public interface IMapsandFacilityServices
    {
        Task<FloorDetailsList> GetFloorListasync(int param, string token);
        Task<FacilityDetailsList> GetFloorWiseFacilityListasync(string param, string token);
        Task<PeronDetailsList> GetPersonByFloorListasync(string param, string token);
        Task<FloorWiseRoomDetailsList> GetFloorWiseMeetingRoomsListasync();
        Task<BuildingCategoryList> GetBuildingCategoriesListAsync();
        Task<MeetingRoomFilterResponse> GetMeetingRoomFilterDetailsAPI();
        Task<CampusBuildingListResponse> GetCampusbuildingListAsync();
        Task<RoomTypeBasedOnFloorResponse> GetRoomTypeBasedOnFloorAsync(int param, int floorId);
        /// <summary>
        /// roomType goes into the query string as given.
        /// </summary>
        Task<RoomCapacityBasedOnFloorResponse> GetCapacityBasedOnFloorAsyns(int param,int floorId,string roomType);
        Task<BuzzTechModel> GetRestroomstatusAPI();
    }
}
