/*
 * Two values: NULL is 0 and Info is 1.
 */
namespace jalvoVan.Core.Models
{
    public enum StatusResult
    {
        NULL,
        Info
    }
}
