/*
 * Shape of a JSON reply wrapped in a "response" object that holds an integer code, a list of
 * strings as data and a message. SnacksPostModel inherits the wrapper, and
 * GenerateVoucherPostModel inherits the inner stats.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace jalvoVan.FoodAndEntertainment.Models
{
    [ExcludeFromCodeCoverage]
    public class GenericSnackResponse
    {
        [JsonProperty(PropertyName = "response")]
        public GenericSnackResponseStats Response { get; set; }
    }

    [ExcludeFromCodeCoverage]
    public class GenericSnackResponseStats
    {
        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }

        [JsonProperty(PropertyName = "data")]
        public List<string> Data { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
    }
}
