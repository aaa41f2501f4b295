/*
 * Adds chat group and sender fields to GenericPostResponse. The JSON key "message" fills
 * SendingMessage and "userWwid" fills SenderWWID.
 */
using Newtonsoft.Json;

namespace jalvoVan.Core.Models
{
    public class MessageNotifier : GenericPostResponse
    {
        [JsonProperty(PropertyName = "groupId")]
        public int GroupId { get; set; }

        [JsonProperty(PropertyName = "groupName")]
        public string GroupName { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string SendingMessage { get; set; }

        [JsonProperty(PropertyName = "userWwid")]
        public string SenderWWID { get; set; }
    }
}
