using jalvoVan.Core.DateConstants;
using jalvoVan.ParkAndRide.Models.MyCar;
using Newtonsoft.Json;
using Prism.Mvvm;
using System;

namespace jalvoVan.ParkAndRide.Models.Carpool
{
    /// <seealso cref="jalvoVan.ParkAndRide.Models.MyCar.GetCarsResponseObject" />
    public class CarpoolBlockUserModel : GetCarsResponseObject
    {
        /// <summary>
        /// Gets or sets the wwid.
        /// </summary>
        /// <value>
        /// The wwid.
        /// </value>
        [JsonProperty(PropertyName = "wwid")]
        public string Wwid { get; set; }

        /// <summary>
        /// Gets or sets the blocked user wwid.
        /// </summary>
        /// <value>
        /// The blocked user wwid.
        /// </value>
        [JsonProperty(PropertyName = "blockedUserWwid")]
        public string BlockedUserWwid { get; set; }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>
        /// The status.
        /// </value>
        [JsonProperty(PropertyName = "status")]
        public int Status { get; set; }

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
