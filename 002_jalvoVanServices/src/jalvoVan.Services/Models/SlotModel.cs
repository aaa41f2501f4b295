using Newtonsoft.Json;
using Prism.Mvvm;
using System.Collections.Generic;

namespace jalvoVan.Services.Models
{
    /// <summary>
    /// Event slot model.
    /// </summary>
    public sealed class EventSlotModel
    {
		/// <summary>
		/// Gets or sets the data.
		/// </summary>
		/// <value>The data.</value>
		[JsonProperty("data")]
		public List<EventSlotDetails> Data { get; set; }
    }

    /// <summary>
    /// Service slot model.
    /// </summary>
    public sealed class ServiceSlotModel
    {
        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>The data.</value>
        [JsonProperty("data")]
        public List<ServiceSlotDetails> Data { get; set; }
    }

    /// <summary>
    /// Event slot response.
    /// </summary>
    public sealed class EventSlotResponse
    {
        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>The data.</value>
        [JsonProperty("data")]
        public List<EventSlotData> Data { get; set; }
    }

    /// <summary>
    /// Element of EventSlotResponse.Data. Its "timeSlotsList" key holds EventSlotDescription items,
    /// each with a description and its own slotDetails list.
    /// </summary>
    public class EventSlotData
    {
        /// <summary>
        /// Gets or sets the time slots list.
        /// </summary>
        /// <value>The time slots list.</value>
        [JsonProperty("timeSlotsList")]
        public List<EventSlotDescription> TimeSlotsList { get; set; }
    }

    /// <summary>
    /// Event slot description.
    /// </summary>
    public class EventSlotDescrip
	{
		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		/// <value>The description.</value>
		[JsonProperty("description")]
		public string Description { get; set; }

        /// <summary>
        /// Gets or sets the slot details.
        /// </summary>
        /// <value>The slot details.</value>
        [JsonProperty("slotDetails")]
        public List<SlotBase> SlotDetails { get; set; }
	}

    /// <summary>
    /// Service slot details.
    /// </summary>
    public class ServiceSlotDetails : SlotDetails
    {
        /// <summary>
        /// Gets or sets the time slots list.
        /// </summary>
        /// <value>The time slots list.</value>
        [JsonProperty("timeSlotsList")]
        public List<SlotBase> TimeSlotsList { get; set; }

        /// <summary>
        /// The empty slot text.
        /// </summary>
        private string _emptySlotText;
        /// <summary>
        /// Gets or sets the empty slot text.
        /// </summary>
        /// <value>The empty slot text.</value>
        public string EmptySlotText
        {
            get => _emptySlotText;
            // SetProperty stores the value and raises PropertyChanged only when it differs, so
            // setting the same text again does not notify. Without a JsonProperty attribute,
            // Json.NET still reads and writes it under its own name.
            set => SetProperty(ref _emptySlotText, value);
        }

    }

    /// <summary>
    /// The "timeSlotsList" key that ServiceSlotDetails reads as flat SlotBase items is read here as
    /// EventSlotDescription groups, so the type chosen at deserialization decides the shape
    /// expected. ListHeightRequest is a plain property and raises no change notification.
    /// </summary>
    public class EventSlotDetails : SlotDetails
    {
        /// <summary>
        /// Gets or sets the session list.
        /// </summary>
        /// <value>The session list.</value>
        [JsonProperty("timeSlotsList")]
        public List<EventSlotDescription> SessionList { get; set; }

		/// <summary>
		/// Gets or sets the height of the list.
		/// </summary>
		/// <value>The height of the list.</value>
		public float ListHeightRequest { get; set; }

        /// <summary>
        /// The is no slots available.
        /// </summary>
        private bool _isNoSlotsAvailable;
        /// <summary>
        /// Gets or sets a value indicating whether this instance is no slots available.
        /// </summary>
        /// <value><c>true</c> if no slots are available; otherwise, <c>false</c>.</value>
        public bool IsNoSlotsAvailable
        {
            get => _isNoSlotsAvailable;
            // Raises PropertyChanged only on an actual change. Nothing in this class derives it
            // from SessionList, so it stays false until it is assigned.
            set => SetProperty(ref _isNoSlotsAvailable, value);
        }

