/*
 * Wraps the floor-wise room list read from a JSON "floorMap" array.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace jalvoVan.Core.Models
{
    public class FloorWiseRoomDetailsList
    {
        [JsonProperty(PropertyName = "floorMap")]
        public List<FloorWiseRoomDetails> FloorWiseRoomList { get; set; }

    }
}
