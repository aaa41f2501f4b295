/*
 * Describes one commute setting as exchanged in JSON. It holds an id, title, mode, home and office
 * locations, labels and a round-trip flag. It also has from-home and from-office commute type and
 * time, seven per-weekday integers, an alert flag, a date range, and code and message fields. It
 * derives from Prism's BindableBase, but every property is a plain auto-property, so none raise
 * PropertyChanged, and views only see values set before binding.
 */
using jalvoVan.Core.DateConstants;
using Newtonsoft.Json;
using Prism.Mvvm;
using System;

namespace jalvoVan.ParkAndRide.Models.Commute
{
	public class UserCommuteModel : BindableBase
	{
		[JsonProperty(PropertyName = "id")]
		public int ID { get; set; }

		[JsonProperty(PropertyName = "title")]
		public string Title { get; set; }

		[JsonProperty(PropertyName = "wwid")]
		public string Wwid { get; set; }

		[JsonProperty(PropertyName = "commuteModeId")]
		public int CommuteModeID { get; set; }

		[JsonProperty(PropertyName = "commuteModeName")]
		public string CommuteModeName { get; set; }

		[JsonProperty(PropertyName = "address")]
		public string Address { get; set; }

		[JsonProperty(PropertyName = "homeLocationId")]
		public int HomeLocationId { get; set; }

		[JsonProperty(PropertyName = "homeLocationName")]
		public string HomeLocationName { get; set; }

		[JsonProperty(PropertyName = "commuteFromLabel")]
		public string CommuteFromLabel { get; set; }

		[JsonProperty(PropertyName = "commuteToLabel")]
		public string CommuteToLabel { get; set; }

		[JsonProperty(PropertyName = "isRoundTripOpted")]
		public int IsRoundTripOpted { get; set; }

		[JsonProperty(PropertyName = "fromHomeCommuteType")]
		public string FromHomeCommuteType { get; set; }

		[JsonProperty(PropertyName = "fromHomeCommuteTime")]
		public string FromHomeCommuteTime { get; set; }

		/// <summary>
		/// No JsonProperty, so with default settings it serializes as FromHomeCommuteTimeUIDisplay;
		/// code fills it from FromHomeCommuteTime for display.
		/// </summary>
		public string FromHomeCommuteTimeUIDisplay { get; set; }

		[JsonProperty(PropertyName = "fromOfficeCommuteType")]
		public string FromOfficeCommuteType { get; set; }

		[JsonProperty(PropertyName = "fromOfficeCommuteTime")]
		public string FromOfficeCommuteTime { get; set; }

		/// <summary>
		/// The from-office display string works the same way and is filled by code, not by the
		/// server key fromOfficeCommuteTime.
		/// </summary>
		public string FromOfficeCommuteTimeUIDisplay { get; set; }

		/// <summary>
		/// Each weekday has its own integer field rather than a shared mask, and each starts at 0
		/// unless JSON or code sets it.
		/// </summary>
		[JsonProperty(PropertyName = "daySundayActive")]
		public int DaySundayActive { get; set; }

		[JsonProperty(PropertyName = "dayMondayActive")]
		public int DayMondayActive { get; set; }

		[JsonProperty(PropertyName = "dayTuesdayActive")]
		public int DayTuesdayActive { get; set; }

		[JsonProperty(PropertyName = "dayWednesdayActive")]
		public int DayWednesdayActive { get; set; }

		[JsonProperty(PropertyName = "dayThursdayActive")]
		public int DayThursdayActive { get; set; }

		[JsonProperty(PropertyName = "dayFridayActive")]
		public int DayFridayActive { get; set; }

		[JsonProperty(PropertyName = "daySaturdayActive")]
		public int DaySaturdayActive { get; set; }

		[JsonProperty(PropertyName = "code")]
		public int Code { get; set; }

		[JsonProperty(PropertyName = "message")]
		public string Message { get; set; }

		[JsonProperty(PropertyName = "getAlerts")]
		public int GetAlerts { get; set; }

		[JsonProperty(PropertyName = "officeLocationId")]
		public int OfficeLocationId { get; set; }

		[JsonProperty(PropertyName = "officeLocationName")]
		public string OfficeLocationName { get; set; }

		[JsonProperty(PropertyName = "startDate")]
		public string StartDate { get; set; }

		[JsonProperty(PropertyName = "endDate")]
		public string EndDate { get; set; }

		/// <summary>
		/// Taken from the local clock when the instance is created, so an object kept and sent
		/// later carries its creation time.
		/// </summary>
		[JsonProperty(PropertyName = "currentTime")]
		public string CurrentTime { get; set; } = DateTime.Now.ToString(DateFormats.FullDateString);
	}
}
