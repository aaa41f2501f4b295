/*
 * Maps a floors reply whose "data" array becomes an ObservableCollection of FloorData. Each entry
 * holds a floor number and name, plus an IsSelected flag that is not read from JSON and notifies
 * bound views when set.
 */
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace jalvoVan.ParkAndRide.Models.DeskControl
{
    public class FloorsModel
    {
        [JsonProperty(PropertyName = "data")]
        public ObservableCollection<FloorData> Data { get; set; }
    }

    public class FloorData : Prism.Mvvm.BindableBase
    {
        private bool _isSelected;

        [JsonProperty(PropertyName = "floorno")]
        public int FloorNo { get; set; }

        [JsonProperty(PropertyName = "floorName")]
        public string FloorName { get; set; }

        public bool IsSelected { get => _isSelected; set { _isSelected = value; RaisePropertyChanged("IsSelected"); } }
    }
}
