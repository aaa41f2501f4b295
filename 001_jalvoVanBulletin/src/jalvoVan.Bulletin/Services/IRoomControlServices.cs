/*
 * Declares the asynchronous room-control calls for floors, meeting rooms, BMS values and lighting
 * levels. Each Set method takes a model and returns the same model type. The BMS getters,
 * GetFloorWiseMeetingRoomsListasync and GetFloorListData take no argument, while the two Enlighted
 * getters each take a model.
 */
using System.Threading.Tasks;
using jalvoVan.Bulletin.RoomControl.Models;
using jalvoVan.Core.Models;

namespace jalvoVan.Bulletin.Services
{
    public interface IRoomControlServices
    {
        Task<FloorWiseRoomDetailsList> GetFloorWiseMeetingRoomsListasync();

        Task<FloorDetailsList> GetFloorListData();

        Task<AcOnOffModel> SetBMSValueAsync(AcOnOffModel postdata);

        Task<AcOnOffModel> SetBMSFanSpeedValueAsync(AcOnOffModel postdata);

        Task<AcOnOffModel> SetBMSSetPointValueAsync(AcOnOffModel postdata);

        Task<ResponseModel> GetBMSValueAsync();

        Task<ResponseModel> GetBMSFanSpeedValueAsync();

        Task<LightingModel> GetCurrentEnlightedRoomLightLevelAsync(LightingModel postdata);

        Task<LightingRoomModel> GetEnlightedRoomDetailsAsync(LightingRoomModel postdata);

        Task<SetLigthingValueModel> SetEnlightedValueAsync(SetLigthingValueModel postdata);

        Task<SetLigthingValueModel> SetBMSLightValueAsync(SetLigthingValueModel postdata);

        Task<LightingModel> GetCurrentBMSRoomLightLevelAsync();

        Task<ResponseModel> GetBMSPointValueForMultiBuildingAsync();

    }
}
