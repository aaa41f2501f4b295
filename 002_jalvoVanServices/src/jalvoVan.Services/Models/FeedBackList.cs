using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;

namespace jalvoVan.Services.Models
{
    /// <summary>
    /// Get feedback list.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class GetFeedbackList
    {
        /// <summary>
        /// Gets or sets the data list.
        /// </summary>
        /// <value>The data list.</value>
        [JsonProperty(PropertyName = "data")]
        public List<Datum> DataList { get; set; }
    }
    /// <summary>
    /// One element of the "data" array. The entries come from the "Userfeedbacks" key with a
    /// capital U, and the feedback count and likes arrive as strings, not numbers.
    /// </summary>
    public class Datum
    {

        /// <summary>
        /// Gets or sets the list of feedback.
        /// </summary>
        /// <value>The list of feedback.</value>
        [JsonProperty(PropertyName = "Userfeedbacks")]
        public List<FeedBackDataDetails> FeedbackList { get; set; }

        /// <summary>
        /// Gets or sets the feedback count.
        /// </summary>
        /// <value>The feedback count.</value>
        [JsonProperty(PropertyName = "feedbackCount")]
        public string feedbackCount
        {
            get;
            set;
        }


        /// <summary>
        /// Gets or sets the likes.
        /// </summary>
        /// <value>The likes.</value>
        [JsonProperty(PropertyName = "likes")]
        public string likes
        {
            get;
            set;
        }
    }
    public class FeedBackDataDetails
    {
        /// <summary>
        /// The today date.
        /// </summary>
        private readonly string data;

        /// <summary>
        /// The yesterday date.
        /// </summary>
        private readonly string yesterdayData;

        /// <summary>
        /// Gets or sets the show shimmer.
        /// </summary>
        /// <value>The show shimmer.</value>
        public bool ShowShimmer { get; set; }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>The title.</value>

        [JsonProperty(PropertyName = "feedback")]
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the desc.
        /// </summary>
        /// <value>The desc.</value>
        [JsonProperty(PropertyName = "description")]
        public string Desc { get; set; }

        /// <summary>
        /// Gets or sets the date.
        /// </summary>
        /// <value>The date.</value>
        [JsonProperty(PropertyName = "feedbackDate")]
        public string Date { get; set; }

        /// <summary>
        /// Gets the time.
        /// </summary>
        /// <value>The time.</value>
        public string Time
        {
            get
            {
                // Plain string equality, so Date must be in exactly the dd-MM-yyyy form with
                // leading zeros to be recognised as today or yesterday.
                if (Date == data)
                {
                    return TimeFd;
                }
                else if (Date == yesterdayData)
                {
                    return "Yesterday";
                }
                else
                {
                    // Older dates only have their separators swapped, so dd-MM-yyyy is shown as
                    // dd/MM/yyyy. A null Date falls through to here, and Replace throws
                    // NullReferenceException.
                    return Date.Replace('-', '/');
                }
            }
        }

        /// <summary>
        /// Gets or sets the feedback time.
        /// </summary>
        /// <value>The feedback time.</value>
        [JsonProperty(PropertyName = "feedbackTime")]
        public string TimeFd { get; set; }

        /// <summary>
        /// Gets or sets the disp name.
        /// </summary>
        /// <value>The disp name.</value>
        [JsonProperty(PropertyName = "dispName")]
        public string DispName { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:jalvoVan.Services.Models.FeedBackDataDetails"/> class.
        /// </summary>
        public FeedBackDataDetails()
        {
            // Today and yesterday are fixed when the instance is built, in local time. An instance
            // kept past midnight keeps comparing against the old pair of days.
            data = DateTime.Now.AddDays(0).ToString("dd-MM-yyyy");
            yesterdayData = DateTime.Now.AddDays(-1).ToString("dd-MM-yyyy");
        }

    }
}
