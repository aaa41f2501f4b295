/*
 * Describes one dashboard row as the server sends it: a template name, title, text and tData
 * items, plus location and bulletin values for some templates.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using jalvoVan.Core.Converters;
using Newtonsoft.Json;

namespace jalvoVan.Models
{
    [ExcludeFromCodeCoverage]
    public class DashboardDetails {
        [JsonProperty(PropertyName = "template")]
        public string Template { get; set; }
        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }
        [JsonProperty(PropertyName = "text1")]
        public string Text1 { get; set; }
        [JsonProperty(PropertyName = "tData")]
        public List<TDataDetails> TData { get; set; }
        /// <summary>
        /// The JSON key contains a hyphen, which a C# name can't hold, so the attribute is what
        /// binds it; both the coordinates and the radius arrive as strings.
        /// </summary>
        [JsonProperty(PropertyName = "co-ordinate")]
        public string Coordinate { get; set; }
        [JsonProperty(PropertyName = "radius")]
        public string Radius { get; set; }
        [JsonProperty(PropertyName = "blockedStatus")]
        public string _BulletinBlockedStatus { get; set; }
        /// <summary>
        /// The active post count arrives as a string while the maximum below is an int, so
        /// comparing the two needs a parse first.
        /// </summary>
        [JsonProperty(PropertyName = "activePostCount")]
        public string _BulletinActivePostCount { get; set; }
        [JsonProperty(PropertyName = "maxPostCount")]
        public int _BulletinMaxPostCount { get; set; }
        [JsonProperty(PropertyName = "isPostsAvailabale")]
        public int IsPostsAvailable { get; set; }
        /// <summary>
        /// Parsed through BoolConverter from jalvoVan.Core.Converters instead of the default
        /// boolean handling.
        /// </summary>
        [JsonProperty("enablePublicDisplay")]
        [JsonConverter(typeof(BoolConverter))]
        public bool _EnablePublicDisplay { get; set; }
    }
}
