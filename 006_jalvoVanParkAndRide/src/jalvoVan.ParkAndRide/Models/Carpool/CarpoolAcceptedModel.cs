/*
 * Defines the JSON shapes for carpool ride lists. One response wraps a list of accepted rides,
 * each holding ride ids, times, labels and a nested list of passengers. A second model for
 * available rides carries query fields such as date, office and paging window beside its data
 * list. The collections are ObservableCollection, so bound lists see added and removed items. The
 * properties without JsonProperty raise PropertyChanged on every set, so bound views refresh when
 * code fills them after deserialization.
 */
using jalvoVan.ParkAndRide.Models.MyCar;
using Newtonsoft.Json;
using Prism.Mvvm;
using System.Collections.ObjectModel;

namespace jalvoVan.ParkAndRide.Models.Carpool
{
	/// <summary>
	/// Null when the JSON has no data key or sends null, so callers must check before iterating.
	/// </summary>
	public class CarpoolAcceptedModel : GetCarsResponseObject
	{
		[JsonProperty(PropertyName = "data")]
		public ObservableCollection<GetUserCarpoolAcceptedData> Data { get; set; }
	}

	/// <summary>
	/// Mixes server fields with UI-only state. ShowShimmer, PickupTimeUIDisplay and
	/// PickupOrStartTimeLabel have no JsonProperty, so with default Newtonsoft settings they
	/// serialize under their C# names and are filled only if the JSON uses those exact names.
	/// </summary>
	public class GetUserCarpoolAcceptedData : PickupOrDropModel
	{
		/// <summary>
		/// A plain auto-property, so a view bound to it is not told when it changes after binding.
		/// </summary>
		public bool ShowShimmer { get; set; } = false;

		[JsonProperty(PropertyName = "driverRideId")]
		public int DriverRideId { get; set; }

		[JsonProperty(PropertyName = "rideAsDriver")]
		public int RideAsDriver { get; set; }

		[JsonProperty(PropertyName = "pickupTime")]
		public string PickupTime { get; set; }

		/// <summary>
		/// The formatted pick-up time is stored apart from PickupTime, so the raw server string
		/// stays as received.
		/// </summary>
		private string _pickupTimeUIDisplay;
		public string PickupTimeUIDisplay
		{
			get
			{
				return _pickupTimeUIDisplay;
			}
			set
			{
				_pickupTimeUIDisplay = value;
				// Notifies on every assignment, even when the value is unchanged, so bound views
				// re-read it each time.
				RaisePropertyChanged("PickupTimeUIDisplay");
			}
		}

		[JsonProperty(PropertyName = "chatAdminWwid")]
		public string ChatAdminWWID { get; set; }
		[JsonProperty(PropertyName = "location")]
		public string Location { get; set; }
		[JsonProperty(PropertyName = "title")]
		public string Title { get; set; }
		[JsonProperty(PropertyName = "dropLocations")]
		public string DropLocations { get; set; }
		[JsonProperty(PropertyName = "rideStatus")]
		public string RideStatus { get; set; }
		[JsonProperty(PropertyName = "passengerRideId")]
		public int PassengerRideId { get; set; }
		[JsonProperty(PropertyName = "contactNo")]
		public string ContactNo { get; set; }
		/// <summary>
		/// Each entry is a PassengerInformation that carries its own ride ids and notifying UI
		/// state.
		/// </summary>
		[JsonProperty(PropertyName = "passengerInfo")]
		public ObservableCollection<PassengerInformation> PassengerInfo { get; set; }

		private string _pickupOrStartTimeLabel;
		public string PickupOrStartTimeLabel
		{
			get
			{
				return _pickupOrStartTimeLabel;
			}
			set
			{
				_pickupOrStartTimeLabel = value;
				// The label text is set by code, not by JSON, and it notifies so the shown caption
				// can switch after the list is bound.
				RaisePropertyChanged("PickupOrStartTimeLabel");
			}
		}

		[JsonProperty(PropertyName = "commuteFromLabel")]
		public string CommuteFromLabel { get; set; }

		[JsonProperty(PropertyName = "commuteToLabel")]
		public string CommuteToLabel { get; set; }
	}

