using Newtonsoft.Json;
using System.Collections.Generic;

namespace jalvoVan.ParkAndRide.Models.Carpool
{
    /// <summary>
    /// Response wrapper for the location list. Code is read as a string here, whereas
    /// CarpoolGenericPostResponse reads it as an int.
    /// </summary>
    public class CarpoolLocationsModel
    {
        /// <summary>
        /// Gets or sets the response code.
        /// </summary>
        /// <value>
        /// The response code.
        /// </value>
        [JsonProperty(PropertyName = "code")]
        public string ResponseCode { get; set; }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>
        /// The message.
        /// </value>
        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>
        /// The data.
        /// </value>
        [JsonProperty(PropertyName = "data")]
        public List<CarpoolLocations> Data { get; set; }
    }
}
