using jalvoVan.Core.DateConstants;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace jalvoVan.ParkAndRide.Models.Carpool
{
    /// <seealso cref="jalvoVan.ParkAndRide.Models.Carpool.GetUserCarpoolAvailableData" />
    public class CarpoolRequestModel : GetUserCarpoolAvailableData
    {
        /// <summary>
        /// Gets or sets the wwid.
        /// </summary>
        /// <value>
        /// The wwid.
        /// </value>
        [JsonProperty(PropertyName = "wwid")]
        public string WWID { get; set; }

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
        public List<GetUserCarpoolAvailableData> Data { get; set; }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>
        /// The message.
        /// </value>
        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the travel date.
        /// </summary>
        /// <value>
        /// The travel date.
        /// </value>
        [JsonProperty(PropertyName = "travelDate")]
        public string TravelDate { get; set; }
    }
}
