/*
 * Plain holder for one resolved address: street text, city, state, zip, country name, coordinates
 * and place id, with no JSON mapping.
 */
namespace jalvoVan.ParkAndRide.Models.Google
{
    public class AddressInfo
    {
        public string Address { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string ZipCode { get; set; }
        public double Longitude { get; set; }
        public double Latitude { get; set; }
        public string PlaceID { get; set; }
        public string CountryName { get; set; }
    }
}
