/*
 * JSON shapes for room control requests and replies: air conditioning on or off, a room's lighting
 * group, and set-lighting commands. Newtonsoft's JsonProperty maps each C# property to a camelCase
 * wire name.
 */
using Newtonsoft.Json;

namespace jalvoVan.Bulletin.RoomControl.Models
{
    public class AcOnOffModel
    {
        [JsonProperty(PropertyName = "value")]
        public string Value { get; set; }

        [JsonProperty(PropertyName = "roomName")]
        public string RoomName { get; set; }
    }

    public class ResponseModel
    {
        [JsonProperty(PropertyName = "value")]
        public int Value { get; set; }
    }

    public class LightingModel
    {
        [JsonProperty(PropertyName = "value")]
        public string Value { get; set; }
    }

    public class LightingRoomModel
    {
        [JsonProperty(PropertyName = "roomName")]
        public string RoomName { get; set; }

        [JsonProperty(PropertyName = "responseData")]
        public LightingRoomData responseData { get; set; }
    }

    public class LightingRoomData
    {
        [JsonProperty(PropertyName = "group")]
        public string Group { get; set; }
    }

    /// <summary>
    /// A lighting command carries room, group, dim level, colour-tune level, scene and command
    /// together. Unset ints serialize as 0, and ints missing from a reply stay 0.
    /// </summary>
    public class SetLigthingValueModel
    {
        [JsonProperty(PropertyName = "roomName")]
        public string RoomName { get; set; }

        [JsonProperty(PropertyName = "groupName")]
        public string GroupName { get; set; }

        [JsonProperty(PropertyName = "dimValue")]
        public int DimValue { get; set; }

        [JsonProperty(PropertyName = "value")]
        public string Value { get; set; }

        [JsonProperty(PropertyName = "colorTuneValue")]
        public int ColorTuneValue { get; set; }

        [JsonProperty(PropertyName = "scene")]
        public string Scene { get; set; }

        [JsonProperty(PropertyName = "command")]
        public string Command { get; set; }
    }
}
