/*
 * Body for PostAutomaticOrder, which also returns this type. The inherited Response property lets
 * the same class hold the server's reply wrapper alongside the order fields it sends: order,
 * snack, time, auto-order flag, status and wwid.
 */
using Newtonsoft.Json;
using System.Diagnostics.CodeAnalysis;

namespace jalvoVan.FoodAndEntertainment.Models
{
    [ExcludeFromCodeCoverage]
    public class SnacksPostModel : GenericSnackResponse
    {
        [JsonProperty(PropertyName = "orderId")]
        public int OrderId { get; set; }

        [JsonProperty(PropertyName = "wwid")]
        public string WWID { get; set; }

        [JsonProperty(PropertyName = "snackId")]
        public int SnackID { get; set; }

        [JsonProperty(PropertyName = "orderTime")]
        public string OrderTime { get; set; }

        [JsonProperty(PropertyName = "autoOrderEnable")]
        public int AutoOrderEnable { get; set; }

        [JsonProperty(PropertyName = "orderStatus")]
        public int OrderStatus { get; set; }

        public SnacksPostModel() { }
    }
}
