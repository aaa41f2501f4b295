/*
 * Request and reply for GetGuestVouchers in one class: coupon type, email and current time go out,
 * and the data list and isvalid flag come back. VouchersModel is one voucher row, and its Type
 * decides which cell BarCodeTemplateSelector shows.
 */
using jalvoVan.Core;
using jalvoVan.Core.Helpers;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace jalvoVan.FoodAndEntertainment.Models.VoucherModels
{
    public class GetVouchersPostModel
    {
        [JsonProperty(PropertyName = "couponType")]
        public string CouponType { get; set; }

        [JsonProperty(PropertyName = "data")]
        public List<VouchersModel> Vouchers { get; set; }

        [JsonProperty(PropertyName = "isvalid")]
        public bool IsVoucherValid { get; set; }

        [JsonProperty(PropertyName = "emailId")]
        public string EmailID { get; set; } = jalvoVan.Core.CoreAppData.EmailId;

        /// <summary>
        /// Set once when the object is constructed, from local time formatted with FullDateString.
        /// </summary>
        [JsonProperty(PropertyName = "currentTime")]
        public string CurrentTime { get; set; } = DateTime.Now.ToString(DateConstants.DateFormats.FullDateString);
    }

    public class VouchersModel
    {
        /// <summary>
        /// ShowShimmer and Type have no JsonProperty attribute, so Newtonsoft maps them by property
        /// name, matching keys case-insensitively when reading.
        /// </summary>
        public bool ShowShimmer { get; set; }

        [JsonProperty(PropertyName = "date")]
        public string Date { get; set; }

        [JsonProperty(PropertyName = "emailId")]
        public string EmailID { get; set; }

        [JsonProperty(PropertyName = "guestEmailId")]
        public string GuestEmailID { get; set; }

        [JsonProperty(PropertyName = "id")]
        public int GuesVoucherID { get; set; }

        [JsonProperty(PropertyName = "wwid")]
        public string WWID { get; set; }

        [JsonProperty(PropertyName = "guestType")]
        public string GuestType { get; set; }

        [JsonProperty(PropertyName = "guestBarcode")]
        public string GuestBarCode { get; set; }

        [JsonProperty(PropertyName = "guestName")]
        public string GuestName { get; set; }

        /// <summary>
        /// "upcoming" selects the no-barcode cell; any other value, or null, selects the barcode
        /// cell.
        /// </summary>
        public string Type { get; set; }
    }
}
