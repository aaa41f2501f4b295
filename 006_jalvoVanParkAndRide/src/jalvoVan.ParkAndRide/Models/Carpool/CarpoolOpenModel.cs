using jalvoVan.ParkAndRide.Models.MyCar;
using Newtonsoft.Json;
using System.Collections.ObjectModel;

namespace jalvoVan.ParkAndRide.Models.Carpool
{
    /// <seealso cref="jalvoVan.ParkAndRide.Models.MyCar.GetCarsResponseObject" />
    public class CarpoolOpenModel : GetCarsResponseObject
    {
        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>
        /// The data.
        /// </value>
        [JsonProperty(PropertyName = "data")]
        public ObservableCollection<GetUserCarpoolOpenData> Data { get; set; }
    }

    /// <seealso cref="jalvoVan.ParkAndRide.Models.Carpool.PickupOrDropModel" />
    public class GetUserCarpoolOpenData : PickupOrDropModel
    {
        /// <summary>
        /// Gets or sets the show shimmer.
        /// </summary>
        /// <value>
        /// The show shimmer.
        /// </value>
        public bool ShowShimmer { get; set; }

        /// <summary>
        /// Starts as an empty collection so bindings never meet null before data is loaded. With
        /// Json.NET's default settings, an incoming "stopLocationsDetails" array is added into this
        /// existing instance rather than passed to the setter. The StopLocationsDetails
        /// notification therefore does not fire for it; the collection's own change events do.
        /// </summary>
        ObservableCollection<DynamicButtonModel> _stopLocationsDetails = new ObservableCollection<DynamicButtonModel>();

        /// <summary>
        /// Gets or sets the stop locations details.
        /// </summary>
        /// <value>
        /// The stop locations details.
        /// </value>
        [JsonProperty(PropertyName = "stopLocationsDetails")]
        public ObservableCollection<DynamicButtonModel> StopLocationsDetails
        {
            get
            {
                return _stopLocationsDetails;
            }
            set
            {
                _stopLocationsDetails = value;
                // Raised on every assignment, even of the same instance, so views re-read the
                // whole collection.
                RaisePropertyChanged(nameof(StopLocationsDetails));
            }

        }

        /// <summary>
        /// Has no JsonProperty attribute. It starts empty rather than null, so a binding to it sees
        /// no items instead of null until it is replaced.
        /// </summary>
        ObservableCollection<DynamicButtonModel> _pickupTimeList = new ObservableCollection<DynamicButtonModel>();

        /// <summary>
        /// Gets or sets the pickup time list.
        /// </summary>
        /// <value>
        /// The pickup time list.
        /// </value>
        public ObservableCollection<DynamicButtonModel> PickupTimeList
        {
            get
            {
                return _pickupTimeList;
            }
            set
            {
                _pickupTimeList = value;
                // Replacing the list raises this. Adding to or removing from the current list is
                // reported by the collection itself.
                RaisePropertyChanged(nameof(PickupTimeList));
            }

        }

        /// <summary>
        /// These UI-state properties notify on every set, so they can change after the item is
        /// bound. The JSON-mapped auto-properties below do not notify, so later changes to them
        /// will not show.
        /// </summary>
        bool _isExtendedLayoutVisible;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is extended layout visible.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is extended layout visible; otherwise, <c>false</c>.
        /// </value>
        public bool IsExtendedLayoutVisible
        {
            get
            {
                return _isExtendedLayoutVisible;
            }
            set
            {
                // The field is written before the event is raised, so handlers reading
                // IsExtendedLayoutVisible get the new value.
                _isExtendedLayoutVisible = value;
                RaisePropertyChanged(nameof(IsExtendedLayoutVisible));
            }

        }

        /// <summary>
        /// Defaults to false, so submit stays disabled until something sets it.
        /// </summary>
        bool _isSubmitEnable;

        /// <summary>
        /// Gets or sets a value indicating whether submit is enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if submit is enabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsSubmitEnable
        {
            get
            {
                return _isSubmitEnable;
            }
            set
            {
                // Nothing in this class recomputes this flag; it changes only when assigned.
                _isSubmitEnable = value;
                RaisePropertyChanged(nameof(IsSubmitEnable));
            }

        }

