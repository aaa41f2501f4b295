/*
 * One popular-food category read from JSON. Its items arrive as nested lists, and a separate flat
 * list is kept for display.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace jalvoVan.FoodAndEntertainment.Models
{
    public class PopularFoodData
    {
        public bool ShowShimmer { get; set; }

        [JsonProperty(PropertyName = "categoryName")]
        public string CategoryName { get; set; }

        public string CategoryNameDisplay
        {
            get
            {
                // E.g. 'Lunch' gives 'Popular lunch food for today'. CategoryName must not be
                // null.
                return "Popular " + CategoryName.ToLower() + " food for today";
            }
        }

        [JsonProperty(PropertyName = "categoryItems")]
        public List<List<SpecialFoodData>> PopularItemsList { get; set; }

        public List<SpecialFoodData> PopularItemsListForUI { get; set; }



    }
}
