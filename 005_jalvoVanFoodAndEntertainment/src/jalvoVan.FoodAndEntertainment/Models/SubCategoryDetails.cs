/*
 * One sub-category button: ids and a name read from JSON, plus Xamarin.Forms text, background and
 * border colors that are set in code. Each color setter raises PropertyChanged through
 * BindableBase so a bound button restyles. The JSON members do not notify.
 */
using Newtonsoft.Json;
using Prism.Mvvm;
using Xamarin.Forms;

namespace jalvoVan.FoodAndEntertainment.Models
{
    public class SubCategoryDetails : BindableBase
    {
        public bool ShowShimmer { get; set; }

        [JsonProperty(PropertyName = "foodDinCategoryID")]
        public int FoodDinCategoryID { get; set; }

        [JsonProperty(PropertyName = "foodDinSubCategoryID")]
        public int FoodDinSubCategoryID { get; set; }

        [JsonProperty(PropertyName = "foodDinSubCategory")]
        public string FoodDinSubCategory { get; set; }

        Color btnTextColor;
        public Color BtnTextColor { get => btnTextColor; set {btnTextColor = value; RaisePropertyChanged(nameof(BtnTextColor));}}

        Color btnBGColor;
        public Color BtnBGColor { get => btnBGColor; set { btnBGColor = value; RaisePropertyChanged(nameof(BtnBGColor)); } }

        Color btnBorderColor;
        public Color BtnBorderColor { get => btnBorderColor; set { btnBorderColor = value; RaisePropertyChanged(nameof(BtnBorderColor)); } }
    }
}
