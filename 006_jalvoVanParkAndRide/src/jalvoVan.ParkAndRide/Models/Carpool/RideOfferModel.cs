using jalvoVan.ParkAndRide.Models.Commute;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace jalvoVan.ParkAndRide.Models.Carpool
{
    /// <seealso cref="jalvoVan.ParkAndRide.Models.Commute.UserCommuteModel" />
    public class RideOfferModel : UserCommuteModel
    {
        /// <summary>
        /// Gets or sets the office location identifier.
        /// </summary>
        /// <value>
        /// The office location identifier.
        /// </value>
        [JsonProperty(PropertyName = "officeLocationId")]
        public int OfficeLocationID { get; set; }

        /// <summary>
        /// Gets or sets the available seats.
        /// </summary>
        /// <value>
        /// The available seats.
        /// </value>
        [JsonProperty(PropertyName = "availableSeats")]
        public int AvailableSeats { get; set; }

        /// <summary>
        /// Gets or sets the name of the car model.
        /// </summary>
        /// <value>
        /// The name of the car model.
        /// </value>
        [JsonProperty(PropertyName = "carModel")]
        public string CarModel { get; set; }

        /// <summary>
        /// Gets or sets the name of the stop location.
        /// </summary>
        /// <value>
        /// The name of the stop location.
        /// </value>
        [JsonProperty(PropertyName = "stopLocationNames")]
        public string StopLocationNames { get; set; }

        /// <summary>
        /// Gets or sets the stop location identifier.
        /// </summary>
        /// <value>
        /// The stop location identifier.
        /// </value>
        [JsonProperty(PropertyName = "stopLocationId")]
        public List<int> StopLocationId { get; set; }

        /// <summary>
        /// Gets or sets the additional distance.
        /// </summary>
        /// <value>
        /// The additional distance.
        /// </value>
        [JsonProperty(PropertyName = "additionalDistance")]
        public string AdditionalDistance { get; set; }

        /// <summary>
        /// Gets or sets the pickup days.
        /// </summary>
        /// <value>
        /// The pickup days.
        /// </value>
        public string PickupDays { get; set; }
    }
}
