/*
 * Builds a chain of favourite-desk payloads. GenericResponse holds a code, a message and a DeskMap
 * data object, and DeskMap adds the desk location map id. FavDeskWrap adds the email and building
 * id, and FavDeskPost adds the floor name, workspace, cubicle number and wwid. Because each class
 * inherits GenericResponse, every request object also carries code, message and data.
 */
using Newtonsoft.Json;

namespace jalvoVan.ParkAndRide.Models.DeskControl
{
    public class FavDeskPost : FavDeskWrap
    {
        [JsonProperty("entityFloorName")]
        public string EntityFloorName { get; set; }

        [JsonProperty("workspaceName")]
        public string WorkspaceName { get; set; }

        [JsonProperty("cubicNumber")]
        public string CubicNumber { get; set; }

        [JsonProperty("wwid")]
        public string Wwid { get; set; }
    }

    public class FavDeskWrap : DeskMap
    {
        [JsonProperty("emailId")]
        public string EmailId { get; set; }

        [JsonProperty("buildingId")]
        public int BuildingId { get; set; }
    }

    public class DeskMap : GenericResponse
    {
        [JsonProperty("deskLocationMapId")]
        public int DeskLocationMapId { get; set; }
    }

    public class GenericResponse
    {
        [JsonProperty("code")]
        public int Code { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        /// <summary>
        /// Data is itself a DeskMap, so a reply's map id sits one level down, under "data".
        /// </summary>
        [JsonProperty("data")]
        public DeskMap Data { get; set; }
    }
}
