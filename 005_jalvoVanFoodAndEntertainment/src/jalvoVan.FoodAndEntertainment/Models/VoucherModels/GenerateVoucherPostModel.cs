/*
 * Body sent to CreateGuestVoucher for a guest voucher: date, guest type, guest name and guest
 * email. Inheriting GenericSnackResponseStats lets the returned object hold the reply's code, data
 * and message. GuestType and MealGuestTypes carry no JSON mapping.
 */
using jalvoVan.Core;
using jalvoVan.Core.Helpers;
using Newtonsoft.Json;
using System;
using System.Diagnostics.CodeAnalysis;

namespace jalvoVan.FoodAndEntertainment.Models.VoucherModels
{
    public class GenerateVoucherPostModel : GenericSnackResponseStats
    {
        [JsonProperty(PropertyName = "date")]
        public string Date { get; set; }

        [JsonProperty(PropertyName = "typeOfGuest")]
        public string TypeOfGuest { get; set; }

        [JsonProperty(PropertyName = "guestName")]
        public string GuestName { get; set; }

        [JsonProperty(PropertyName = "guestEmailId")]
        public string GuestEmailID { get; set; }

        /// <summary>
        /// Both initializers run at construction, so the email and the local time in FullDateString
        /// format are the values at creation, not at sending.
        /// </summary>
        [JsonProperty(PropertyName = "emailId")]
        public string EmailID { get; set; } = jalvoVan.Core.CoreAppData.EmailId;

        [JsonProperty(PropertyName = "currentTime")]
       public string CurrentTime { get; set; } = DateTime.Now.ToString(DateConstants.DateFormats.FullDateString);
    }

    public enum GuestType
    {
        BusinessMeeting,
        Personal
    }

    public class MealGuestTypes
    {
        public string Name { get; set; }
        public int ID { get; set; }
        public bool IsSelected { get; set; }
    }
}
