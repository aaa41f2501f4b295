using jalvoVan.Core.DateConstants;
using jalvoVan.ParkAndRide.Models.MyCar;
using Newtonsoft.Json;
using Prism.Mvvm;
using System;

namespace jalvoVan.ParkAndRide.Models.Carpool
{
    /// <seealso cref="jalvoVan.ParkAndRide.Models.MyCar.GetCarsResponseObject" />
    public class UpdateCarpoolStatusModel : GetCarsResponseObject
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
        /// Gets or sets the status.
        /// </summary>
        /// <value>
        /// The status.
        /// </value>
        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }

        /// <summary>
        /// Gets or sets the wwid.
        /// </summary>
        /// <value>
        /// The wwid.
        /// </value>
        [JsonProperty(PropertyName = "wwid")]
        public string Wwid { get; set; }

        /// <summary>
        /// Gets or sets the reason.
        /// </summary>
        /// <value>
        /// The reason.
        /// </value>
        [JsonProperty(PropertyName = "reason")]
        public string Reason { get; set; }

        /// <summary>
        /// Gets or sets the rejected reason.
        /// </summary>
        /// <value>
        /// The rejected reason.
        /// </value>
        [JsonProperty(PropertyName = "rejectedReason")]
        public string RejectedReason { get; set; }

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
