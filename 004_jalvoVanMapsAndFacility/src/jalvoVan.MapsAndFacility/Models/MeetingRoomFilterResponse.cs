/*
 * Maps the meeting-room filter reply, nested under "response" with a code, a message and a "data"
 * list. Each entry describes one floor of a building: its ids, number, name and map image URL,
 * plus a room type and a capacity.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace jalvoVan.MapsAndFacility.Models
{
    public class MeetingRoomFilterResponse
    {
        [JsonProperty(PropertyName = "response")]
        public MeetingRoomFilter Response { get; set; }
    }

    public class MeetingRoomFilter
    {
        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }

        [JsonProperty(PropertyName = "data")]
        public List<MeetingRoomFilterDetails> FilterData { get; set; }

    }
    public class MeetingRoomFilterDetails
    {

        [JsonProperty(PropertyName = "floorId")]
        public int FloorId { get; set; }

        [JsonProperty(PropertyName = "buildingName")]
        public string BuildingName { get; set; }

        [JsonProperty(PropertyName = "floorMapImageURL")]
        public string FloorMapImageURL { get; set; }

        /// <summary>
        /// The JSON key is the all lower-case "floorno" and holds the number, while "floorName"
        /// holds the display text.
        /// </summary>
        [JsonProperty(PropertyName = "floorno")]
        public int Floorno { get; set; }

        [JsonProperty(PropertyName = "floorName")]
        public string FloorName { get; set; }

        [JsonProperty(PropertyName = "roomType")]
        public string RoomType { get; set; }

        /// <summary>
        /// Capacity arrives as a string, not a number, so compare or sort it only after parsing.
        /// </summary>
        [JsonProperty(PropertyName = "capacity")]
        public string Capacity { get; set; }

        [JsonProperty(PropertyName = "buildingId")]
        public int BuildingId { get; set; }

        [JsonProperty(PropertyName = "campusId")]
        public int CampusId { get; set; }

    }
}
