/*
 * Maps the campus building list reply, nested under "response" with a code, a message and a "data"
 * list. Each entry names a building with its tenant and country.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace jalvoVan.MapsAndFacility.Models
{
    public class CampusBuildingListResponse
    {
        [JsonProperty(PropertyName = "response")]
        public CampusBuildingList Response { get; set; }
    }

    public class CampusBuildingList
    {
        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }

        [JsonProperty(PropertyName = "data")]
        public List<CampusBuildingListDetails> FilterData { get; set; }

    }

    public class CampusBuildingListDetails
    {
        [JsonProperty(PropertyName = "tenantId")]
        public int TenantId { get; set; }

        [JsonProperty(PropertyName = "buildingName")]
        public string BuildingName { get; set; }

        [JsonProperty(PropertyName = "tenantName")]
        public string TenantName { get; set; }

        [JsonProperty(PropertyName = "countryId")]
        public int countryId { get; set; }

        [JsonProperty(PropertyName = "countryName")]
        public string CountryName { get; set; }

        [JsonProperty(PropertyName = "buildingId")]
        public int BuildingId { get; set; }

        /// <summary>
        /// Has no JsonProperty, so it is filled only if the payload has a key matching its name.
        /// The class raises no change notification, so bindings won't see later changes to it.
        /// </summary>
        public bool IsSelected { get; set; }

    }
}
