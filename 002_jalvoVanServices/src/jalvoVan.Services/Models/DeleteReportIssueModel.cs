using Newtonsoft.Json;
using System.Collections.Generic;

namespace jalvoVan.Services.Models
{
	/// <summary>
	/// Delete report issue model.
	/// </summary>
	public class DeleteReportIssueModel
	{
		/// <summary>
		/// Gets or sets the issue id.
		/// </summary>
		/// <value>The issue identifier.</value>
		[JsonProperty(PropertyName = "issueId")]
		public int IssueId { get; set; }

		/// <summary>
		/// Gets or sets the response.
		/// </summary>
		/// <value>The response.</value>
		[JsonProperty(PropertyName = "response")]
		public ResponseOfDeleteReportIssue Response { get; set; }
	}

	/// <summary>
	/// Response of delete report issue.
	/// </summary>
	public class ResponseOfDeleteReportIssue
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