        /// <summary>
        /// Null until assigned, so a bound label shows nothing until then.
        /// </summary>
        string _chooseOptionsLabel;

        /// <summary>
        /// Gets or sets the choose options label.
        /// </summary>
        /// <value>
        /// The choose options label.
        /// </value>
        public string ChooseOptionsLabel
        {
            get
            {
                return _chooseOptionsLabel;
            }
            set
            {
                _chooseOptionsLabel = value;
                RaisePropertyChanged(nameof(ChooseOptionsLabel));
            }

        }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        [JsonProperty(PropertyName = "id")]
        public int ID { get; set; }

        /// <summary>
        /// Gets or sets the ride as driver.
        /// </summary>
        /// <value>
        /// The ride as driver.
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
        /// Separate from PickupTime, which carries the JSON "pickupTime" value. This display copy
        /// has no JsonProperty attribute, stays null until assigned and is not updated when
        /// PickupTime changes.
        /// </summary>
        string _pickupTimeUIDisplay;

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
                // Notifies on every set, so reformatting the time updates the bound text.
                RaisePropertyChanged(nameof(PickupTimeUIDisplay));
            }

        }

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
        /// Gets or sets the carmodel.
        /// </summary>
        /// <value>
        /// The carmodel.
        /// </value>
        [JsonProperty(PropertyName = "carmodel")]
        public string Carmodel { get; set; }

        /// <summary>
        /// Gets or sets the available seats.
        /// </summary>
        /// <value>
        /// The available seats.
        /// </value>
        [JsonProperty(PropertyName = "availableSeats")]
        public string AvailableSeats { get; set; }

        /// <summary>
        /// Gets or sets the pickup locations.
        /// </summary>
        /// <value>
        /// The pickup locations.
        /// </value>
        [JsonProperty(PropertyName = "pickupLocations")]
        public string PickupLocations { get; set; }

        /// <summary>
        /// Gets or sets the pickup location.
        /// </summary>
        /// <value>
        /// The pickup location.
        /// </value>
        [JsonProperty(PropertyName = "pickupLocation")]
        public string PickupLocation { get; set; }

        /// <summary>
        /// Gets or sets the stop locations.
        /// </summary>
        /// <value>
        /// The stop locations.
        /// </value>
        [JsonProperty(PropertyName = "stopLocations")]
        public string StopLocations { get; set; }

        /// <summary>
        /// Gets or sets the stop locations identifiers.
        /// </summary>
        /// <value>
        /// The stop locations identifiers.
        /// </value>
        [JsonProperty(PropertyName = "stopLocationsId")]
        public int[] StopLocationsId { get; set; }

        /// <summary>
        /// Gets or sets the name of the drop location.
        /// </summary>
        /// <value>
        /// The name of the drop location.
        /// </value>
        [JsonProperty(PropertyName = "dropLocation")]
        public string DropLocationName { get; set; }

        /// <summary>
        /// Gets or sets the pickup location identifier.
        /// </summary>
        /// <value>
        /// The pickup location identifier.
        /// </value>
        [JsonProperty(PropertyName = "pickUpLocationId")]
        public int PickUpLocationId { get; set; }

        /// <summary>
        /// Gets or sets the drop location identifier.
        /// </summary>
        /// <value>
        /// The drop location identifier.
        /// </value>
        [JsonProperty(PropertyName = "dropLocationId")]
        public int DropLocationId { get; set; }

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
        /// Gets or sets whether the ride is requested by the user.
        /// </summary>
        /// <value>
        /// The requested by user flag.
        /// </value>
        [JsonProperty(PropertyName = "isRequestedByUser")]
        public int IsRequestedByUser { get; set; }

        /// <summary>
        /// Gets or sets the name of the driver.
        /// </summary>
        /// <value>
        /// The name of the driver.
        /// </value>
        [JsonProperty(PropertyName = "driverName")]
        public string DriverName { get; set; }

        /// <summary>
        /// Gets or sets the name of the passenger.
        /// </summary>
        /// <value>
        /// The name of the passenger.
        /// </value>
        [JsonProperty(PropertyName = "passengerName")]
        public string PassengerName { get; set; }
    }
}
