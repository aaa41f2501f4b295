/*
 * Deserializes a data array into a list of UserCommuteModel entries alongside the inherited
 * response members.
 */
using jalvoVan.ParkAndRide.Models.MyCar;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace jalvoVan.ParkAndRide.Models.Commute
{
	public class CommuteListModel : GetCarsResponseObject
	{
		[JsonProperty(PropertyName = "data")]
		public List<UserCommuteModel> Data { get; set; }
	}
}
