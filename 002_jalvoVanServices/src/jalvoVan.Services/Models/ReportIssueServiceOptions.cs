/*
 * JSON reply for the list of reportable issue types: a code, a message, and the options, each with
 * an id, a type name and an image. Both classes derive from BindableBase, but their
 * auto-properties raise no change notification.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Prism.Mvvm;

namespace jalvoVan.Services.Models
{
    /// <summary>
    /// Reply of issueTypeListForMobile.
    /// </summary>
    public class ReportIssueServiceOptionsDataModel : BindableBase
    {
        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }

        /// <summary>
        /// Null when the reply has no data field, so check it before enumerating.
        /// </summary>
        [JsonProperty(PropertyName = "data")]
        public IEnumerable<ReportIssueServiceOptionsDetailsModel> ServiceOptionsList { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
    }

    /// <summary>
    /// One issue type the user can report (a service request option).
    /// </summary>
    public class ReportIssueServiceOptionsDetailsModel : BindableBase
    {
        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(PropertyName = "issueType")]
        public string IssueType { get; set; }

        /// <summary>
        /// The C# name is Images, but the property holds the single string from the image field.
        /// </summary>
        [JsonProperty(PropertyName = "image")]
        public string Images { get; set; }

        public bool ShowShimmer { get; set; }
    }
}
