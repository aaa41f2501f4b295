/*
 * Carries one dashboard element with its type and its members, held both as an array and as a
 * single string.
 */
namespace jalvoVan.Core.Models
{
    public class DashboardModel
    {
        public string DashboardElement { get; set; }
        public DashboardTypes DashboardType { get; set; }
        public string[] Members { get; set; }
        public string MembersString { get; set; }
    }
}
