/*
 * Deserialization shapes for a reply carrying an integer code, a message and a list of users, each
 * with a full name, an email and a wwid. The lower-case message property name matches its JSON
 * key.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace jalvoVan.FoodAndEntertainment.Models
{
    public class ValidationModelResponse
    {
        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }

        [JsonProperty(PropertyName = "data")]
        public List<ValidationModel> Data { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string message { get; set; }
    }

    public class ValidationModel
    {
        [JsonProperty(PropertyName = "userFullName")]
        public string UserFullName { get; set; }

        [JsonProperty(PropertyName = "emailId")]
        public string EmailID { get; set; }

        [JsonProperty(PropertyName = "wwid")]
        public string WWID { get; set; }
    }
}
