/*
 * Guest meal voucher reply with a code, a message and a list of image URLs. The post model adds
 * WWID, email, guest type and a local timestamp to those same members.
 */
using jalvoVan.Core;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace jalvoVan.FoodAndEntertainment.Models
{
    public class GuestMealVoucherModel
    {
        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }

        [JsonProperty(PropertyName = "data")]
        public List<ImageList> ImageList { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
    }

    public class GuestMealVoucherPostModel : GuestMealVoucherModel
    {
        [JsonProperty(PropertyName = "wwid")]
        public string WWID { get; set; }

        [JsonProperty(PropertyName = "emailId")]
        public string EmailID { get; set; }

        [JsonProperty(PropertyName = "typeOfGuest")]
        public string TypeOfGuest { get; set; }

        /// <summary>
        /// Set from DateTime.Now when the object is created, not when it is sent.
        /// </summary>
        [JsonProperty(PropertyName = "currentTime")]
        public string CurrentTime { get; set; } = DateTime.Now.ToString(DateConstants.DateFormats.FullDateString);
    }
}
