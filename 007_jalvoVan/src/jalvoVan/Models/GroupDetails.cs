/*
 * Maps one named menu group from JSON: its display name, an enabled flag and the MenuKeyValue
 * entries listed under groupMember. GroupList carries a list of these.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using Prism.Mvvm;

namespace jalvoVan.Models
{
    [ExcludeFromCodeCoverage]
    public class GroupDetails : BindableBase
    {
        [JsonProperty(PropertyName = "groupName")]
        public string GroupName { get; set; }

        /// <summary>
        /// This stays null when groupMember is absent from the JSON.
        /// </summary>
        [JsonProperty(PropertyName = "groupMember")]
        public List<MenuKeyValue> GroupMember { get; set; }

        [JsonProperty(PropertyName = "isEnabled")]
        public bool IsEnabled { get; set; }
    }
}
