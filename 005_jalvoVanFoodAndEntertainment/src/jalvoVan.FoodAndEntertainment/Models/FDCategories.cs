/*
 * Binding models for category tabs. FDCategoriesList reads the "data" array into FDCategories
 * items, and each item gets two fields from JSON plus UI state that is set in code. The JSON
 * fields are plain auto-properties. The color, initial, icon and selection properties raise
 * PropertyChanged through Prism's BindableBase, so a bound view updates when any of them changes.
 */
using Newtonsoft.Json;
using Prism.Mvvm;
using System.Collections.Generic;

namespace jalvoVan.FoodAndEntertainment.Models
{
    public class FDCategoriesList : BindableBase
    {
        [JsonProperty(PropertyName = "data")]
        public List<FDCategories> CategoriesList { get; set; }
    }

    public class FDCategories : BindableBase
    {
        [JsonProperty(PropertyName = "foodDinSerCategory")]
        public string FoodDinSerCategory { get; set; }

        [JsonProperty(PropertyName = "foodDinSerVenderId")]
        public string FoodDinSerVenderId { get; set; }

        /// <summary>
        /// None of the UI-state properties is mapped from JSON. Each setter raises PropertyChanged
        /// with the property's name on every assignment, even when the new value equals the old
        /// one.
        /// </summary>
        string selectedColorr;
        public string SelectedColorr { get => selectedColorr; set { selectedColorr = value; RaisePropertyChanged(nameof(SelectedColorr)); } }

        string selectedTabColor;
        public string SelectedTabColor { get => selectedTabColor; set { selectedTabColor = value; RaisePropertyChanged(nameof(SelectedTabColor)); } }

        string selectedTextColor;
        public string SelectedTextColor { get => selectedTextColor; set { selectedTextColor = value; RaisePropertyChanged(nameof(SelectedTextColor)); } }

        string _RestaurantNameInitial;
        public string RestaurantNameInitial { get => _RestaurantNameInitial; set { _RestaurantNameInitial = value; RaisePropertyChanged(nameof(RestaurantNameInitial)); } }

        string _CategoryIcon;
        public string CategoryIcon { get => _CategoryIcon; set { _CategoryIcon = value; RaisePropertyChanged(nameof(CategoryIcon)); } }

        bool _IsSelected;
        public bool IsSelected { get => _IsSelected; set { _IsSelected = value;RaisePropertyChanged(nameof(IsSelected));} }

    }

    
}
