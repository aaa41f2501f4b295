/*
 * Json.NET wrapper that pairs a list of posts under "AllPostDataList" with a count that arrives as
 * a string, not a number.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Prism.Mvvm;
using System.Diagnostics.CodeAnalysis;

namespace jalvoVan.Bulletin.Models
{
    [ExcludeFromCodeCoverage]
    public class AllPostDataRootObject : BindableBase
    {
        [JsonProperty(PropertyName = "AllPostDataList")]
        public List<AllPostData> AllPostDataList { get; set; }

        [JsonProperty(PropertyName = "count")]
        public string Count { get; set; }



    }
}
