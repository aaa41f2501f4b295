/*
 * One food item as read from JSON, with price, vendor, sub-category, image URL, description,
 * ingredients, nutrition, likes and comments. It adds display text and an image path derived from
 * those values. The class derives from Prism's BindableBase, but only FoodDinImage raises
 * PropertyChanged; the other members are plain auto-properties.
 */
using Newtonsoft.Json;
using Prism.Mvvm;
using System.Collections.Generic;

namespace jalvoVan.FoodAndEntertainment.Models
{
    public class SpecialFoodData : BindableBase
    {
        public bool ShowShimmer { get; set; }

        [JsonProperty(PropertyName = "foodDinType")]
        public string FoodDinType { get; set; }

        [JsonProperty(PropertyName = "foodDinFoodTitle")]
        public string FoodDinFoodTitle { get; set; }

        [JsonProperty(PropertyName = "foodDinCategory")]
        public string FoodDinCategory { get; set; }

        public string FoodCategory
        {
            get
            {
                // E.g. 'Main' gives '@Main restaurant'. A null category still gives '@
                // restaurant'.
                return "@" + FoodDinCategory + " restaurant";
            }
        }

        /// <summary>
        /// Likes arrive as text, while the comment count is a number.
        /// </summary>
        [JsonProperty(PropertyName = "foodDinLikes")]
        public string FoodDinLikes { get; set; }

        [JsonProperty(PropertyName = "foodDinComments")]
        public int FoodDinComments { get; set; }

        [JsonProperty(PropertyName = "likes")]
        public string Likes { get; set; }

        [JsonProperty(PropertyName = "foodDinFoodId")]
        public int FoodDinFoodId { get; set; }

        [JsonProperty(PropertyName = "foodDinFoodPrice")]
        public string FoodDinFoodPrice { get; set; }

        [JsonProperty(PropertyName = "foodDinVendorSerName")]
        public string FoodDinVendorSerName { get; set; }

        [JsonProperty(PropertyName = "foodDinSubCategoryName")]
        public string FoodDinSubCategoryName { get; set; }

        [JsonProperty(PropertyName = "foodDinFoodImageUrl")]
        public string FoodDinFoodImageUrl { get; set; }

        [JsonProperty(PropertyName = "foodDinSubCategoryID")]
        public int FoodDinSubCategoryID { get; set; }

        [JsonProperty(PropertyName = "foodDinFoodDiscription")]
        public string FoodDinFoodDiscription { get; set; }

        [JsonProperty(PropertyName = "foodDinIngredients")]
        public List<string> FoodDinIngredients { get; set; }

        [JsonProperty(PropertyName = "foodDinNutrition")]
        public List<FoodDinNutritionDetails> FoodDinNutrition { get; set; }

        string _foodDinImage;
        public string FoodDinImage
        {
            get { 

                // Recomputed from FoodDinFoodImageUrl on every read, with the placeholder used for
                // a null or empty URL. A value assigned through the setter is therefore replaced
                // at the next read.
                if(string.IsNullOrEmpty(FoodDinFoodImageUrl))
                {
                    _foodDinImage = "image_placeholder.png";
                }
                else
                {
                    _foodDinImage = FoodDinFoodImageUrl;
                }

                return _foodDinImage;
            }
            set { 
                // The setter's effect is the PropertyChanged event, which makes bindings read the
                // getter again, for example after FoodDinFoodImageUrl changes.
                _foodDinImage = value;
                RaisePropertyChanged(nameof(FoodDinImage));
            }
        }
    }
}
