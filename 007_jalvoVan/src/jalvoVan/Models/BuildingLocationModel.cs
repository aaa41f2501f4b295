/*
 * Maps the server's building list reply: a status code, a message and a list of building rows.
 * Each row carries its campus, tenant, country, carpool office, time zone, currency and weekend
 * data. Each row also has two colour strings that a list view can bind to for highlighting the
 * selected row.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Prism.Mvvm;

namespace jalvoVan.Models
{
    public class BuildingLocationModel
    {
        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }

        [JsonProperty(PropertyName = "data")]
        public List<BuildingLocationListModel> BuildingLocationList { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
    }

    public class BuildingLocationListModel : BindableBase
    {
        [JsonProperty(PropertyName = "campusId")]
        public int CampusId { get; set; }

        [JsonProperty(PropertyName = "buildingName")]
        public string BuildingName { get; set; }

        [JsonProperty(PropertyName = "tenantName")]
        public string TenantName { get; set; }

        [JsonProperty(PropertyName = "tenantId")]
        public int TenantId { get; set; }

        [JsonProperty(PropertyName = "buildingId")]
        public int BuildingId { get; set; }

        [JsonProperty(PropertyName = "countryId")]
        public int CountryId { get; set; }

        [JsonProperty(PropertyName = "countryName")]
        public string CountryName { get; set; }

        [JsonProperty(PropertyName = "carpoolOfficeLocationId")]
        public int CarpoolOfficeLocationId { get; set; }

        [JsonProperty(PropertyName = "carpoolOfficeLocationName")]
        public string CarpoolOfficeLocationName { get; set; }

        [JsonProperty(PropertyName = "buildingTimeZone")]
        public string BuildingTimeZone { get; set; }

        [JsonProperty(PropertyName = "currencySymbol")]
        public string CurrencySymbol { get; set; }

        [JsonProperty(PropertyName = "weekends")]
        public List<string> Weekends { get; set; }

        /// <summary>
        /// Starts as White and has no JsonProperty attribute. The setter raises a change
        /// notification, so a bound view repaints when the selection colour changes.
        /// </summary>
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

        /// <summary>
        /// The row's text colour starts as #252525 and notifies bindings on change, the same way
        /// IsSelectedColor does.
        /// </summary>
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

        /// <summary>
        /// Plain auto-property: setting it raises no change notification, unlike the two colour
        /// properties above.
        /// </summary>
        public bool ShowShimmer { get; set; }
    }
}
