/*
 * Carries a named location with its address, country and coordinates held as strings, plus code
 * and message fields and a timestamp taken at construction.
 */
using jalvoVan.Core.DateConstants;
using Newtonsoft.Json;
using System;

namespace jalvoVan.ParkAndRide.Models.Commute
{
	public class SaveUserLocationModel
	{
		[JsonProperty(PropertyName = "wwid")]
		public string Wwid { get; set; }

		[JsonProperty(PropertyName = "address")]
		public string Address { get; set; }

		[JsonProperty(PropertyName = "locationName")]
		public string LocationName { get; set; }

		[JsonProperty(PropertyName = "latitude")]
		public string Latitude { get; set; }

		[JsonProperty(PropertyName = "longitude")]
		public string Longitude { get; set; }

		[JsonProperty(PropertyName = "code")]
		public int Code { get; set; }

		[JsonProperty(PropertyName = "message")]
		public string Message { get; set; }

		[JsonProperty(PropertyName = "country")]
		public string Country { get; set; }

		/// <summary>
		/// Formatted from local time when the object is built; JSON that contains currentTime
		/// replaces it.
		/// </summary>
		[JsonProperty(PropertyName = "currentTime")]
		public string CurrentTime { get; set; } = DateTime.Now.ToString(DateFormats.FullDateString);

		/// <summary>
		/// Copied from ParkAndRideAppData.GetInstance.LocationID when the object is built; changing
		/// that value later does not update an existing instance.
		/// </summary>
		[JsonProperty(PropertyName = "homeLocationId")]
		public int HomeLocationId { get; set; } = ParkAndRideAppData.GetInstance.LocationID;
	}
}
