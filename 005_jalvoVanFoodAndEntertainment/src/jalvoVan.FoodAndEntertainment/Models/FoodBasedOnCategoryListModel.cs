/*
 * Deserialization shape for one category's food: special food items, sub-category entries, and the
 * reply's message and string data list. Here the code is read as text rather than as a number.
 */
using jalvoVan.Core.Models;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace jalvoVan.FoodAndEntertainment.Models
{
    public class FoodBasedOnCategoryList
    {
        [JsonProperty(PropertyName = "specialFood")]
        public List<SpecialFoodData> SpecialFoodDataList { get; set; }

        [JsonProperty(PropertyName = "subCategory")]
        public List<SubCategoryDetails> SubCategoryList { get; set; }

        [JsonProperty(PropertyName = "code")]
        public string Code { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }

        [JsonProperty(PropertyName = "data")]
        public List<string> Data { get; set; }
    }
}
