/*
 * Identifies one commute setting by id and stamps it with the local time when the instance is
 * created, formatted by DateFormats.FullDateString.
 */
using jalvoVan.Core.DateConstants;
using jalvoVan.ParkAndRide.Models.MyCar;
using Newtonsoft.Json;
using System;

namespace jalvoVan.ParkAndRide.Models.Commute
{
	public class DeleteCommuteSettingModel : GetCarsResponseObject
	{
		[JsonProperty(PropertyName = "commuteSettingId")]
		public int CommuteSettingId { get; set; }

		[JsonProperty(PropertyName = "currentTime")]
		public string CurrentTime { get; set; } = DateTime.Now.ToString(DateFormats.FullDateString);
	}
}
