using jalvoVan.ParkAndRide.Models.MyCar;
using Newtonsoft.Json;

namespace jalvoVan.ParkAndRide.Models.Carpool
{
    /// <seealso cref="jalvoVan.ParkAndRide.Models.MyCar.GetCarsResponseObject" />
    public class UpdateLiveLocationModel : GetCarsResponseObject
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        [JsonProperty(PropertyName = "id")]
        public int ID { get; set; }

        /// <summary>
        /// Gets or sets the wwid.
        /// </summary>
        /// <value>
        /// The wwid.
        /// </value>
        [JsonProperty(PropertyName = "wwid")]
        public string Wwid { get; set; }

        /// <summary>
        /// Gets or sets the current latitude.
        /// </summary>
        /// <value>
        /// The current latitude.
        /// </value>
        [JsonProperty(PropertyName = "currentLatitude")]
        public string CurrentLatitude { get; set; }

        /// <summary>
        /// Gets or sets the current longitude.
        /// </summary>
        /// <value>
        /// The current longitude.
        /// </value>
        [JsonProperty(PropertyName = "currentLongitude")]
        public string CurrentLongitude { get; set; }
    }
}
