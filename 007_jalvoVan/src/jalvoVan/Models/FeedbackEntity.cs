/*
 * Holds one feedback option read from JSON. It pairs a required numeric id and its text with the
 * inherited IsSelected flag.
 */
using Newtonsoft.Json;

namespace jalvoVan.Models
{
    public class FeedbackEntity : FeedbackXamlProperties
    {
        /// <summary>
        /// Required.Always makes Newtonsoft throw when valueID or value is missing or null in the
        /// JSON.
        /// </summary>
        [JsonProperty("valueID", Required = Required.Always)]
        public int ValueId { get; set; }
        [JsonProperty("value", Required = Required.Always)]
        public string Value { get; set; }
    }
}
