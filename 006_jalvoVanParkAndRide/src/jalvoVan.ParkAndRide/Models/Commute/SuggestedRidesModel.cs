/*
 * Holds a suggested-ride query and its answer in one object. Origin and destination text and place
 * ids, departure, date, office and home location sit beside a data list of ride options. Each
 * option carries its mode, durations, info texts and a list of TravelDetails steps. A ShowShimmer
 * flag is set only by code.
 */
using jalvoVan.ParkAndRide.Models.MyCar;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace jalvoVan.ParkAndRide.Models.Commute
{
	public class SuggestedRidesModel : GetCarsResponseObject
	{
		[JsonProperty(PropertyName = "data")]
		public List<GetSuggestedRides> Data { get; set; }

		[JsonProperty(PropertyName = "wwid")]
		public string Wwid { get; set; }

		[JsonProperty(PropertyName = "commuteFrom")]
		public string CommuteFrom { get; set; }

		[JsonProperty(PropertyName = "commuteTo")]
		public string CommuteTo { get; set; }

		[JsonProperty(PropertyName = "departAt")]
		public string DepartAt { get; set; }

		[JsonProperty(PropertyName = "fromPlaceId")]
		public string FromPlaceID { get; set; }

		[JsonProperty(PropertyName = "toPlaceId")]
		public string ToPlaceID { get; set; }

		[JsonProperty(PropertyName = "travelDate")]
		public string TravelDate { get; set; }

		[JsonProperty(PropertyName = "officeLocationId")]
		public int OfficeLocationId { get; set; }

		[JsonProperty(PropertyName = "officeLocationName")]
		public string OfficeLocationName { get; set; }

		/// <summary>
		/// Read from ParkAndRideAppData.GetInstance.LocationID at construction, so that location
		/// must be set before the model is created.
		/// </summary>
		[JsonProperty(PropertyName= "homeLocationId")]
		public int HomeLocationId { get; set; } = ParkAndRideAppData.GetInstance.LocationID;
	}

	public class GetSuggestedRides
	{
		/// <summary>
		/// Has no JsonProperty, so with default settings it is written under the key ShowShimmer.
		/// </summary>
		public bool ShowShimmer { get; set; } = false;

		[JsonProperty(PropertyName = "timeInfo")]
		public string TimeInfo { get; set; }

		[JsonProperty(PropertyName = "commuteModeId")]
		public int CommuteModeID { get; set; }

		[JsonProperty(PropertyName = "travelDuration")]
		public string TravelDuration { get; set; }

		/// <summary>
		/// A string, not a number, so ordering by it needs parsing first: as text "10" sorts before
		/// "9".
		/// </summary>
		[JsonProperty(PropertyName = "travelDurationInMin")]
		public string TravelDurationInMin { get; set; }

		[JsonProperty(PropertyName = "travelDetails")]
		public List<TravelDetails> TravelDetailsData { get; set; }

		[JsonProperty(PropertyName = "generalInfo")]
		public string GeneralInfo { get; set; }

		[JsonProperty(PropertyName = "title")]
		public string Title { get; set; }

		[JsonProperty(PropertyName = "commuteModeName")]
		public string CommuteModeName { get; set; }
	}
}
