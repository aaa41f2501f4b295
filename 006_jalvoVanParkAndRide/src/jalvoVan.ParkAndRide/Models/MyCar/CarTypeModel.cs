/*
 * Holds one car type name as a plain string.
 */
namespace jalvoVan.ParkAndRide.Models.MyCar
{
    public class CarTypeModel
    {
        public string TypeOfCar { get; set; }
    }
}
