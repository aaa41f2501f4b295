/*
 * Json.NET upload body that pairs image bytes, which Json.NET writes as a base64 string under
 * "file", with the post details under "data".
 */
using Newtonsoft.Json;
using Prism.Mvvm;
using System.Diagnostics.CodeAnalysis;

namespace jalvoVan.Bulletin.Models
{
    [ExcludeFromCodeCoverage]
    public class UploadImage : BindableBase
    {
        [JsonProperty(PropertyName = "file")]
        public byte[] GalleryImage { get; set; }

        [JsonProperty(PropertyName = "data")]
        public CreatePostBody CreatePostdata { get; set; }
    }
}
