/*
 * One Json.NET shape serves both request and reply. The request carries wwid, type and an array of
 * post ids, so several posts go in one call. Code, message and a nested object of the same type
 * under "data" hold the reply.
 */
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;

namespace jalvoVan.Bulletin.Models
{
    [ExcludeFromCodeCoverage]
    public class ArchiveDeletePostData
    {
        [JsonProperty(PropertyName = "wwid")]
        public string wwid { get; set; }

        [JsonProperty(PropertyName = "type")]
        public int type { get; set; }

        [JsonProperty(PropertyName = "postId")]
        public int[] postId { get; set; }

        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }

        [JsonProperty(PropertyName = "data")]
        public ArchiveDeletePostData Response { get; set; }
    }
}