	/// <summary>
	/// One passenger of an accepted ride. Server fields are plain auto-properties. The pick-up time
	/// display text, the pick-up button caption and its visibility notify through BindableBase, so
	/// each passenger row can change them on its own.
	/// </summary>
	public class PassengerInformation : BindableBase
	{
		[JsonProperty(PropertyName = "driverRideId")]
		public int DriverRideId { get; set; }
		[JsonProperty(PropertyName = "passengerName")]
		public string PassengerName { get; set; }
		[JsonProperty(PropertyName = "chatAdminWwid")]
		public string ChatAdminWWID { get; set; }
		[JsonProperty(PropertyName = "pickupTime")]
		public string PickupTime { get; set; }

		private string _pickupTimeUIDisplay;
		public string PickupTimeUIDisplay
		{
			get
			{
				return _pickupTimeUIDisplay;
			}
			set
			{
				_pickupTimeUIDisplay = value;
				RaisePropertyChanged("PickupTimeUIDisplay");
			}
		}

		[JsonProperty(PropertyName = "location")]
		public string Location { get; set; }
		[JsonProperty(PropertyName = "passengerRideId")]
		public int PassengerRideId { get; set; }
		[JsonProperty(PropertyName = "passengerStatus")]
		public string PassengerStatus { get; set; }

		private string _pickupButtonName;
		public string PickupButtonName
		{
			get
			{
				return _pickupButtonName;
			}
			set
			{
				_pickupButtonName = value;
				RaisePropertyChanged("PickupButtonName");
			}
		}

		/// <summary>
		/// Starts false and stays false until code sets it, because no JSON key maps to it.
		/// </summary>
		private bool _isPickupButtonVisible;
		public bool IsPickupButtonVisible
		{
			get
			{
				return _isPickupButtonVisible;
			}
			set
			{
				_isPickupButtonVisible = value;
				RaisePropertyChanged("IsPickupButtonVisible");
			}
		}

		/// <summary>
		/// Like, IsCommentAvailable and IsUserBlocked are JSON integers, not booleans, so callers
		/// compare them as numbers.
		/// </summary>
		[JsonProperty(PropertyName = "like")]
		public int Like { get; set; }
		[JsonProperty(PropertyName = "subtitle")]
		public string Subtitle { get; set; }
		[JsonProperty(PropertyName = "isCommentAvailable")]
		public int IsCommentAvailable { get; set; }
		[JsonProperty(PropertyName = "isUserBlocked")]
		public int IsUserBlocked { get; set; }
		[JsonProperty(PropertyName = "passengerWwid")]
		public string PassengerWwid { get; set; }
		[JsonProperty(PropertyName = "driverWwid")]
		public string DriverWwid { get; set; }
		[JsonProperty(PropertyName = "comment")]
		public string Comment { get; set; }
		[JsonProperty(PropertyName = "droppedTime")]
		public string DroppedTime { get; set; }
		[JsonProperty(PropertyName = "pickedUpTime")]
		public string PickedUpTime { get; set; }
		[JsonProperty(PropertyName = "contactNo")]
		public string ContactNo { get; set; }
	}

	/// <summary>
	/// Holds query fields beside the data list of available rides: user id, origin, custom home
	/// location, travel date, office and the offset and limit window.
	/// </summary>
	public class CarpoolAvailableModel : GetCarsResponseObject
	{
		[JsonProperty(PropertyName = "data")]
		public ObservableCollection<GetUserCarpoolAvailableData> Data { get; set; }

		[JsonProperty(PropertyName = "wwid")]
		public string Wwid { get; set; }

		[JsonProperty(PropertyName = "commuteFrom")]
		public string CommuteFrom { get; set; }

		[JsonProperty(PropertyName = "customHomeLocId")]
		public int CustomHomeLocId { get; set; }

		[JsonProperty(PropertyName = "travelDate")]
		public string TravelDate { get; set; }

		[JsonProperty(PropertyName = "officeLocationId")]
		public int OfficeLocationId { get; set; }

		[JsonProperty(PropertyName = "officeLocationName")]
		public string OfficeLocationName { get; set; }

		/// <summary>
		/// Offset starts at 0 and Limit at 100 unless set, so a fresh instance serializes offset 0
		/// and limit 100.
		/// </summary>
		[JsonProperty(PropertyName = "offset")]
		public int Offset { get; set; }

		[JsonProperty(PropertyName = "limit")]
		public int Limit { get; set; } = 100;
	}
}
