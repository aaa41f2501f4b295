/*
 * Holds the country list reply: a status code, a message and the country rows, which land in a
 * property named BuildingLocationList.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Prism.Mvvm;

namespace jalvoVan.Models
{
    public class CountryListInfoDetails
    {
        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }

        [JsonProperty(PropertyName = "data")]
        public List<CountryInfoDetailsList> BuildingLocationList { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
    }
}
