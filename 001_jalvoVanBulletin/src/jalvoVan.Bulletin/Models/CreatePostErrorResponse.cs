/*
 * Json.NET shape for a failed post request, holding the message and error text from the reply.
 */
using Newtonsoft.Json;
using System.Diagnostics.CodeAnalysis;

namespace jalvoVan.Bulletin.Models
{
    [ExcludeFromCodeCoverage]
    public class CreatePostErrorResponse
    {
        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }

        [JsonProperty(PropertyName = "error")]
        public string Error { get; set; }
    }
}
