/*
 * The outer object carries origin, user id and office location id and receives a data list of
 * travel options. Each option holds labels, mode, info texts, map places and nested travel
 * details. Each detail holds a duration, time texts and TravelDetails steps, the same step type
 * the suggested-rides model uses.
 */
using jalvoVan.Core;
using jalvoVan.ParkAndRide.Models.MyCar;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace jalvoVan.ParkAndRide.Models.Commute
{
	public class UserTravelDataModel : GetCarsResponseObject
	{
		[JsonProperty(PropertyName = "data")]
		public ObservableCollection<GetUserTravelData> Data { get; set; }

		[JsonProperty(PropertyName = "commuteFrom")]
		public string CommuteFrom { get; set; }

		/// <summary>
		/// WWID and OfficeLocationId are copied from CoreAppData when the instance is constructed.
		/// CoreAppData must therefore hold the current values before creation, and later changes do
		/// not reach an existing instance.
		/// </summary>
		[JsonProperty(PropertyName = "wwid")]
		public string WWID { get; set; } = CoreAppData.UserID;

		[JsonProperty(PropertyName = "officeLocationId")]
		public int OfficeLocationId { get; set; } = CoreAppData.CarpoolOfficeLocationId;
	}

	public class GetUserTravelData
	{
		/// <summary>
		/// These two keys begin with an upper-case letter and end in a lower-case label, unlike the
		/// other keys; serialization writes them exactly as spelled here.
		/// </summary>
		[JsonProperty(PropertyName = "CommuteTolabel")]
		public string CommuteToLabel { get; set; }
		[JsonProperty(PropertyName = "CommuteFromlabel")]
		public string CommuteFromLabel { get; set; }
		[JsonProperty(PropertyName = "subTitle")]
		public string SubTitle { get; set; }
		[JsonProperty(PropertyName = "commuteModeId")]
		public int CommuteModeID { get; set; }
		[JsonProperty(PropertyName = "commuteModeName")]
		public string CommuteModeName { get; set; }
		[JsonProperty(PropertyName = "generalInfo")]
		public string GeneralInfo { get; set; }
		[JsonProperty(PropertyName = "title")]
		public string Title { get; set; }
		[JsonProperty(PropertyName = "data")]
		public ObservableCollection<GetUserTravelDetails> Data { get; set; }
		/// <summary>
		/// Place has no parameterless constructor, so each entry is built through its constructor
		/// from keys matching address, description, position and iconNumber.
		/// </summary>
		[JsonProperty(PropertyName = "places")]
		public ObservableCollection<Place> Places { get; set; }
		[JsonProperty(PropertyName = "travelTime")]
		public string TravelTime { get; set; }
	}

	public class GetUserTravelDetails
	{
		[JsonProperty(PropertyName = "travelDuration")]
		public string TravelDuration { get; set; }
		[JsonProperty(PropertyName = "travelDetails")]
		public List<TravelDetails> TravelDetailsData { get; set; }
		[JsonProperty(PropertyName = "travelTimeInfo")]
		public string TravelTimeInfo { get; set; }
		/// <summary>
		/// Key spelled leaveFrominfo, with a lower-case i, unlike travelTimeInfo beside it.
		/// </summary>
		[JsonProperty(PropertyName = "leaveFrominfo")]
		public string LeaveFrominfo { get; set; }
	}

	public class TravelDetails
	{
		[JsonProperty(PropertyName = "vehicleNo")]
		public string VehicleNo { get; set; }
		[JsonProperty(PropertyName = "stepModeIcon")]
		public string StepModeIcon { get; set; }
		[JsonProperty(PropertyName = "stepDuration")]
		public string StepDuration { get; set; }
		[JsonProperty(PropertyName = "stepMode")]
		public string StepMode { get; set; }
	}
}
