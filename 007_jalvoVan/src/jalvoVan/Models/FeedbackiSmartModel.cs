/*
 * Carries an app feedback submission, the server reply nested under response, and the list shape
 * used for feedback lookup data.
 */
using System.Collections.Generic;
using jalvoVan.Core.ViewModels;
using Newtonsoft.Json;

namespace jalvoVan.Models
{
    public class FeedbackiSmartModel : ViewModelBase
    {
        [JsonProperty(PropertyName = "wwid")]
        public string WWID { get; set; }

        [JsonProperty(PropertyName = "comments")]
        public string comments { get; set; }

        [JsonProperty(PropertyName = "buildingId")]
        public int BuildingId { get; set; }

        [JsonProperty(PropertyName = "tenantId")]
        public int TenantId { get; set; }

        
        [JsonProperty("appFeature")]
        public int AppFeature { get; set; }

        [JsonProperty("feedbackType")]
        public int FeedbackType { get; set; }
        

        /// <summary>
        /// PostAppFeddbackAsync both sends and returns this type, so the server's reply is read
        /// from this property of the returned object.
        /// </summary>
        [JsonProperty(PropertyName = "response")]
        public FeedBackResponseData Response { get; set; }
    }

    public class FeedBackResponseData
    {
        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }
        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
        
        [JsonProperty("data")]
        public List<FeedbackEntity> Data { get; set; }
    }

    /// <summary>
    /// Returned by GetFeedbackMeta for both the app feature lookup and the feedback type lookup.
    /// </summary>
    public class GetFeedbackEntityResponse
    {
        [JsonProperty("response")]
        public FeedBackResponseData Response { get; set; }
    }

}
