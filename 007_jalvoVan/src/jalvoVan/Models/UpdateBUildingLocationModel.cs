/*
 * Sent to record the user's chosen building by id and wwid; the server's building location reply
 * is read from its response property.
 */
using Newtonsoft.Json;

namespace jalvoVan.Models
{
    public class UpdateBUildingLocationModel
    {
        [JsonProperty(PropertyName = "buildingId")]
        public int BuildingId { get; set; }

        [JsonProperty(PropertyName = "wwid")]
        public string Wwid { get; set; }


        [JsonProperty(PropertyName = "response")]
        public BuildingLocationModel Response { get; set; }
    }
}
