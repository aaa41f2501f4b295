/*
 * Snack reply wrapper read from JSON: a response object holding a code, a message and a list of
 * Snacks entries. Each member stays at its default when its key is missing.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace jalvoVan.FoodAndEntertainment.Models
{
    [ExcludeFromCodeCoverage]
    public class SnacksResponse
    {
        [JsonProperty(PropertyName = "response")]
        public SnacksDetail Response { get; set; }
    }

    [ExcludeFromCodeCoverage]
    public class SnacksDetail
    {
        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }

        [JsonProperty(PropertyName = "data")]
        public List<Snacks> Data { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
    }
}
