/*
 * Top-level payload for the grouped menu. It holds the groups under data, the user's state (active
 * flag, employee type and status) and a version string for each platform.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using Prism.Mvvm;

namespace jalvoVan.Models
{
    [ExcludeFromCodeCoverage]
    public class GroupList : BindableBase
    {
        [JsonProperty(PropertyName = "data")]
        public List<GroupDetails> GroupsList { get; set; }

        /// <summary>
        /// The JSON key isActiveUser maps to IsActive, so the C# name and the wire name differ.
        /// </summary>
        [JsonProperty(PropertyName = "isActiveUser")]
        public bool IsActive { get; set; }

        [JsonProperty(PropertyName = "employeeType")]
        public string EmployeeType { get; set; }

        [JsonProperty(PropertyName = "employeeStatus")]
        public int EmployeeStatus { get; set; }

        /// <summary>
        /// The versions stay plain strings; nothing here parses or compares them.
        /// </summary>
        [JsonProperty(PropertyName = "androidVersion")]
        public string androidVersion { get; set; }

        [JsonProperty(PropertyName = "windowsVersion")]
        public string windowsVersion { get; set; }

        [JsonProperty(PropertyName = "iosVersion")]
        public string iosVersion { get; set; }
    }
}
