/*
 * Declares the asynchronous desk-control (EWC) service. It covers desk details, applying a change
 * of a given EwcType, workspace entities, a weather forecast, and favourite and default desk
 * locations.
 */
using System.Threading.Tasks;
using jalvoVan.ParkAndRide.Models.DeskControl;

namespace jalvoVan.ParkAndRide.Services
{
    public interface IEwcServices
    {
        Task<EwcMeta> GetDeskDetails();
        Task<EwcPostModel> Change(EwcType type, EwcPostModel postObj);
        Task<Entity> GetWorkspaceEntity();
        Task<Entity> GetEntityByWorkspace(string entityID, string entityType);
        Task<OpenWeatherForecastModel> OpenWeatherForecastCall();
        Task<EwcMeta> GetExtendedDeskDetails();
        Task<DeskMap> DeleteFavoriteDeskLocation(DeskMap obj);
        Task<FavDeskWrap> UpdateDefaultDeskLocation(FavDeskWrap obj);
        Task<FavDeskPost> SaveFavoriteDeskLocation(FavDeskPost obj);
    }
}
