using jalvoVan.Core.DateConstants;
using jalvoVan.ParkAndRide.Models.MyCar;
using Newtonsoft.Json;
using Prism.Mvvm;
using System.Collections.ObjectModel;

namespace jalvoVan.ParkAndRide.Models.Carpool
{
    /// <seealso cref="jalvoVan.ParkAndRide.Models.MyCar.GetCarsResponseObject" />
    public class CarpoolCompletedModel : GetCarsResponseObject
    {
        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>
        /// The data.
        /// </value>
        [JsonProperty(PropertyName = "data")]
        public ObservableCollection<GetUserCarpoolCompletedData> Data { get; set; }
    }

    /// <seealso cref="jalvoVan.ParkAndRide.Models.Carpool.PickupOrDropModel" />
    public class GetUserCarpoolCompletedData : PickupOrDropModel
    {
        /// <summary>
        /// Gets or sets the show shimmer.
        /// </summary>
        /// <value>
        /// The show shimmer.
        /// </value>
        public bool ShowShimmer { get; set; }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        [JsonProperty(PropertyName = "id")]
        public int ID { get; set; }

        /// <summary>
        /// Gets or sets the ride as as driver.
        /// </summary>
        /// <value>
        /// The ride as as driver.
        /// </value>
        [JsonProperty(PropertyName = "rideAsDriver")]
        public int RideAsDriver { get; set; }

        /// <summary>
        /// Gets or sets the location.
        /// </summary>
        /// <value>
        /// The location.
        /// </value>
        [JsonProperty(PropertyName = "location")]
        public string Location { get; set; }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the subtitle.
        /// </summary>
        /// <value>
        /// The subtitle.
        /// </value>
        [JsonProperty(PropertyName = "subtitle")]
        public string Subtitle { get; set; }

        /// <summary>
        /// Gets or sets the day.
        /// </summary>
        /// <value>
        /// The day.
        /// </value>
        [JsonProperty(PropertyName = "day")]
        public string Day { get; set; }

        /// <summary>
        /// Gets or sets the passenger wwid.
        /// </summary>
        /// <value>
        /// The passenger wwid.
        /// </value>
        [JsonProperty(PropertyName = "passengerWwid")]
        public string PassengerWwid { get; set; }

        /// <summary>
        /// Gets or sets the driver wwid.
        /// </summary>
        /// <value>
        /// The driver wwid.
        /// </value>
        [JsonProperty(PropertyName = "driverWwid")]
        public string DriverWwid { get; set; }

        /// <summary>
        /// Gets or sets the like.
        /// </summary>
        /// <value>
        /// The like.
        /// </value>
        [JsonProperty(PropertyName = "like")]
        public int Like { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is comment available.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is comment available; otherwise, <c>false</c>.
        /// </value>
        [JsonProperty(PropertyName = "isCommentAvailable")]
        public int IsCommentAvailable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is user blocked.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is user blocked; otherwise, <c>false</c>.
        /// </value>
        [JsonProperty(PropertyName = "isUserBlocked")]
        public int IsUserBlocked { get; set; }

        /// <summary>
        /// Gets or sets the passenger information.
        /// </summary>
        /// <value>
        /// The passenger information.
        /// </value>
        [JsonProperty(PropertyName = "passengerInfo")]
        public ObservableCollection<PassengerInformation> PassengerInfo { get; set; }

        /// <summary>
        /// Gets or sets the comment.
        /// </summary>
        /// <value>
        /// The comment.
        /// </value>
        [JsonProperty(PropertyName = "comment")]
        public string Comment { get; set; }

    }
}
