/*
 * Names the building location envelope as a separate response type that adds no members.
 */
namespace jalvoVan.Models
{
    public class BuildingLocationResponse : BuildingLocationModel
    {
    }
}
