/*
 * Describes a profile-image response: a code, a message and a list of entries that each carry one
 * profileImage string. ImageUploadBody reuses it as its base.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace jalvoVan.Models
{
    public class GetProfileImageModel
    {
        /// <summary>
        /// A response without the data key leaves this list null, not empty.
        /// </summary>
        [JsonProperty(PropertyName = "data")]
        public List<ProfileData> ProfileData { get; set; }

        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
    }

    public class ProfileData
    {
        [JsonProperty(PropertyName = "profileImage")]
        public string ProfileImage { get; set; }
    }
}
