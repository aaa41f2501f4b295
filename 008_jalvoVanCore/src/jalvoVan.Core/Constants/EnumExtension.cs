/*
 * Nests the NearBy enum: desk-control search by floor (0) or by zone (1).
 */
namespace jalvoVan.Core.Constants
{
    public static class EnumExtension
    {
        public enum NearBy
        {
            DeskControlFloor = 0,
            DeskControlZone = 1
        }
    }
}
