/*
 * Json.NET wrapper that reads the groups from the response's "data" array into GroupList.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Prism.Mvvm;
using System.Diagnostics.CodeAnalysis;
namespace jalvoVan.Bulletin.Models
{
    [ExcludeFromCodeCoverage]
    public class GroupdetailsList : BindableBase
    {
        [JsonProperty(PropertyName = "data")]
        public List<Groupdetails> GroupList { get; set; }
    }
}
