/*
 * Meal preference payload, in which each entry of the data array lists dietary and kitchen
 * preferences. Each preference type supplies the other type's id as a fixed getter. As a result
 * both expose FoodCategoryId and FoodTypeId, the same pair that GroupPreferencesDetails carries.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace jalvoVan.FoodAndEntertainment.Models
{
    public class MealPreferenceList
    {
        [JsonProperty(PropertyName = "data")]
        public List<PrefereneceData> Preferences { get; set; }
    }

    public class PrefereneceData
    {
        [JsonProperty(PropertyName = "dietaryPreference")]
        public List<DietaryPreferences> DietaryPreferenceList { get; set; }

        /// <summary>
        /// The key starts with an upper-case K. Newtonsoft.Json also falls back to a
        /// case-insensitive name match.
        /// </summary>
        [JsonProperty(PropertyName = "KitchenPreference")]
        public List<KitchenPreferences> KitchenPreferenceList { get; set; }
    }

    public class DietaryPreferences
    {
        [JsonProperty(PropertyName = "categoryId")]
        public string FoodCategoryId { get; set; }

        [JsonProperty(PropertyName = "desc")]
        public string FoodDesc { get; set; }

        [JsonProperty(PropertyName = "prefId")]
        public string PrefId { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string FoodCategoryName { get; set; }

        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }

        /// <summary>
        /// Get-only constant, so deserialization never sets it. A dietary preference carries only a
        /// category id.
        /// </summary>
        public string FoodTypeId
        {
            get
            {
                return "";
            }
        }
    }

    public class KitchenPreferences
    {

        [JsonProperty(PropertyName = "foodTypeId")]
        public string FoodTypeId { get; set; }

        [JsonProperty(PropertyName = "desc")]
        public string KitchenTypeDesc { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string KitchenTypeName { get; set; }

        [JsonProperty(PropertyName = "prefId")]
        public string PrefId { get; set; }

        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }

        /// <summary>
        /// Get-only constant that mirrors DietaryPreferences.FoodTypeId. A kitchen preference
        /// carries only a food type id.
        /// </summary>
        public string FoodCategoryId
        {
            get
            {
                return "";
            }
        }
    }
}
