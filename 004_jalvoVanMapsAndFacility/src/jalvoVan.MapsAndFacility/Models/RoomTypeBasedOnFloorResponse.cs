/*
 * Has the same shape as the capacity reply, but "data" is a list of strings for room types, and
 * FilterDataList again holds selectable entries with a flag and a name.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace jalvoVan.MapsAndFacility.Models
{
    public class RoomTypeBasedOnFloorResponse
    {
        [JsonProperty(PropertyName = "response")]
        public RoomTypeBasedOnFloorList Response { get; set; }
    }
    public class RoomTypeBasedOnFloorList
    {
        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }

        [JsonProperty(PropertyName = "data")]
        public List<string> FilterData { get; set; }

        /// <summary>
        /// Not mapped by attribute, so it is null until filled from a matching key or by app code.
        /// </summary>
        public List<RoomTypeBasedOnFloorListDetails> FilterDataList { get; set; }

    }

    public class RoomTypeBasedOnFloorListDetails
    {

        public bool IsSelected { get; set; }

        public string BuildingName { get; set; }


    }
}
