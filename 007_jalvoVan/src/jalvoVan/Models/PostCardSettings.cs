/*
 * Body for saving card preferences: the user's wwid and the cards with their on/off state.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using jalvoVan.Core.Models;
using jalvoVan.Services;
using Newtonsoft.Json;

namespace jalvoVan.Models
{
    [ExcludeFromCodeCoverage]
    public class PostCardSettings : GenericPostResponse
    {
        /// <summary>
        /// Read from AppData.UserID when the object is created, so a later change to the user id
        /// doesn't reach an existing instance.
        /// </summary>
        [JsonProperty(PropertyName = "wwid")]
        public string WWID { get; set; } = AppData.UserID;
        [JsonProperty(PropertyName = "cards")]
        public List<FeaturedCard> Cards { get; set; }
    }
}
