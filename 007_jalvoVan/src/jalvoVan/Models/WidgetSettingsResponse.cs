/*
 * Holds the status code, the message and the list of widget preferences that the widget settings
 * endpoint returns under data.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;

namespace jalvoVan.Models
{
    [ExcludeFromCodeCoverage]
    public class WidgetSettingsResponse
    {
        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }
        [JsonProperty(PropertyName = "data")]
        public List<WidgetsModel> WidgetPreferences { get; set; }
        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
    }
}
