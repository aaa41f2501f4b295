/*
 * Json.NET shape that reads only the message field from a post reply.
 */
using Newtonsoft.Json;
using System.Diagnostics.CodeAnalysis;

namespace jalvoVan.Bulletin.Models
{
    [ExcludeFromCodeCoverage]
    public class CreatePostResponse
    {
        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
    }
}
