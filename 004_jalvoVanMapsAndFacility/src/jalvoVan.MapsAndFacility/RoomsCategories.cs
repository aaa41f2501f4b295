/*
 * Six room categories numbered 1 to 6, none at zero.
 */
namespace jalvoVan.MapsAndFacility
{
    public enum RoomsCategories
    {
        Home = 1,
        FloormMap = 2,
        Facility = 3,
        Persons = 4,
        MeetingRooms = 5,
        FloorRooms = 6
    }
}
