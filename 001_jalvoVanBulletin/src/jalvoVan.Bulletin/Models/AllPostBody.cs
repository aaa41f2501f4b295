/*
 * Json.NET payload for fetching posts. Paging and filter fields (wwid, type, category, floor,
 * offset, limit) sit beside fields for a returned data list, count, blocked status and maximum
 * post count, so one shape can be both written and read.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Prism.Mvvm;
using System.Diagnostics.CodeAnalysis;
using jalvoVan.Core;
using jalvoVan.Core.DateConstants;

namespace jalvoVan.Bulletin.Models
{
    [ExcludeFromCodeCoverage]
    public class AllPostBody : BindableBase
    {
        [JsonProperty(PropertyName = "wwid")]
        public string wwid { get; set; }

        [JsonProperty(PropertyName = "type")]
        public int type { get; set; }

        /// <summary>
        /// Stamped with the local time, formatted by DateFormats.FullDateString, when the object is
        /// constructed, so a reused instance keeps the old time unless it is reset.
        /// </summary>
        [JsonProperty(PropertyName = "currentTime")]
        public string CurrentTime { get; set; } = DateTime.Now.ToString(DateFormats.FullDateString);

        [JsonProperty(PropertyName = "category")]
        public int category { get; set; }

        [JsonProperty(PropertyName = "floor")]
        public string floor { get; set; }

        [JsonProperty(PropertyName = "offset")]
        public int offset { get; set; }

        [JsonProperty(PropertyName = "limit")]
        public int limit { get; set; }

        [JsonProperty(PropertyName = "data")]
        public List<AllPostData> Allpostlist { get; set; }

        [JsonProperty(PropertyName = "count")]
        public int MyActivePostsCount { get; set; }

        /// <summary>
        /// Copied from CoreAppData.TenantId at construction, so a later tenant change does not
        /// reach objects that already exist.
        /// </summary>
        [JsonProperty(PropertyName = "tenantId")]
        public int TenantId { get; set; } = CoreAppData.TenantId;

        [JsonProperty(PropertyName = "blockedStatus")]
        public bool BlockStatus { get; set; }

        [JsonProperty(PropertyName = "maxPostCount")]
        public int MaxPostCount { get; set; }
    }
}
