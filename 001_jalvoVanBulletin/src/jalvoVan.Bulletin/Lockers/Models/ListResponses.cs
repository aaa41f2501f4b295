/*
 * Plain data classes that Newtonsoft.Json fills from the floor and zone list responses, each
 * property mapped to its JSON key by JsonProperty. Floors arrive wrapped twice: FloorListResponse
 * holds a FloorListData, whose code, message and list of FloorMeta items form the payload. Zones
 * follow the same shape through ZoneListResponse and ZoneListData, with the floor name and
 * building ID placed beside the wrapper. FloorMeta and ZoneMeta both derive from SelectionMeta, so
 * a picker can mark any floor or zone as selected.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Diagnostics.CodeAnalysis;

namespace jalvoVan.Bulletin.Lockers.Models
{
    [ExcludeFromCodeCoverage]
    public class FloorListResponse
    {
        [JsonProperty(PropertyName = "response")]
        public FloorListData Response { get; set; }

        public FloorListResponse()
        {
        }
    }

    [ExcludeFromCodeCoverage]
    public class FloorListData
    {
        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }

        [JsonProperty(PropertyName = "data")]
        public List<FloorMeta> Data { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }

        public FloorListData()
        {
        }
    }

    [ExcludeFromCodeCoverage]
    public class ZoneListResponse
    {
        [JsonProperty(PropertyName = "response")]
        public ZoneListData Response { get; set; }

        [JsonProperty(PropertyName = "floorName")]
        public string FloorName { get; set; }

        [JsonProperty("buildingId")]
        public int BuildingId { get; set; } = Core.CoreAppData.BuildingId;

        public ZoneListResponse()
        {
        }
    }

    [ExcludeFromCodeCoverage]
    public class ZoneListData
    {
        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }

        [JsonProperty(PropertyName = "data")]
        public List<ZoneMeta> Data { get; set; }

        [JsonProperty(PropertyName = "message")]
        public String Message { get; set; }

        public ZoneListData()
        {
        }
    }

    [ExcludeFromCodeCoverage]
    public class FloorMeta:SelectionMeta
    {
        [JsonProperty(PropertyName = "floorNo")]
        public int FloorNumber { get; set; }

        [JsonProperty(PropertyName = "floorEntityId")]
        public int FloorEntityID { get; set; }

        [JsonProperty(PropertyName = "floorName")]
        public string FloorName { get; set; }

        public FloorMeta()
        {
        }
    }

    [ExcludeFromCodeCoverage]
    public class ZoneMeta:SelectionMeta
    {
        [JsonProperty(PropertyName = "zoneNo")]
        public string ZoneNumber { get; set; }

        [JsonProperty(PropertyName = "zoneName")]
        public string ZoneName { get; set; }

        public ZoneMeta()
        {
        }
    }

    [ExcludeFromCodeCoverage]
    public class SelectionMeta: Prism.Mvvm.BindableBase
    {
        /// <summary>
        /// Plain auto-property: although the class derives from BindableBase, setting IsSelected
        /// raises no PropertyChanged by itself.
        /// </summary>
        public Boolean IsSelected { get; set; }

        public SelectionMeta()
        {
        }
    }
}
