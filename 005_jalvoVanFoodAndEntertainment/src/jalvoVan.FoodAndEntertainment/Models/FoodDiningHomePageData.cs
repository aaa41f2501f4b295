/*
 * Home page payload read from JSON. It holds special and popular food lists, flags for food
 * preference, restaurant choice, ordering and data availability, and an order alert text from
 * which IsDisplayAlert is derived.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace jalvoVan.FoodAndEntertainment.Models
{
    [ExcludeFromCodeCoverage]
    public class FoodAndDiningHomePageData
    {
        [JsonProperty(PropertyName = "specialFoodData")]
        public List<SpecialFoodData> SpecialFoodDataList { get; set; }

        [JsonProperty(PropertyName = "popularFoodData")]
        public List<PopularFoodData> PopularFoodList { get; set; }

        [JsonProperty(PropertyName = "foodPreferenceSet")]
        public bool FoodPrefExists { get; set; }

        [JsonProperty(PropertyName = "resturantChoiceVisible")]
        public bool ResturantChoiceVisible { get; set; }

        [JsonProperty(PropertyName = "orderAlert")]
        public string OrderAlert { get; set; }

        [JsonProperty(PropertyName = "isvalid")]
        public bool CanOrderFood { get; set; }     

        [JsonProperty(PropertyName = "homePageDataAvailable")]
        public bool HomePageDataAvailable { get; set; }


        public bool IsDisplayAlert
        {
            get
            {
                // Only an empty string hides the alert. Any text, even whitespace, gives true, and
                // so does null, which is what a missing orderAlert key leaves.
                if (OrderAlert == "")
                    return false;
                return true;

            }
        }
    }

}
