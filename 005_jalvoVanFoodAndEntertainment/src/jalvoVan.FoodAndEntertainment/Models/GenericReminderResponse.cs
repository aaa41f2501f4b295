/*
 * JSON shapes for reminder calls. GenericReminderResponse reads a code, a message and a list of
 * reminder times. PreferenceReminderPost sends WWID and a time and also has code, message and data
 * members, so the same type can hold the reply. Reminder times stay strings and are not parsed
 * here.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace jalvoVan.FoodAndEntertainment.Models
{
    [ExcludeFromCodeCoverage]
    public class GenericReminderResponse
    {
        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }

        [JsonProperty(PropertyName = "data")]
        public List<ReminderData> Data { get; set; }
    }

    [ExcludeFromCodeCoverage]
    public class ReminderData
    {
        [JsonProperty(PropertyName = "reminderTime")]
        public string ReminderTime { get; set; }
    }

    [ExcludeFromCodeCoverage]
    public class PreferenceReminderPost
    {
        [JsonProperty(PropertyName = "wwid")]
        public string WWID { get; set; }

        [JsonProperty(PropertyName = "time")]
        public string Time { get; set; }

        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }

        [JsonProperty(PropertyName = "data")]
        public List<string> Data { get; set; }
    }
}
