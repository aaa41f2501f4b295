using Newtonsoft.Json;

namespace jalvoVan.Services.Models
{
    /// <summary>
    /// Daily schedule post.
    /// </summary>
    public class DailySchedulePost
    {
		/// <summary>
		/// Gets or sets the vendor service I.
		/// </summary>
		/// <value>The vendor service I.</value>
		[JsonProperty("vendorServiceId")]
		public string VendorServiceId { get; set; }

		/// <summary>
		/// Gets or sets the category I.
		/// </summary>
		/// <value>The category I.</value>
		[JsonProperty("categoryId")]
		public long CategoryId { get; set; }

		/// <summary>
		/// Gets or sets the offer I.
		/// </summary>
		/// <value>The offer I.</value>
		[JsonProperty("offerId")]
		public long OfferId { get; set; }

		/// <summary>
		/// Gets or sets the wwid.
		/// </summary>
		/// <value>The wwid.</value>
		[JsonProperty("wwid")]
		public string Wwid { get; set; }

		/// <summary>
		/// Gets or sets the details.
		/// </summary>
		/// <value>The details.</value>
		[JsonProperty("details")]
		public string Details { get; set; }

		/// <summary>
		/// Gets or sets the date.
		/// </summary>
		/// <value>The date.</value>
		[JsonProperty("date")]
		public string Date { get; set; }

		/// <summary>
		/// Gets or sets the time.
		/// </summary>
		/// <value>The time.</value>
		[JsonProperty("time")]
		public string Time { get; set; }

		/// <summary>
		/// Gets or sets the data.
		/// </summary>
		/// <value>The data.</value>
		[JsonProperty("data")]
		public DailySchedulePostResponse Data { get; set; }
    }

	/// <summary>
	/// Daily schedule post response.
	/// </summary>
	public class DailySchedulePostResponse
	{
		/// <summary>
		/// Gets or sets the code.
		/// </summary>
		/// <value>The code.</value>
		[JsonProperty(PropertyName = "code")]
		public int Code { get; set; }
		/// <summary>
		/// Gets or sets the message.
		/// </summary>
		/// <value>The message.</value>
		[JsonProperty(PropertyName = "message")]
		public string Message { get; set; }

	}
}
