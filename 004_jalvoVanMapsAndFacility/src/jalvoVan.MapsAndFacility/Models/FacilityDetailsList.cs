/*
 * Reads a floor's "facilities" JSON list. Each FacilityDetails adds bindable colour strings and a
 * visibility flag on top of its ids and name, and Clone gives a shallow copy.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Prism.Mvvm;
using Xamarin.Forms;

namespace jalvoVan.MapsAndFacility.Models
{
    public class FacilityDetailsList
    {
        [JsonProperty(PropertyName = "facilities")]
        public List<FacilityDetails> FacilityList { get; set; }
    }

    public class FacilityDetails : BindableBase, ICloneable
    {
        private string selectedOneTabColor = "Transparent";
        private string selectedColor = "#252525";

        [JsonProperty(PropertyName = "floorId")]
        public int FloorId { get; set; }

        [JsonProperty(PropertyName = "facilityId")]
        public int FacilityId { get; set; }

        [JsonProperty(PropertyName = "roomId")]
        public int RoomId { get; set; }

        [JsonProperty(PropertyName = "facilityName")]
        public string FacilityName { get; set; }

        public string SelectedOneTabColor { get => selectedOneTabColor; set { selectedOneTabColor = value; RaisePropertyChanged(nameof(SelectedOneTabColor)); } }

        public string SelectedColor { get => selectedColor; set { selectedColor = value; RaisePropertyChanged(nameof(SelectedColor)); } }

        public bool FacilityChoicevisibiltiy
        {
            get
            {
                return _facilitychoicevisibilty;
            }
            set
            {
                _facilitychoicevisibilty = value;
                RaisePropertyChanged(nameof(FacilityChoicevisibiltiy));
            }
        }

        public object Clone()
        {
            // MemberwiseClone copies every field, including the PropertyChanged handler list from
            // BindableBase, so handlers attached to the original at clone time also fire for the
            // clone. The ints and strings here need no deeper copy.
            return (FacilityDetails)this.MemberwiseClone();
        }
        /// <summary>
        /// Backing field for FacilityChoicevisibiltiy, which starts false.
        /// </summary>
        private bool _facilitychoicevisibilty;
    }
}
