/*
 * Deserialization target for the reply of GetMyPreviousOrder: a "response" wrapper holding a code,
 * a message and a list of orders. Each order carries its id, a snack id and name, an integer
 * auto-order flag and an order time kept as an unparsed string.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace jalvoVan.FoodAndEntertainment.Models
{
    [ExcludeFromCodeCoverage]
    public class MyAutomaticOrderResponse
    {
        [JsonProperty(PropertyName = "response")]
        public MyAutomaticOrderResponseDetail Response { get; set; }
    }

    [ExcludeFromCodeCoverage]
    public class MyAutomaticOrderResponseDetail
    {
        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }

        [JsonProperty(PropertyName = "data")]
        public List<MyAutomaticOrder> Data { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
    }

    [ExcludeFromCodeCoverage]
    public class MyAutomaticOrder
    {

        /// <summary>
        /// Integer, not bool, matching the same field in SnacksPostModel; no values are interpreted
        /// here.
        /// </summary>
        [JsonProperty(PropertyName = "autoOrderEnable")]
        public int AutoOrderEnable { get; set; }

        [JsonProperty(PropertyName = "orderTime")]
        public string OrderTime { get; set; }

        [JsonProperty(PropertyName = "orderId")]
        public int OrderID { get; set; }

        [JsonProperty(PropertyName = "snackName")]
        public string SnackName { get; set; }

        [JsonProperty(PropertyName = "snackId")]
        public int SnackID { get; set; }
    }
}
