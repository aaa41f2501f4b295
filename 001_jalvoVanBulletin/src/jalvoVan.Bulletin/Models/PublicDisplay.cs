/*
 * Bindable public-display entry: area names come from the JSON "areaName" as a list, while Name
 * and IsSelected hold display and selection state, and IsSelected notifies on every set.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Prism.Mvvm;
using System.Diagnostics.CodeAnalysis;

namespace jalvoVan.Bulletin.Models
{
    [ExcludeFromCodeCoverage]
    public class PublicDisplay : BindableBase
    {
        [JsonProperty(PropertyName = "areaName")]
        public List<string> AreaNames { get; set; }

        public string Name { get; set; }


        bool _isSelected;
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }

    }
}
