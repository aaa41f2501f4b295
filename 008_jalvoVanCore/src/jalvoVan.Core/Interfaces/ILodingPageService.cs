/*
 * Paired show and hide calls for a platform loading indicator.
 */
namespace jalvoVan.Core.Interfaces
{
    public interface ILodingPageService
    {
        void ShowLoadingPage();
        void HideLoadingPage();
    }
}
