/*
 * Holds the status code, the message and the featured-card preference list that the card settings
 * endpoint returns under its data key.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;

namespace jalvoVan.Models
{
    [ExcludeFromCodeCoverage]
    public class CardSettingsResponse
    {
        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }
        [JsonProperty(PropertyName = "data")]
        public List<FeaturedCard> CardPreferences { get; set; }
        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
    }
}
