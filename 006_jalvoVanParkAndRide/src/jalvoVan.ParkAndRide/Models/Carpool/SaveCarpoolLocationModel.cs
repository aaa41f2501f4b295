using jalvoVan.Core.DateConstants;
using Newtonsoft.Json;
using System;

namespace jalvoVan.ParkAndRide.Models.Carpool
{
    /// <seealso cref="jalvoVan.ParkAndRide.Models.Carpool.CarpoolGenericPostResponse" />
    public class SaveCarpoolLocationModel : CarpoolGenericPostResponse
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
        /// Gets or sets the location identifier.
        /// </summary>
        /// <value>
        /// The location identifier.
        /// </value>
        [JsonProperty(PropertyName = "locationId")]
        public int LocationID { get; set; }

        /// <summary>
        /// Gets or sets the current time.
        /// </summary>
        /// <value>
        /// The current time.
        /// </value>
        [JsonProperty(PropertyName = "currentTime")]
        public string CurrentTime { get; set; } = DateTime.Now.ToString(DateFormats.FullDateString);
    }
}
