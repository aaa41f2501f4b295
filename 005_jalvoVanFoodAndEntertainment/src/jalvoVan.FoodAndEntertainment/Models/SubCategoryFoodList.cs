/*
 * Food items for a sub-category, read from the JSON data array.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace jalvoVan.FoodAndEntertainment.Models
{
    public class SubCategoryFoodList
    {
        [JsonProperty(PropertyName = "data")]
        public List<SpecialFoodData> SpecialFoodDataList { get; set; }
    }
}
