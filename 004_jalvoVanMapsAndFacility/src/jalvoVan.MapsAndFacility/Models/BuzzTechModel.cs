/*
 * Shapes the reply that GetRestroomstatusAPI deserializes: a result code and message plus a "data"
 * list. Each entry places one room by building, floor and room identifiers and reports its status
 * both as text and as a numeric id. None of these types notify on change, so they suit one-time
 * reads rather than live bindings.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Prism.Mvvm;
using Xamarin.Forms;

namespace jalvoVan.MapsAndFacility.Models
{
    public class BuzzTechModel
    {
        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }

        [JsonProperty(PropertyName = "data")]
        public List<BuzzTechDetails> BuzzTechList { get; set; }
    }
    public class BuzzTechDetails 
    {

        [JsonProperty(PropertyName = "buildingName")]
        public string BuildingName { get; set; }

        [JsonProperty(PropertyName = "gender")]
        public string Gender { get; set; }

        [JsonProperty(PropertyName = "color")]
        public string Color { get; set; }

        /// <summary>
        /// Room and floor each carry two separate identifiers (entity id and plain id or number)
        /// under different JSON keys, so keep them apart when mapping.
        /// </summary>
        [JsonProperty(PropertyName = "roomEntityId")]
        public int RoomEntityId { get; set; }

        [JsonProperty(PropertyName = "floorNo")]
        public int FloorNo { get; set; }

        [JsonProperty(PropertyName = "floorEntityId")]
        public int FloorEntityId { get; set; }

        [JsonProperty(PropertyName = "floorName")]
        public string FloorName { get; set; }

        [JsonProperty(PropertyName = "roomId")]
        public int RoomId { get; set; }

        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }

        [JsonProperty(PropertyName = "statusId")]
        public int StatusId { get; set; }

        [JsonProperty(PropertyName = "direction")]
        public string Direction { get; set; }

        /// <summary>
        /// The C# name is lower-case, but the attribute fixes the JSON key, so renaming the
        /// property doesn't change the mapping.
        /// </summary>
        [JsonProperty(PropertyName = "toiletRoomId")]
        public int toiletRoomId { get; set; }

        [JsonProperty(PropertyName = "toiletFWIRoomId")]
        public int ToiletFWIRoomId { get; set; }


    }
}
