using jalvoVan.ParkAndRide.Models.Commute;
using Newtonsoft.Json;

namespace jalvoVan.ParkAndRide.Models.Carpool
{
    /// <seealso cref="jalvoVan.ParkAndRide.Models.Commute.UserCommuteModel" />
    public class CarpoolDriverModel : UserCommuteModel
    {
        /// <summary>
        /// Gets or sets the show shimmer.
        /// </summary>
        /// <value>
        /// The show shimmer.
        /// </value>
        public bool ShowShimmer { get; set; }

        /// <summary>
        /// Gets or sets the stop locations.
        /// </summary>
        /// <value>
        /// The stop locations.
        /// </value>
        [JsonProperty(PropertyName = "stopLocations")]
        public int[] StopLocations { get; set; }

        /// <summary>
        /// Gets or sets the car model.
        /// </summary>
        /// <value>
        /// The car model.
        /// </value>
        [JsonProperty(PropertyName = "carModel")]
        public string CarModel { get; set; }

        /// <summary>
        /// Gets or sets the available seats.
        /// </summary>
        /// <value>
        /// The available seats.
        /// </value>
        [JsonProperty(PropertyName = "availableSeats")]
        public int AvailableSeats { get; set; }

        /// <summary>
        /// AdditionalDetails is the only property declared here that raises change notification.
        /// Edits to it reach bound views, but edits to the auto-properties here do not. It has no
        /// JsonProperty attribute, unlike the wire fields around it.
        /// </summary>
        string _additionalDetails;

        /// <summary>
        /// Gets or sets the additional details.
        /// </summary>
        /// <value>
        /// The additional details.
        /// </value>
        public string AdditionalDetails
        {
            get
            {
                return _additionalDetails;
            }
            set
            {
                // The field is written before the event is raised, so handlers reading
                // AdditionalDetails see the new value.
                _additionalDetails = value;
                // Raised on every set, even when the new value equals the old one. Setting it in a
                // loop therefore causes repeated UI updates.
                RaisePropertyChanged(nameof(AdditionalDetails));
            }

        }

        /// <summary>
        /// Gets or sets the additional traveltime.
        /// </summary>
        /// <value>
        /// The additional traveltime.
        /// </value>
        [JsonProperty(PropertyName = "additionalTraveltime")]
        public int AdditionalTraveltime { get; set; }

        /// <summary>
        /// Gets or sets the additional distance.
        /// </summary>
        /// <value>
        /// The additional distance.
        /// </value>
        [JsonProperty(PropertyName = "additionalDistance")]
        public int AdditionalDistance { get; set; }

        /// <summary>
        /// Gets or sets the name of the stop location.
        /// </summary>
        /// <value>
        /// The name of the stop location.
        /// </value>
        [JsonProperty(PropertyName = "stopLocationNames")]
        public string StopLocationNames { get; set; }

        /// <summary>
        /// Gets or sets the pickup days.
        /// </summary>
        /// <value>
        /// The pickup days.
        /// </value>
        [JsonProperty(PropertyName = "pickUpDays")]
        public string PickupDays { get; set; }

        /// <summary>
        /// Gets or sets the stop locations i ds.
        /// </summary>
        /// <value>
        /// The stop locations i ds.
        /// </value>
        [JsonProperty(PropertyName = "stopLocationId")]
        public int[] StopLocationsIDs { get; set; }
    }
}
