/*
 * Reads notification settings: a response with a code, a message and a list of NotificationMeta
 * entries. Each entry names a module with its status, building ids and notification id, and also
 * carries two view-side flags.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace jalvoVan.Models
{
    public class NotificationDetailResponse
    {
        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }

        [JsonProperty(PropertyName = "data")]
        public List<NotificationMeta> Data { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
    }

    public class NotificationMeta : Prism.Mvvm.BindableBase
    {
        bool _isNotificationEnabled;

        /// <summary>
        /// ShowShimmer has no explicit JSON name, so Newtonsoft maps it under its own property
        /// name, and it raises no change notification.
        /// </summary>
        public bool ShowShimmer { get; set; }
        [JsonProperty(PropertyName = "value")]
        public string NotificationModule { get; set; }

        /// <summary>
        /// This keeps the raw int from the status key; nothing here derives IsNotificationEnabled
        /// from it.
        /// </summary>
        [JsonProperty(PropertyName = "status")]
        public int NotificationModuleStatus { get; set; }

        [JsonProperty(PropertyName = "buildingMapId")]
        public int BuildingMapId { get; set; }

        [JsonProperty(PropertyName = "buildingId")]
        public int BuildingId { get; set; }

        [JsonProperty(PropertyName = "notificationId")]
        public int NotificationId { get; set; }

        /// <summary>
        /// This is the only property here that notifies; the setter stores the value and raises
        /// PropertyChanged even when the value is unchanged.
        /// </summary>
        public bool IsNotificationEnabled
        {
            set
            {
                _isNotificationEnabled = value;
                RaisePropertyChanged("IsNotificationEnabled");
            }
            get => _isNotificationEnabled;
        }
    }
}
