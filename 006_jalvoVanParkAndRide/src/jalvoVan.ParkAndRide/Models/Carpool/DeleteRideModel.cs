using jalvoVan.Core.DateConstants;
using jalvoVan.ParkAndRide.Models.MyCar;
using Newtonsoft.Json;
using Prism.Mvvm;
using System;

namespace jalvoVan.ParkAndRide.Models.Carpool
{
    /// <seealso cref="jalvoVan.ParkAndRide.Models.MyCar.GetCarsResponseObject" />
    public class DeleteRideModel : GetCarsResponseObject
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
        /// Gets or sets the current time.
        /// </summary>
        /// <value>
        /// The current time.
        /// </value>
        [JsonProperty(PropertyName = "currentTime")]
        public string CurrentTime { get; set; } = DateTime.Now.ToString(DateFormats.FullDateString);
    }
}
