/*
 * A JSON model for acting on one daily request: a user id, the request id, pick-up and drop
 * location ids and a pick-up time, on top of the GetCarsResponseObject members.
 */
using jalvoVan.Core.DateConstants;
using jalvoVan.ParkAndRide.Models.MyCar;
using Newtonsoft.Json;
using System;

namespace jalvoVan.ParkAndRide.Models.Carpool
{
	public class AcceptRideRequestModel : GetCarsResponseObject
	{
		[JsonProperty(PropertyName = "wwid")]
		public string Wwid { get; set; }

		[JsonProperty(PropertyName = "dailyRequestId")]
		public int DailyRequestId { get; set; }

		[JsonProperty(PropertyName = "pickUpLocationId")]
		public int PickUpLocationId { get; set; }

		[JsonProperty(PropertyName = "dropLocationId")]
		public int DropLocationId { get; set; }

		[JsonProperty(PropertyName = "pickupTime")]
		public string PickupTime { get; set; }

		/// <summary>
		/// Stamped with local time in the DateFormats.FullDateString format when the object is
		/// constructed; JSON that carries currentTime overwrites it on deserialization.
		/// </summary>
		[JsonProperty(PropertyName = "currentTime")]
		public string CurrentTime { get; set; } = DateTime.Now.ToString(DateFormats.FullDateString);
	}
}
