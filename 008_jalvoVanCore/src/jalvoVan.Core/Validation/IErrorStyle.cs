/*
 * Shows an error message on a given view and removes it again.
 */
using Xamarin.Forms;

namespace jalvoVan.Core.Validation
{
    public interface IErrorStyle
    {
        void ShowError(View view, string message);
        void RemoveError(View view);
    }
}
