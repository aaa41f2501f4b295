/*
 * Json.NET body describing a post: its text, image and category, targeting ids (floor, area,
 * group, sharedTo), event venue and times, and the post's start and end. BuildingId and TenantId
 * are filled from CoreAppData when the object is constructed. All times are plain strings whose
 * format is left to the caller.
 */
using Newtonsoft.Json;
using Prism.Mvvm;
using System.Diagnostics.CodeAnalysis;
using jalvoVan.Core;

namespace jalvoVan.Bulletin.Models
{
    [ExcludeFromCodeCoverage]
    public class CreatePostBody : BindableBase
    {
        [JsonProperty(PropertyName = "postId")]
        public int PostId { get; set; }

        [JsonProperty(PropertyName = "postedBy")]
        public string PostedBy { get; set; }

        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "image")]
        public string Image { get; set; }

        /// <summary>
        /// Copied from CoreAppData.BuildingId at construction; set it explicitly if the building
        /// changes before the body is sent.
        /// </summary>
        [JsonProperty(PropertyName = "buildingId")]
        public int BuildingId { get; set; } = CoreAppData.BuildingId;

        /// <summary>
        /// isDisplay and isMobile are ints, so the JSON carries numbers rather than true or false.
        /// </summary>
        [JsonProperty(PropertyName = "isDisplay")]
        public int isDisplay { get; set; }

        [JsonProperty(PropertyName = "category")]
        public int Category { get; set; }

        [JsonProperty(PropertyName = "isMobile")]
        public int isMobile { get; set; }

        [JsonProperty(PropertyName = "floorId")]
        public string FloorId { get; set; }

        [JsonProperty(PropertyName = "areaId")]
        public string AreaId { get; set; }

        [JsonProperty(PropertyName = "groupId")]
        public string GroupId { get; set; }

        [JsonProperty(PropertyName = "sharedTo")]
        public string SharedTo { get; set; }

        [JsonProperty(PropertyName = "fromLocation")]
        public string FromLocation { get; set; }

        [JsonProperty(PropertyName = "eventvenue")]
        public string Eventvenue { get; set; }


        [JsonProperty(PropertyName = "eventFromTime")]
        public string EventFromTime { get; set; }

        [JsonProperty(PropertyName = "eventToTime")]
        public string EventToTime { get; set; }

        [JsonProperty(PropertyName = "PostStartDateTime")]
        public string PostStartDateTime { get; set; }

        [JsonProperty(PropertyName = "PostEndDateTime")]
        public string PostEndDateTime { get; set; }

        /// <summary>
        /// Unlike AllPostBody, this class applies no default here, so CurrentTime stays null unless
        /// the caller sets it.
        /// </summary>
        [JsonProperty(PropertyName = "currentTime")]
        public string CurrentTime { get; set; }

        [JsonProperty(PropertyName = "tenantId")]
        public int TenantId { get; set; } = CoreAppData.TenantId;
    }
}
