/*
 * One nutrition entry, a type and a title, as listed in SpecialFoodData.FoodDinNutrition.
 */
using Newtonsoft.Json;

namespace jalvoVan.FoodAndEntertainment.Models
{
    public class FoodDinNutritionDetails
    {
        [JsonProperty(PropertyName = "foodDinType")]
        public string FoodDinType { get; set; }

        [JsonProperty(PropertyName = "foodDinFoodTitle")]
        public string FoodDinFoodTitle { get; set; }
    }
}
