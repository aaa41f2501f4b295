/*
 * Wraps a MemberResponseData object under a top-level "response" JSON key.
 */
using Newtonsoft.Json;

namespace jalvoVan.Core.Models
{
    public class MemberResponseList
    {
        [JsonProperty(PropertyName = "response")]
        public MemberResponseData Response { get; set; }
    }
}
