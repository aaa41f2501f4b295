using System.Collections.Generic;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using jalvoVan.Services.ViewModels;

namespace jalvoVan.Services.Models
{
    /// <summary>
    /// Aboutsus data.
    /// </summary>
    public class AboutsUsData
    {
        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>The data.</value>
        [JsonProperty(PropertyName = "data")]
        public AboutsUsDetails Data { get; set; }
    }

    /// <summary>
    /// The payload under "data" of AboutsUsData. ServiceHours is an ObservableCollection, so a
    /// bound list sees items being added or removed. This class raises no PropertyChanged, though,
    /// so assigning a new collection or new text to any property after binding is not seen by the
    /// view. Json.NET matches keys by exact name first and then case-insensitively, so
    /// "overViewServiceHrsStatus" with its capital V is still read, and it is written back with
    /// that exact casing. Hours, status and contact values are all kept as strings with no parsing.
    /// Keys absent from the response leave their properties null, including ImagePath and
    /// HolidayList, so callers must check before enumerating them.
    /// </summary>
    public class AboutsUsDetails
    {
        /// <summary>
        /// Gets or sets the services hours Status.
        /// </summary>
        /// <value>The services hours Status.</value>
        [JsonProperty(PropertyName = "serviceHours")]
        public ObservableCollection<ServiceHoursData> ServiceHours { get; set; }

        /// <summary>
        /// Gets or sets the overview owner mail.
        /// </summary>
        /// <value>The overview owner mail.</value>
        [JsonProperty(PropertyName = "overviewOwnerMail")]
        public string OverviewOwnerMail { get; set; }

        /// <summary>
        /// Gets or sets the overview owner phone.
        /// </summary>
        /// <value>The overview owner phone.</value>
        [JsonProperty(PropertyName = "overviewOwnerPhone")]
        public string OverviewOwnerPhone { get; set; }

        /// <summary>
        /// Gets or sets the overview about us.
        /// </summary>
        /// <value>The overview about us.</value>
        [JsonProperty(PropertyName = "overviewAboutUs")]
        public string OverviewAboutUs { get; set; }

        /// <summary>
        /// Gets or sets the overview service hrs Status.
        /// </summary>
        /// <value>The overview service hrs Status.</value>
        [JsonProperty(PropertyName = "overViewServiceHrsStatus")]
        public string OverViewServiceHrsStatus { get; set; }

        /// <summary>
        /// Gets or sets the overview owner shop loc.
        /// </summary>
        /// <value>The overview owner shop loc.</value>
        [JsonProperty(PropertyName = "overviewOwnerShopLoc")]
        public string OverviewOwnerShopLoc { get; set; }

        /// <summary>
        /// Gets or sets the image path.
        /// </summary>
        /// <value>The image path.</value>
        [JsonProperty(PropertyName = "overviewImg")]
        public List<string> ImagePath { get; set; }

        /// <summary>
        /// Gets or sets the overview service hrs left.
        /// </summary>
        /// <value>The overview service hrs left.</value>
        [JsonProperty(PropertyName = "overviewServiceHrsLeft")]
        public string OverviewServiceHrsLeft { get; set; }

        /// <summary>
        /// Gets or sets the overview owner name.
        /// </summary>
        /// <value>The overview owner name.</value>
        [JsonProperty(PropertyName = "overviewOwnerName")]
        public string OverviewOwnerName { get; set; }

        /// <summary>
        /// Gets or sets the overview owner image.
        /// </summary>
        /// <value>The overview owner image.</value>
        [JsonProperty(PropertyName = "overviewOwnerImg")]
        public string OverviewOwnerImg { get; set; }

        /// <summary>
        /// Gets or sets the color code.
        /// </summary>
        /// <value>The color code.</value>
        [JsonProperty(PropertyName = "colorCode")]
        public string ColorCode { get; set; }

		/// <summary>
		/// Gets or sets the holiday list.
		/// </summary>
		/// <value>The holiday list.</value>
		[JsonProperty(PropertyName = "holidayList")]
		public List<HolidayDataList> HolidayList { get; set; }

    }
    /// <summary>
    /// Service hours data.
    /// </summary>
    public class ServiceHoursData
    {
        /// <summary>
        /// Gets or sets the days.
        /// </summary>
        /// <value>The days.</value>
        [JsonProperty(PropertyName = "days")]
        public string Days { get; set; }

        /// <summary>
        /// Gets or sets the working hour.
        /// </summary>
        /// <value>The working hour.</value>
        [JsonProperty(PropertyName = "workingHour")]
        public string WorkingHour { get; set; }

        /// <summary>
        /// Gets or sets the slot times.
        /// </summary>
        /// <value>The slot times.</value>
        [JsonProperty(PropertyName = "slotTimes")]
        public string SlotTimes { get; set; }

        /// <summary>
        /// Gets or sets the date timestamp.
        /// </summary>
        /// <value>The date timestamp.</value>
        [JsonProperty(PropertyName = "DateTimestamp")]
        public string dateTimestamp { get; set; }


    }
}
