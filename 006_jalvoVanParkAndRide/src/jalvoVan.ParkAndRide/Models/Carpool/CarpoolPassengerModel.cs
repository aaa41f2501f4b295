using jalvoVan.ParkAndRide.Models.Commute;

namespace jalvoVan.ParkAndRide.Models.Carpool
{
    /// <seealso cref="jalvoVan.ParkAndRide.Models.Commute.UserCommuteModel" />
    public class CarpoolPassengerModel : UserCommuteModel
    {
    }
}
