/*
 * Maps a desk-location JSON reply whose "data" array becomes a list of DeskLocationDetails. Each
 * entry names a desk, its cubicle, its floor number and floor entity, and its workspace.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace jalvoVan.ParkAndRide.Models.DeskControl
{
    [ExcludeFromCodeCoverage]
    public class DeskLocationModel
    {
        [JsonProperty(PropertyName = "data")]
        public List<DeskLocationDetails> _DeskLocationDetails { get; set; }
    }

    /// <summary>
    /// Derives from Prism BindableBase, but its properties are plain auto-properties that raise no
    /// change notifications.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class DeskLocationDetails : Prism.Mvvm.BindableBase
    {
        [JsonProperty(PropertyName = "deskDisplayValue")]
        public string DeskDisplayValue { get; set; }

        [JsonProperty(PropertyName = "cubicNumber")]
        public string CubicNumber { get; set; }

        [JsonProperty(PropertyName = "floorno")]
        public int FloorNumber { get; set; }

        /// <summary>
        /// Reads the JSON key "entityId". The attribute, not the property name, sets the key.
        /// </summary>
        [JsonProperty(PropertyName = "entityId")]
        public int FloorEntityID { get; set; }

        [JsonProperty(PropertyName = "entityFloorName")]
        public string FloorEntityName { get; set; }

        [JsonProperty(PropertyName = "workspaceName")]
        public string WorkspaceName { get; set; }
    }

}
