/*
 * Bindable snack item for a selectable list. Name and id come from JSON, while text color, tab
 * color and selection are view state that raise change notifications.
 */
using Newtonsoft.Json;
using Prism.Mvvm;
using System.Diagnostics.CodeAnalysis;

namespace jalvoVan.FoodAndEntertainment.Models
{
    [ExcludeFromCodeCoverage]
    public class Snacks : BindableBase
    {
        /// <summary>
        /// Plain auto-properties, so changes made after binding send no notification.
        /// </summary>
        [JsonProperty(PropertyName = "snackName")]
        public string SnackName { get; set; }

        [JsonProperty(PropertyName = "snackId")]
        public int SnackId { get; set; }

        private string _TextColor;
        public string TextColor
        {
            get => _TextColor;
            set
            {
                // Assigns and notifies on every set, even when the value is unchanged, unlike
                // BindableBase.SetProperty.
                _TextColor = value;
                RaisePropertyChanged(nameof(TextColor));
            }
        }

        string selectedTabColor;
        public string SelectedTabColor
        {
            get { return selectedTabColor; }
            set
            {
                selectedTabColor = value;
                RaisePropertyChanged(nameof(SelectedTabColor));
            }
        }

        private bool _IsSelected;
        public bool IsSelected
        {
            get => _IsSelected;
            set
            {
                _IsSelected = value;
                RaisePropertyChanged(nameof(IsSelected));
            }
        }
    }
}
