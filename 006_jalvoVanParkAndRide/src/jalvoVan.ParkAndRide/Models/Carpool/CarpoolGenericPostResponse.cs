using Newtonsoft.Json;
using System.Collections.Generic;

namespace jalvoVan.ParkAndRide.Models.Carpool
{
    /// <summary>
    /// Shared reply shape for carpool posts: an int code, a message, and data as a list of strings.
    /// SaveCarpoolLocationModel inherits these alongside its own request fields.
    /// </summary>
    public class CarpoolGenericPostResponse
    {
        /// <summary>
        /// Gets or sets the code.
        /// </summary>
        /// <value>
        /// The code.
        /// </value>
        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }

        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>
        /// The data.
        /// </value>
        [JsonProperty(PropertyName = "data")]
        public List<string> Data { get; set; }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>
        /// The message.
        /// </value>
        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
    }
}
