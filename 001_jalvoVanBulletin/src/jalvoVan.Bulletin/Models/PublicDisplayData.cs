/*
 * Json.NET wrapper that reads one PublicDisplay object, not a list, from the response's "data"
 * field.
 */
using Newtonsoft.Json;
using Prism.Mvvm;
using System.Diagnostics.CodeAnalysis;

namespace jalvoVan.Bulletin.Models
{
    [ExcludeFromCodeCoverage]
    public class PublicDisplayData : BindableBase
    {
        [JsonProperty(PropertyName = "data")]
        public PublicDisplay PublicDisplays { get; set; }
    }
}
