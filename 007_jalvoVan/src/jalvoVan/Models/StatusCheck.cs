/*
 * Two explicit states: UnChecked is 0 and Check is 1.
 */
namespace jalvoVan.Models
{
    public enum StatusCheck
    {
        UnChecked = 0,
        Check = 1
    }
}
