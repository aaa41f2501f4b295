using Newtonsoft.Json;
using Prism.Mvvm;
using System.Collections.Generic;

namespace jalvoVan.Services.Models
{
    /// <summary>
    /// Events list.
    /// </summary>
    public sealed class EventsList
    {
        /// <summary>
        /// Gets or sets the response.
        /// </summary>
        /// <value>The response.</value>
        [JsonProperty("response")]
        public Response response { get; set; }
    }

    /// <summary>
    /// Response.
    /// </summary>
    public class Response
    {
        /// <summary>
        /// Gets or sets the code.
        /// </summary>
        /// <value>The code.</value>
        [JsonProperty("code")]
        public long Code { get; set; }

        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>The data.</value>
        [JsonProperty("data")]
        public List<EventDatum> Data { get; set; }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        [JsonProperty("message")]
        public string Message { get; set; }
    }

    /// <summary>
    /// Event datum.
    /// </summary>
    public class EventDatum
    {
		/// <summary>
		/// Gets or sets the show shimmer.
		/// </summary>
		/// <value>The show shimmer.</value>
		public bool ShowShimmer{ get; set; }

		/// <summary>
		/// Gets or sets the session info.
		/// </summary>
		/// <value>The session info.</value>
		public string SessionInfo { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the is clock visible.
        /// </summary>
        /// <value>The is clock visible.</value>
        public bool IsClockVisible { get; set; } = true;

		/// <summary>
		/// Gets or sets the from date.
		/// </summary>
		/// <value>The from date.</value>
		[JsonProperty("fromDate")]
		public string FromDate { get; set; }

        /// <summary>
        /// Gets or sets the type of the event.
        /// </summary>
        /// <value>The type of the event.</value>
        [JsonProperty("eventTypeId")]
        public int EventTypeId { get; set; }

        /// <summary>
        /// Gets or sets the event image.
        /// </summary>
        /// <value>The event image.</value>
        [JsonProperty("eventImage")]
        public string EventImage { get; set; }

        /// <summary>
        /// Gets or sets the line information.
        /// </summary>
        /// <value>The line information.</value>
        [JsonProperty("lineInformation")]
        public List<string> LineInformation { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is single event.
        /// </summary>
        /// <value><c>true</c> if this instance is single event; otherwise, <c>false</c>.</value>
        [JsonProperty("isSingleEvent")]
        public bool IsSingleEvent { get; set; }

        /// <summary>
        /// Gets or sets the to date.
        /// </summary>
        /// <value>The to date.</value>
		[JsonProperty("toDate")]
		public string ToDate { get; set; }

        /// <summary>
        /// Computed from two server flags and never stored. It is false only when the event is a
        /// single event whose eventStarted flag is true, and true in every other case. For example,
        /// IsSingleEvent true with EventStarted false gives true, and both true gives false. There
        /// is no setter and no change notification, so a binding sees a new value only when it
        /// rereads after either flag changes.
        /// </summary>
        public bool IsEventStarted => !EventStarted || !IsSingleEvent;

        /// <summary>
        /// Gets or sets the date.
        /// </summary>
        /// <value>The date.</value>
        public string Date { get; set; }

        /// <summary>
        /// Gets or sets the display order.
        /// </summary>
        /// <value>The display order.</value>
        [JsonProperty("displayOrder")]
        public int DisplayOrder { get; set; }

        /// <summary>
        /// Gets or sets the vendor service I.
        /// </summary>
        /// <value>The vendor service I.</value>
        [JsonProperty("vendorServiceId")]
        public string VendorServiceId { get; set; }

        /// <summary>
        /// Gets or sets the name of the event type.
        /// </summary>
        /// <value>The name of the event type.</value>
        [JsonProperty("eventTypeName")]
        public string EventTypeName { get; set; }

        /// <summary>
        /// Gets or sets the offer I.
        /// </summary>
        /// <value>The offer I.</value>
        [JsonProperty("offerId")]
        public int OfferId { get; set; }

        /// <summary>
        /// Gets or sets the name of the service.
        /// </summary>
        /// <value>The name of the service.</value>
        [JsonProperty("serviceName")]
        public string ServiceName { get; set; }

        /// <summary>
        /// Gets or sets the category I.
        /// </summary>
        /// <value>The category I.</value>
        [JsonProperty("categoryId")]
        public int CategoryId { get; set; }

        /// <summary>
        /// Gets or sets the event location.
        /// </summary>
        /// <value>The event location.</value>
        [JsonProperty("eventLocation")]
        public string EventLocation { get; set; }

		/// <summary>
		/// Gets or sets the event started.
		/// </summary>
		/// <value>The event started.</value>
		[JsonProperty("eventStarted")]
		public bool EventStarted { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance session have.
        /// </summary>
        /// <value><c>true</c> if this instance session have; otherwise, <c>false</c>.</value>
        [JsonProperty("isSessionRestricted")]
        public bool IsSessionRestricted { get; set; }

        /// <summary>
        /// Gets or sets the is event image.
        /// </summary>
        /// <value>The is event image.</value>
        public bool IsEventImage { get; set; }

        /// <summary>
        /// Gets or sets the height of the card.
        /// </summary>
        /// <value>The height of the card.</value>
        public bool CardHeight{ get; set; }


        /// <summary>
        /// MemberwiseClone makes a shallow copy. Numbers, flags and string references are copied,
        /// but LineInformation in the copy is the same List instance as in the original, so adding
        /// to or clearing one changes both. Client-side values such as ShowShimmer, SessionInfo and
        /// IsClockVisible are copied as they currently stand, not reset to their defaults. The
        /// result is typed object and must be cast back to EventDatum.
        /// </summary>
        public object ObjectClone() => MemberwiseClone();
    }
}
