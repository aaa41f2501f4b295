/*
 * Upload request body that adds a wwid key to the inherited data, code and message fields.
 */
using Newtonsoft.Json;
using System.Diagnostics.CodeAnalysis;

namespace jalvoVan.Models
{
    [ExcludeFromCodeCoverage]
    public class ImageUploadBody : GetProfileImageModel
    {
        [JsonProperty(PropertyName = "wwid")]
        public string wwid { get; set; }
    }
}
