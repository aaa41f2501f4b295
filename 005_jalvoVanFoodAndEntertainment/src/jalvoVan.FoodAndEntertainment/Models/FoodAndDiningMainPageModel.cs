/*
 * Deserialization shape for a restaurant reply. A wrapper holds a response with a code, a message
 * and a list of restaurants. Each restaurant has a logo, a name, a template string and a list of
 * occupancy groups, and each group holds entries of seats, color and visits. Members marked
 * Required.Always make Newtonsoft.Json throw a JsonSerializationException when the JSON lacks them
 * or gives null, so a partial payload fails as a whole.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace jalvoVan.FoodAndEntertainment.Models
{
    public class FoodAndDiningMainPageModel
    {
        [JsonProperty("response", Required = Required.Always)]
        public RestaurantResponse Response { get; set; }
    }

    public class RestaurantResponse
    {
        [JsonProperty("code", Required = Required.Always)]
        public long Code { get; set; }

        [JsonProperty("data", Required = Required.Always)]
        public List<RestaurantDetails> Data { get; set; }

        [JsonProperty("message", Required = Required.Always)]
        public string Message { get; set; }
    }

    public class RestaurantDetails
    {
        [JsonProperty("restaurantLogo", Required = Required.Always)]
        public string RestaurantLogo { get; set; }

        [JsonProperty("restaurantName", Required = Required.Always)]
        public string RestaurantName { get; set; }

        [JsonProperty("ocuupancy", Required = Required.Always)]
        public List<Ocuupancy> Ocuupancy { get; set; }

        [JsonProperty("foodItemTemplate", Required = Required.Always)]
        public string FoodItemTemplate { get; set; }
    }

    public class Ocuupancy
    {
        /// <summary>
        /// Unlike the other members, either occupancy list may be absent from a group, so each can
        /// stay null after deserialization.
        /// </summary>
        [JsonProperty("serviceOcuupancy", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public List<DiningOcuupancyElement> ServiceOcuupancy { get; set; }

        [JsonProperty("diningOcuupancy", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public List<DiningOcuupancyElement> DiningOcuupancy { get; set; }
    }

    public class DiningOcuupancyElement
    {
        [JsonProperty("visits", Required = Required.Always)]
        public long Visits { get; set; }

        [JsonProperty("color", Required = Required.Always)]
        public string Color { get; set; }

        [JsonProperty("seats", Required = Required.Always)]
        public string Seats { get; set; }
    }
}
