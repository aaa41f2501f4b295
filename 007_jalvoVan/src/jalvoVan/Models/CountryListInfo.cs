/*
 * Wraps the country list payload found under the JSON key response.
 */
using Newtonsoft.Json;
using Prism.Mvvm;

namespace jalvoVan.Models
{
    public class CountryListInfo
    {
        [JsonProperty(PropertyName = "response")]
        public CountryListInfoDetails Response { get; set; }
    }
}
