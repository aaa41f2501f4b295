using jalvoVan.ParkAndRide.Models.MyCar;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace jalvoVan.ParkAndRide.Models.Carpool
{
    /// <seealso cref="jalvoVan.ParkAndRide.Models.MyCar.GetCarsResponseObject" />
    public class RideRequestListModel : GetCarsResponseObject
    {
        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>
        /// The data.
        /// </value>
        [JsonProperty(PropertyName = "data")]
        public List<CarpoolPassengerModel> Data { get; set; }
    }
}
