/*
 * Two dashboard kinds, Single as 0 and Group as 1.
 */
namespace jalvoVan.Core.Models
{
    public enum DashboardTypes
    {
        Single,
        Group
    }
}
