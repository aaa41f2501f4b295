/*
 * One parameterless call asking the platform to hide the keyboard.
 */
namespace jalvoVan.Core.Interfaces
{
    public interface IForceKeyboardDismissalService
    {
        void DismissKeyboard();
    }
}
