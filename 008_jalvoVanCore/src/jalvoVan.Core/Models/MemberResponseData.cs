/*
 * Maps a JSON object's "code", "data" and "message" keys to these properties through
 * Newtonsoft.Json attributes.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace jalvoVan.Core.Models
{
    public class MemberResponseData
    {
        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }
        /// <summary>
        /// Has no initializer, so it stays null when the JSON has no "data" key.
        /// </summary>
        [JsonProperty(PropertyName = "data")]
        public List<MemberData> Data { get; set; }
        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
    }
}
