/*
 * The shape of a response with a code, a message, an id, a wwid and a list of ride participants.
 * It matches RideParticipantsModel apart from the extra WWID field.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Prism.Mvvm;

namespace jalvoVan.Core.Models
{
    public class RideChatModel
    {
        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }

        [JsonProperty(PropertyName = "data")]
        public List<RideParticipantsList> Data { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }

        [JsonProperty(PropertyName = "id")]
        public int ID { get; set; }

        [JsonProperty(PropertyName = "wwid")]
        public string WWID { get; set; }
    }
}
