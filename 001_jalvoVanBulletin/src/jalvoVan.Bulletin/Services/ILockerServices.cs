/*
 * Declares the asynchronous locker calls: own and free lockers looked up by a wwid string, sharing
 * a locker with image bytes, and floor and zone lists.
 */
using System.Threading.Tasks;
using jalvoVan.Bulletin.Lockers.Models;

namespace jalvoVan.Bulletin.Services
{
    public interface ILockerServices
    {
        Task<LockersResult> FetchMyLocker(string wwid);

        Task<ShareLockerPost> ShareMyLocker(ShareLockerPost postObj, byte[] imageAsBytes);

        Task<FreeLockerResponse> FindFreeLockers(string wwid);

        Task<FloorListResponse> GetFloors();

        Task<ZoneListResponse> GetZones(ZoneListResponse postObj);


    }
}
