/*
 * Feedback list read from JSON. Each entry turns its date text into a label for display: Today,
 * Yesterday or a slash-separated date.
 */
using jalvoVan.Core;
using jalvoVan.Core.DateConstants;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace jalvoVan.FoodAndEntertainment.Models
{
    public class GetFeedbackList
    {
        [JsonProperty(PropertyName = "data")]
        public List<FeedBackDataDetails> FeedbackList { get; set; }
    }

    public class FeedBackDataDetails
    {
        [JsonProperty(PropertyName = "comments")]
        public string Comments { get; set; }

        [JsonProperty(PropertyName = "user")]
        public string DispName { get; set; }

        [JsonProperty(PropertyName = "feedBackDate")]
        public string Date { get; set; }

        /// <summary>
        /// Returns the text before the first space. Date must not be null.
        /// </summary>
        public string DateOnly
        {
            get
            {
                return Date.Split(' ')[0];
            }
        }

        /// <summary>
        /// Filled in the constructor, which Newtonsoft.Json also runs, so labels are relative to
        /// when the object was created.
        /// </summary>
        readonly string data;
        readonly string yesterdayData;

        public FeedBackDataDetails()
        {
            data = DateTime.Now.AddDays(0).ToString(DateFormats.yyyymmddString);
            yesterdayData = DateTime.Now.AddDays(-1).ToString(DateFormats.yyyymmddString);
        }

        public string Time
        {
            get
            {
               
                // Matches only when the server's date text uses the format of
                // DateFormats.yyyymmddString. Any other date has each '-' replaced by '/', e.g.
                // 'A-B-C' becomes 'A/B/C'.
                if (DateOnly == data)
                {
                    return "Today";
                }
                else if (DateOnly == yesterdayData)
                {
                    return "Yesterday";
                }
                else
                    return DateOnly.Replace('-', '/');
             }
        }
        

        

    }

}
