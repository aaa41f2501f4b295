/*
 * Json.NET payload for marking a post read: wwid, postId and an int isRead go out, and the reply's
 * message comes back inside "data" as a PostReadResponse.
 */
using Newtonsoft.Json;
using Prism.Mvvm;
using System.Diagnostics.CodeAnalysis;

namespace jalvoVan.Bulletin.Models
{
    [ExcludeFromCodeCoverage]
    public class PostreadAction : BindableBase
    {
        [JsonProperty(PropertyName = "wwid")]
        public string wwid { get; set; }

        [JsonProperty(PropertyName = "isRead")]
        public int IsReadCount { get; set; }

        [JsonProperty(PropertyName = "postId")]
        public int ReadPostId { get; set; }

        [JsonProperty(PropertyName = "data")]
        public PostReadResponse data { get; set; }
    }
    /// <summary>
    /// Holds only the message text of the read reply.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class PostReadResponse
    {
        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
    }
}
