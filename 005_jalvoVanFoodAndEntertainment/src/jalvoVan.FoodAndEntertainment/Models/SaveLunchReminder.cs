/*
 * Request and reply shapes for lunch reminders and restaurant choice. SaveLunchReminder and
 * SetResturantChoice are sent with WWID, a time and a message. GetResturantChoice reads back the
 * chosen category's date, time, name and id. Both outgoing types copy CoreAppData.TenantId when
 * constructed, so a tenant change made afterwards does not reach an object already created.
 */
using jalvoVan.Core;
using jalvoVan.Core.Models;
using Newtonsoft.Json;

namespace jalvoVan.FoodAndEntertainment.Models
{
    public class SaveLunchReminder
    {
        [JsonProperty(PropertyName = "wwid")]
        public string Wwid { get; set; }
        [JsonProperty(PropertyName = "time")]
        public string LunchTime { get; set; }
        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
        [JsonProperty(PropertyName = "tenantId")]
        public int TenantId { get; set; } = CoreAppData.TenantId;
    }

    public class SetResturantChoice : GenericPostResponse
    {
        [JsonProperty(PropertyName = "wwid")]
        public string Wwid { get; set; }
        [JsonProperty(PropertyName = "time")]
        public string LunchTime { get; set; }
        /// <summary>
        /// Sent as a string, while GetResturantChoiceDetails reads the category id back as an int.
        /// </summary>
        [JsonProperty(PropertyName = "categoryId")]
        public string CategoryId { get; set; }
        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
        [JsonProperty(PropertyName = "tenantId")]
        public int TenantId { get; set; } = CoreAppData.TenantId;
    }

    public class GetResturantChoice 
    {
        [JsonProperty(PropertyName = "data")]
        public GetResturantChoiceDetails GetResturantChoiceData { get; set; }
    }

    public class GetResturantChoiceDetails
    {
        /// <summary>
        /// Here the code sits inside data, not beside it.
        /// </summary>
        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }
        [JsonProperty(PropertyName = "date")]
        public string Date { get; set; }
        [JsonProperty(PropertyName = "time")]
        public string Time { get; set; }
        [JsonProperty(PropertyName = "categoryName")]
        public string CategoryName { get; set; }
        [JsonProperty(PropertyName = "categoryId")]
        public int CategoryId { get; set; }
    }
}
