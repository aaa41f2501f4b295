/*
 * Request body for saving notification choices: the user's wwid and a list of preferences, each
 * pairing a building map id with an isEnable flag.
 */
using jalvoVan.Core.Models;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace jalvoVan.Models
{
    public class NotificationPost : GenericPostResponse
    {
        [JsonProperty(PropertyName = "wwid")]
        public string WWID { get; set; }

        [JsonProperty(PropertyName = "notifications")]
        public List<NotificationPreference> NotificationPrefList { get; set; }
    }

    public class NotificationPreference
    {
        [JsonProperty(PropertyName = "buildingMapId")]
        public int BuildingMapId { get; set; }

        /// <summary>
        /// This is sent as an int rather than a bool, unlike
        /// NotificationMeta.IsNotificationEnabled.
        /// </summary>
        [JsonProperty(PropertyName = "isEnable")]
        public int IsEnable { get; set; }
    }
}
