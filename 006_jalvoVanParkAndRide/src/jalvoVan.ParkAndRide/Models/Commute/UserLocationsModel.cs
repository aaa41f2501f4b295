/*
 * Wraps a data array of locations, each with an id, a name, an address, and latitude and longitude
 * kept as strings.
 */
using jalvoVan.ParkAndRide.Models.MyCar;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace jalvoVan.ParkAndRide.Models.Commute
{
	public class UserLocationsModel : GetCarsResponseObject
	{
		[JsonProperty(PropertyName = "data")]
		public List<GetUserLocations> Data { get; set; }
	}

	public class GetUserLocations
	{
		[JsonProperty(PropertyName = "address")]
		public string Address { get; set; }

		[JsonProperty(PropertyName = "locationName")]
		public string LocationName { get; set; }

		/// <summary>
		/// The coordinates stay strings here, so code that needs numeric positions must parse them.
		/// </summary>
		[JsonProperty(PropertyName = "latitude")]
		public string Latitude { get; set; }

		[JsonProperty(PropertyName = "id")]
		public int ID { get; set; }

		[JsonProperty(PropertyName = "longitude")]
		public string Longitude { get; set; }
	}
}
