/*
 * One call that shows a given message text as a toast.
 */
namespace jalvoVan.Core.Interfaces
{
    public interface ICoreToastMessage
    {
        void ShowToast(string message);
    }
}
