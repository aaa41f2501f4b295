using jalvoVan.Core.DateConstants;
using Newtonsoft.Json;
using Prism.Mvvm;
using System.Collections.ObjectModel;

namespace jalvoVan.ParkAndRide.Models.Carpool
{
    /// <seealso cref="jalvoVan.ParkAndRide.Models.Carpool.PickupOrDropModel" />
    public class GetUserCarpoolAvailableData : PickupOrDropModel
    {
        /// <summary>
        /// Gets or sets the show shimmer.
        /// </summary>
        /// <value>
        /// The show shimmer.
        /// </value>
        public bool ShowShimmer { get; set; }

        /// <summary>
        /// Gets or sets the ride as as driver.
        /// </summary>
        /// <value>
        /// The ride as as driver.
        /// </value>
        [JsonProperty(PropertyName = "rideAsDriver")]
        public int RideAsDriver { get; set; }

        /// <summary>
        /// Gets or sets the pickup time.
        /// </summary>
        /// <value>
        /// The pickup time.
        /// </value>
        [JsonProperty(PropertyName = "pickupTime")]
        public string PickupTime { get; set; }

        /// <summary>
        /// Separate from PickupTime, which carries the JSON "pickupTime" value. This display string
        /// has no JsonProperty attribute, is null until assigned and is not updated when PickupTime
        /// changes.
        /// </summary>
        private string _pickupTimeUIDisplay;

        /// <summary>
        /// Gets or sets the pickup time UI display.
        /// </summary>
        /// <value>
        /// The pickup time UI display.
        /// </value>
        public string PickupTimeUIDisplay
        {
            get
            {
                return _pickupTimeUIDisplay;
            }
            set
            {
                _pickupTimeUIDisplay = value;
                // Notifies on every set, while PickupTime itself is an auto-property and does not
                // notify.
                RaisePropertyChanged(nameof(PickupTimeUIDisplay));
            }

        }



        /// <summary>
        /// Starts empty rather than null, so a binding sees no items until the list is filled or
        /// replaced. With no JsonProperty or JsonIgnore here, Json.NET's default settings still
        /// write these UI members under their property names when a CarpoolRequestModel built on
        /// this class is serialized.
        /// </summary>
        ObservableCollection<DynamicButtonModel> _availablePickupTimeList = new ObservableCollection<DynamicButtonModel>();

        /// <summary>
        /// Gets or sets the available pickup time list.
        /// </summary>
        /// <value>
        /// The available pickup time list.
        /// </value>
        public ObservableCollection<DynamicButtonModel> AvailablePickupTimeList
        {
            get
            {
                return _availablePickupTimeList;
            }
            set
            {
                _availablePickupTimeList = value;
                // Replacing the list raises this. Changes inside the current list are reported by
                // the collection's own CollectionChanged.
                RaisePropertyChanged(nameof(AvailablePickupTimeList));
            }

        }

        /// <summary>
        /// Gets or sets the pickup location identifier.
        /// </summary>
        /// <value>
        /// The pickup location identifier.
        /// </value>
        [JsonProperty(PropertyName = "pickupLocationId")]
        public int PickupLocationId { get; set; }

        /// <summary>
        /// Gets or sets the passenger setting identifier.
        /// </summary>
        /// <value>
        /// The passenger setting identifier.
        /// </value>
        [JsonProperty(PropertyName = "passengerSettingId")]
        public int PassengerSettingId { get; set; }

        /// <summary>
        /// Gets or sets the available seats.
        /// </summary>
        /// <value>
        /// The available seats.
        /// </value>
        [JsonProperty(PropertyName = "availableSeats")]
        public int AvailableSeats { get; set; }

        /// <summary>
        /// Gets or sets the drop location identifier.
        /// </summary>
        /// <value>
        /// The drop location identifier.
        /// </value>
        [JsonProperty(PropertyName = "dropLocationId")]
        public int DropLocationId { get; set; }

        /// <summary>
        /// UI-only flag that notifies on every set and starts false.
        /// </summary>
        bool _isExtendedSendRequestLayoutVisible;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is extended send request layout visible.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is extended send request layout visible; otherwise, <c>false</c>.
        /// </value>
        public bool IsExtendedSendRequestLayoutVisible
        {
            get
            {
                return _isExtendedSendRequestLayoutVisible;
            }
            set
            {
                _isExtendedSendRequestLayoutVisible = value;
                // Raised after the field is written, so handlers read the new value.
                RaisePropertyChanged(nameof(IsExtendedSendRequestLayoutVisible));
            }

        }

        /// <summary>
        /// Gets or sets the carmodel.
        /// </summary>
        /// <value>
        /// The carmodel.
        /// </value>
        [JsonProperty(PropertyName = "carmodel")]
        public string Carmodel { get; set; }

        /// <summary>
        /// Gets or sets the drop location.
        /// </summary>
        /// <value>
        /// The drop location.
        /// </value>
        [JsonProperty(PropertyName = "dropLocation")]
        public string DropLocation { get; set; }

        /// <summary>
        /// Gets or sets the pickup location.
        /// </summary>
        /// <value>
        /// The pickup location.
        /// </value>
        [JsonProperty(PropertyName = "pickupLocation")]
        public string PickupLocation { get; set; }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets from label.
        /// </summary>
        /// <value>
        /// From label.
        /// </value>
        [JsonProperty(PropertyName = "commuteFromLabel")]
        public string CommuteFromLabel { get; set; }

        /// <summary>
        /// Gets or sets to label.
        /// </summary>
        /// <value>
        /// To label.
        /// </value>
        [JsonProperty(PropertyName = "commuteToLabel")]
        public string CommuteToLabel { get; set; }

        /// <summary>
        /// Gets or sets the driver setting identifier.
        /// </summary>
        /// <value>
        /// The driver setting identifier.
        /// </value>
        [JsonProperty(PropertyName = "driverSettingId")]
        public int DriverSettingId { get; set; }
    }
}
