/*
 * Bindable JSON row for a group: groupName maps to Group, and groupMember is a single string, not
 * a list.
 */
using Newtonsoft.Json;
using Prism.Mvvm;
using System.Diagnostics.CodeAnalysis;

namespace jalvoVan.Bulletin.Models
{
    [ExcludeFromCodeCoverage]
    public class Groupdetails : BindableBase
    {
        [JsonProperty(PropertyName = "groupName")]
        public string Group { get; set; }

        [JsonProperty(PropertyName = "groupMember")]
        public string groupMember { get; set; }
    }
}
