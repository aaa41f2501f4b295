using jalvoVan.Core;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace jalvoVan.Services.Models
{
	/// <summary>
	/// Create or edit report issue model.
	/// </summary>
	public class CreateOrEditReportIssueModel
	{
		/// <summary>
		/// Gets or sets the issue id.
		/// </summary>
		/// <value>The issue identifier.</value>
		[JsonProperty(PropertyName = "issueId")]
		public int IssueId { get; set; }
		/// <summary>
		/// Gets or sets the vendor service.
		/// </summary>
		/// <value>The vendor service identifier.</value>
		[JsonProperty(PropertyName = "vendorServiceId")]
		public string VendorServiceId { get; set; }

		/// <summary>
		/// Gets or sets the type of the issue.
		/// </summary>
		/// <value>The type of the issue.</value>
		[JsonProperty(PropertyName = "issueType")]
		public int IssueType { get; set; }

		/// <summary>
		/// Gets or sets the issue title.
		/// </summary>
		/// <value>The issue title.</value>
		[JsonProperty(PropertyName = "issueTitle")]
		public string IssueTitle { get; set; }

		/// <summary>
		/// Gets or sets the service location.
		/// </summary>
		/// <value>The service location.</value>
		[JsonProperty(PropertyName = "serviceLocation")]
		public string ServiceLocation { get; set; }

		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		/// <value>The description.</value>
		[JsonProperty(PropertyName = "description")]
		public string Description { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is issue image exist.
		/// </summary>
		/// <value><c>true</c> if this instance is issue image exist; otherwise, <c>false</c>.</value>
		[JsonProperty(PropertyName = "issueImgExists")]
		public bool IssueImgExists { get; set; }

		/// <summary>
		/// Gets or sets the issue status.
		/// </summary>
		/// <value>The issue status.</value>
		[JsonProperty(PropertyName = "issueStatus")]
		public string IssueStatus { get; set; }

		/// <summary>
		/// Gets or sets the wwid.
		/// </summary>
		/// <value>The wwid.</value>
		[JsonProperty(PropertyName = "wwid")]
		public string Wwid { get; set; }

		/// <summary>
		/// Gets or sets the is facility admin.
		/// </summary>
		/// <value>The is facility admin.</value>
		[JsonProperty(PropertyName = "isFacilityAdmin")]
		public int IsFacilityAdmin { get; set; }

		/// <summary>
		/// Gets or sets the issue from.
		/// </summary>
		/// <value>The issue from.</value>
		[JsonProperty(PropertyName = "issueFrom")]
		public string IssueFrom { get; set; }

		/// <summary>
		/// Gets or sets the response.
		/// </summary>
		/// <value>The response.</value>
		[JsonProperty(PropertyName = "response")]
		public ResponseOfCreateIssue ResponseObject { get; set; }

		/// <summary>
		/// Gets or sets the asset identifier.
		/// </summary>
		/// <value>The asset I.</value>
		[JsonProperty(PropertyName = "assetId")]
		public string AssetID { get; set; }

		/// <summary>
		/// Gets or sets the task identifier.
		/// </summary>
		/// <value>The task I.</value>
		[JsonProperty(PropertyName = "taskId")]
		public string TaskID { get; set; }

		/// <summary>
		/// Gets or sets the email id.
		/// </summary>
		/// <value>The email I.</value>
		[JsonProperty(PropertyName = "emailId")]
		public string EmailId { get; set; }

		/// <summary>
		/// Gets or sets the current time.
		/// </summary>
		/// <value>The current time.</value>
		[JsonProperty(PropertyName = "currentTime")]
		public string CurrentTime { get; set; } = DateTime.Now.ToString(DateConstants.DateFormats.FullDateString);
	}

	/// <summary>
	/// Response of create issue.
	/// </summary>
	public class ResponseOfCreateIssue
	{
		/// <summary>
		/// Gets or sets the code.
		/// </summary>
		/// <value>The code.</value>
		[JsonProperty(PropertyName = "code")]
		public int Code { get; set; }

		/// <summary>
		/// Gets or sets the data.
		/// </summary>
		/// <value>The data.</value>
		[JsonProperty(PropertyName = "data")]
		public List<object> Data { get; set; }

		/// <summary>
		/// Gets or sets the message.
		/// </summary>
		/// <value>The message.</value>
		[JsonProperty(PropertyName = "message")]
		public string Message { get; set; }
	}
}
