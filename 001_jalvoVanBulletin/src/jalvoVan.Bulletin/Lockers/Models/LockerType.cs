/*
 * Distinguishes the user's own locker from a shared locker.
 */
namespace jalvoVan.Bulletin.Lockers.Models
{
    public enum LockerType
    {
        Mylocker,
        SharedLocker
    }
}
