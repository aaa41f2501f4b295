/*
 * Body for saving one food preference: preference, category and food type ids, with WWID, status
 * and message, plus TenantId copied from CoreAppData.TenantId when the object is created.
 */
using jalvoVan.Core;
using Newtonsoft.Json;

namespace jalvoVan.FoodAndEntertainment.Models
{
    public class SavePreferences
    {
        [JsonProperty(PropertyName = "prefId")]
        public string prefId { get; set; }

        [JsonProperty(PropertyName = "categoryId")]
        public string CategoryId { get; set; }

        [JsonProperty(PropertyName = "foodTypeId")]
        public string FoodTypeId { get; set; }

        [JsonProperty(PropertyName = "wwid")]
        public string Wwid { get; set; }

        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }

        [JsonProperty(PropertyName = "tenantId")]
        public int TenantId { get; set; } = CoreAppData.TenantId;
    }
}
