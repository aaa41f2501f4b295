/*
 * Describes one country row from the country list reply. It adds two colour strings that notify
 * bound views when changed, starting as a White background and #252525 text.
 */
using Newtonsoft.Json;
using Prism.Mvvm;

namespace jalvoVan.Models
{
    public class CountryInfoDetailsList :BindableBase
    {

        [JsonProperty(PropertyName = "countryId")]
        public int CountryId { get; set; }

        [JsonProperty(PropertyName = "countryName")]
        public string CountryName { get; set; }

        /// <summary>
        /// Filled from the JSON key pagename, not from a key matching the property name.
        /// </summary>
        [JsonProperty(PropertyName = "pagename")]
        public string EulaPagename { get; set; }

        private string _isSelected = "White";
        public string IsSelectedColor
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                RaisePropertyChanged(nameof(IsSelectedColor));
            }
        }

        private string _isTextColor = "#252525";
        public string IsTextColor
        {
            get => _isTextColor;
            set
            {
                _isTextColor = value;
                RaisePropertyChanged(nameof(IsTextColor));
            }
        }
    }
}