        /// <summary>
        /// The empty slot text.
        /// </summary>
        private string _emptySlotText;
        /// <summary>
        /// Gets or sets the empty slot text.
        /// </summary>
        /// <value>The empty slot text.</value>
        public string EmptySlotText
        {
            get => _emptySlotText;
            set => SetProperty(ref _emptySlotText, value);
        }
    }

    /// <summary>
    /// Event slot description.
    /// </summary>
    public class EventSlotDescription
    {
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        [JsonProperty("description")]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the time slots list.
        /// </summary>
        /// <value>The time slots list.</value>
        [JsonProperty("slotDetails")]
        public List<EventSlotBase> TimeSlotsList { get; set; }
    }

    /// <summary>
    /// Slot details.
    /// </summary>
    public class SlotDetails : BindableBase
    {
        /// <summary>
        /// Gets or sets the week day.
        /// </summary>
        /// <value>The week day.</value>
        [JsonProperty("weekDay")]
        public string WeekDay { get; set; }

        /// <summary>
        /// Gets or sets the slot date.
        /// </summary>
        /// <value>The slot date.</value>
        [JsonProperty("slotDate")]
        public string SlotDate { get; set; }

		/// <summary>
		/// Gets or sets the holiday list.
		/// </summary>
		/// <value>The holiday list.</value>
		[JsonProperty("holidayList")]
		public List<HolidayDataList> HolidayList { get; set; }

		/// <summary>
		/// Gets or sets the booked sessions.
		/// </summary>
		/// <value>The booked sessions.</value>
		[JsonProperty("bookedSessions")]
		public List<BookedSessionEvents> BookedSessions { get; set; }
    }

    /// <summary>
    /// A plain class with no change notification. The "description" key lands in Session, and all
    /// times and dates stay as the server's strings, with no parsing.
    /// </summary>
    public class BookedSessionEvents
    {
        /// <summary>
        /// Gets or sets the slot end time.
        /// </summary>
        /// <value>The slot end time.</value>
		[JsonProperty(PropertyName = "slotEndTime")]
		public string SlotEndTime { get; set; }

		/// <summary>
		/// Gets or sets the appointment id.
		/// </summary>
		/// <value>The appointment id.</value>
		[JsonProperty(PropertyName = "appointmentId")]
		public int AppointmentId { get; set; }

		/// <summary>
		/// Gets or sets the slot start time.
		/// </summary>
		/// <value>The slot start time.</value>
		[JsonProperty(PropertyName = "slotStartTime")]
		public string SlotStartTime { get; set; }

		/// <summary>
		/// Gets or sets the slot number.
		/// </summary>
		/// <value>The slot number.</value>
		[JsonProperty(PropertyName = "slotNumber")]
		public long SlotNumber { get; set; }

		/// <summary>
		/// Gets or sets the vendor service identifier.
		/// </summary>
		/// <value>The vendor service identifier.</value>
		[JsonProperty(PropertyName = "vendorServiceId")]
		public string VendorServiceId { get; set; }

		/// <summary>
		/// Gets or sets the offer identifier.
		/// </summary>
		/// <value>The offer identifier.</value>
		[JsonProperty(PropertyName = "offerId")]
		public int OfferId { get; set; }

		/// <summary>
		/// Gets or sets the category identifier.
		/// </summary>
		/// <value>The category identifier.</value>
		[JsonProperty(PropertyName = "categoryId")]
		public int CategoryId { get; set; }

		/// <summary>
		/// Gets or sets the slot date.
		/// </summary>
		/// <value>The slot date.</value>
		[JsonProperty(PropertyName = "slotDate")]
		public string SlotDate { get; set; }

		/// <summary>
		/// Gets or sets the session.
		/// </summary>
		/// <value>The session.</value>
		[JsonProperty(PropertyName = "description")]
		public string Session { get; set; }

		/// <summary>
		/// Gets or sets the appointment date.
		/// </summary>
		/// <value>The appointment date.</value>
		[JsonProperty(PropertyName = "appointmentDate")]
		public string AppointmentDate { get; set; }
    }

