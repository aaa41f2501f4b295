/*
 * Carries a temperature-change request or its reply as JSON through Newtonsoft.Json. The email,
 * floor, room, workspace and tempType fields locate the request, and code and message carry the
 * reply.
 */
using Newtonsoft.Json;

namespace jalvoVan.ParkAndRide.Models.DeskControl
{
    public class ChangeTemparatureModel
    {
        [JsonProperty(PropertyName = "email")]
        public string Email { get; set; }

        [JsonProperty(PropertyName = "floor")]
        public string Floor { get; set; }

        [JsonProperty(PropertyName = "room_name")]
        public string RoomName { get; set; }

        [JsonProperty(PropertyName = "workspace")]
        public string Workspace { get; set; }

        [JsonProperty(PropertyName = "tempType")]
        public string TempType { get; set; }

        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }

    }
}
