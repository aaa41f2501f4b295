/*
 * Deserializes a JSON "data" array of entities, each with a name and id, into EntityDetails items.
 * Each item also carries four UI flags that are not mapped from JSON. Setting a flag raises a
 * Prism property-changed notification, so bound views update.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace jalvoVan.ParkAndRide.Models.DeskControl
{
    [ExcludeFromCodeCoverage]
    public class Entity
    {
        [JsonProperty(PropertyName = "data")]
        public List<EntityDetails> _EntityDetails { get; set; }
    }

    [ExcludeFromCodeCoverage]
    public class EntityDetails : Prism.Mvvm.BindableBase
    {
        private bool _isSelected;
        private bool _isTririga;
        private bool _isFavorite;
        private bool _isEnabled;

        [JsonProperty(PropertyName = "entityName")]
        public string EntityName { get; set; }

        [JsonProperty(PropertyName = "entityId")]
        public int EntityID { get; set; }

        /// <summary>
        /// Each flag setter stores the value and then raises PropertyChanged with the literal
        /// property name on every assignment, including one that repeats the current value.
        /// </summary>
        public bool IsSelected { get => _isSelected; set { _isSelected = value; RaisePropertyChanged("IsSelected"); } }

        public bool IsTririga { get => _isTririga; set { _isTririga = value; RaisePropertyChanged("IsTririga"); } }

        public bool IsFavorite { get => _isFavorite; set { _isFavorite = value; RaisePropertyChanged("IsFavorite"); } }

        public bool IsEnabled { get => _isEnabled; set { _isEnabled = value; RaisePropertyChanged("IsEnabled"); } }
    }
}
