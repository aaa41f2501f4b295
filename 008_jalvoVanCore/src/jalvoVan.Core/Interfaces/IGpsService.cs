/*
 * One parameterless call asking the platform to turn GPS on.
 */
namespace jalvoVan.Core.Interfaces
{
    public interface IGpsService
    {
        void TurnOnGps();
    }
}
