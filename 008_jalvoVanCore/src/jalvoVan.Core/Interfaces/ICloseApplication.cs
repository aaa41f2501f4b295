/*
 * One parameterless call asking the platform to exit the application.
 */
namespace jalvoVan.Core.Interfaces
{
    public interface ICloseApplication
    {
        void ExitApplication();
    }
}
