/*
 * Bindable category entry mapped from JSON (name, mobile name, id, read and enable flags) plus
 * colors and selection state used for display. The color and IsSelected setters raise
 * PropertyChanged on every assignment, so bound views restyle at once.
 */
using Newtonsoft.Json;
using Prism.Mvvm;
using System.Diagnostics.CodeAnalysis;

namespace jalvoVan.Bulletin.Models
{
    [ExcludeFromCodeCoverage]
    public class BulletinCategories : BindableBase
    {
        [JsonProperty(PropertyName = "CategoryName")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "mobileCategoryName")]
        public string MobileCategoryName { get; set; }

        /// <summary>
        /// Fixed label for the all-categories choice; as a const it belongs to the type, not to any
        /// instance.
        /// </summary>
        [JsonProperty(PropertyName = "CategoryAll")]
        public const string CategoryAll = "All Categories";

        [JsonProperty(PropertyName = "bulletinCategoryId")]
        public int CategoryId { get; set; }

        [JsonProperty(PropertyName = "IsSelectedImage")]
        public bool IsSelectedImage { get; set; }

        [JsonProperty(PropertyName = "isRead")]
        public bool IsRead { get; set; }
        /// <summary>
        /// Held as an int, as in the JSON, not as a bool.
        /// </summary>
        [JsonProperty(PropertyName = "isEnable")]
        public int IsEnable { get; set; }

        string selectedColorr;
        public string SelectedColorr
        {
            get { return selectedColorr; }
            set
            {
                selectedColorr = value;
                RaisePropertyChanged("SelectedColorr");
            }
        }

        string selectedTabColor;
        public string SelectedTabColor
        {
            get { return selectedTabColor; }
            set
            {
                selectedTabColor = value;
                RaisePropertyChanged("SelectedTabColor");
            }
        }

        /// <summary>
        /// IsSelected is separate from IsSelectedImage, and only IsSelected notifies bindings when
        /// it changes.
        /// </summary>
        bool _IsSelected;
        public bool IsSelected
        {
            get { return _IsSelected; }
            set
            {
                _IsSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }

    }
}