    /// <summary>
    /// Event slot base.
    /// </summary>
    public class EventSlotBase : SlotBase
    {
        /// <summary>
        /// Gets or sets the slot end time.
        /// </summary>
        /// <value>The slot end time.</value>
        [JsonProperty("slotEndTime")]
        public string SlotEndTime { get; set; }

        /// <summary>
        /// Start and end times are kept as raw strings. Nothing here checks that the start comes
        /// before the end.
        /// </summary>
        [JsonProperty("slotStartTime")]
        public string SlotStartTime { get; set; }

        /// <summary>
        /// Gets or sets the slot date.
        /// </summary>
        /// <value>The slot date.</value>
        [JsonProperty("slotDate")]
        public new string SlotDate { get; set; }

        /// <summary>
        /// There is no JsonProperty, so Json.NET uses the key "SessionName". SlotDate above hides
        /// SlotBase.SlotDate with new, so the two are separate values, and code holding this object
        /// as a SlotBase reads the base one.
        /// </summary>
        public string SessionName { get; set; }
    }

    /// <summary>
    /// Slot base.
    /// </summary>
    public class SlotBase: BindableBase
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance is slot available.
        /// </summary>
        /// <value><c>true</c> if this instance is slot available; otherwise, <c>false</c>.</value>
        [JsonProperty("isSlotAvailable")]
        public int IsSlotAvailable { get; set; }

		/// <summary>
		/// Gets or sets the color.
		/// </summary>
		/// <value>The color.</value>
		[JsonProperty("color")]
        public string BackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets the week day.
        /// </summary>
        /// <value>The week day.</value>
        [JsonProperty("weekDay")]
        public string WeekDay { get; set; }

        /// <summary>
        /// Gets or sets the slot number.
        /// </summary>
        /// <value>The slot number.</value>
        [JsonProperty("slotNumber")]
        public long SlotNumber { get; set; }

        /// <summary>
        /// Gets or sets the time slots.
        /// </summary>
        /// <value>The time slots.</value>
        [JsonProperty("timeSlots")]
        public string TimeSlots { get; set; }

        /// <summary>
        /// The slot width.
        /// </summary>
        private int _slotWidth;
        /// <summary>
        /// Gets or sets the width of the slot.
        /// </summary>
        /// <value>The width of the slot.</value>
        public int SlotWidth
        {
            get
            {
                return _slotWidth;
            }
            // Notifies only when the width changes. Setting the same width again raises nothing.
            set
            {
                SetProperty(ref _slotWidth, value);
            }
        }

        /// <summary>
        /// Gets or sets the slot date.
        /// </summary>
        /// <value>The slot date.</value>
        public string SlotDate { get; set; }

        /// <summary>
        /// The is selected.
        /// </summary>
        private bool _isSelected;
        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        /// <value><c>true</c> if this instance is selected; otherwise, <c>false</c>.</value>
        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        /// <summary>
        /// Gets or sets the background color.
        /// </summary>
        /// <value>The background color.</value>
        public string BgColor
        {
            // An alias over BackgroundColor that shares its storage. Setting it raises
            // PropertyChanged for "BgColor" even when the value is unchanged, but never for
            // "BackgroundColor". Setting BackgroundColor directly raises nothing, so a view bound
            // to BgColor will not see that change.
            get { return BackgroundColor; }
            set
            {
                BackgroundColor = value;
                RaisePropertyChanged("BgColor");
            }
        }

		/// <summary>
		/// Gets a value indicating whether this <see cref="T:jalvoVan.Services.Models.SlotBase"/> is waiting.
		/// </summary>
		/// <value><c>true</c> if is waiting; otherwise, <c>false</c>.</value>
		public bool IsWaiting
		{
            get
            {
                // Any value other than exactly 1 counts as waiting, so 0, 2 or -1 all give true.
                // It is computed on each read and raises no notification, since IsSlotAvailable is
                // a plain property.
                return !(IsSlotAvailable == 1);
            }
		}
    }
}
