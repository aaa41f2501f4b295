/*
 * Maps the room-capacity reply: under "response" come a code, a message and a "data" list of
 * integers, and FilterDataList holds a separate list of selectable entries.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
namespace jalvoVan.MapsAndFacility.Models
{
    public class RoomCapacityBasedOnFloorResponse
    {
        [JsonProperty(PropertyName = "response")]
        public RoomCapacityBasedOnFloorList Response { get; set; }
    }

    public class RoomCapacityBasedOnFloorList
    {
        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }

        [JsonProperty(PropertyName = "data")]
        public List<int> FilterData { get; set; }

        /// <summary>
        /// Has no JsonProperty, so it stays null unless the payload has a matching key or app code
        /// assigns it.
        /// </summary>
        public List<RoomCapacityBasedOnFloorListDetails> FilterDataList { get; set; }

    }
    public class RoomCapacityBasedOnFloorListDetails
    {

        public bool IsSelected { get; set; }

        public string BuildingName { get; set; }


    }
}
