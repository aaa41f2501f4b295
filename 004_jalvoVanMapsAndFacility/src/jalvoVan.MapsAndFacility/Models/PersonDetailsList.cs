/*
 * Reads a floor's "people" JSON list into PersonDetails items carrying room, floor, desk,
 * department and location text, plus bindable colours and a visibility flag. The image URL is kept
 * private and exposed through PersonImage, which returns a bundled placeholder when the URL is
 * missing and picks the path form each platform needs. Items can be shallow-copied with Clone.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Xamarin.Forms;
using Prism.Mvvm;
using jalvoVan.Core;

namespace jalvoVan.MapsAndFacility.Models
{
    public class PeronDetailsList
    {
        [JsonProperty(PropertyName = "people")]
        public List<PersonDetails> PersonList { get; set; }
    }

    public class PersonDetails : BindableBase, ICloneable
    {
        private string selectedOneTabColor = "Transparent";
        private string selectedColor = "#252525";

        [JsonProperty(PropertyName = "roomId")]
        public int RoomId { get; set; }

        /// <summary>
        /// FloorId is a string here, unlike the int ids in the other models.
        /// </summary>
        [JsonProperty(PropertyName = "floorId")]
        public string FloorId { get; set; }

        [JsonProperty(PropertyName = "buildingName")]
        public string BuildingName { get; set; }

        [JsonProperty(PropertyName = "deskDisplayName")]
        public string DeskName { get; set; }

        [JsonProperty(PropertyName = "displayName")]
        public string PersonName { get; set; }

        /// <summary>
        /// Newtonsoft fills this non-public property because of the attribute, and it writes it
        /// directly rather than through PersonImage, so no PropertyChanged is raised on load.
        /// </summary>
        [JsonProperty(PropertyName = "imageURL")]
        string _imgUrl { get; set; }
        public string PersonImage
        {
            get
            {
                if (string.IsNullOrEmpty(_imgUrl))
                {
                    // UWP resolves packaged files only through an ms-appx URI, while other
                    // platforms take the bare file name from their own resources.
                    if (Device.RuntimePlatform == "UWP")
                        return "ms-appx:///Assets/Hamburgur_Profile.png";
                    else
                    {
                        return "Hamburgur_Profile.png";
                    }
                }
                else
                {
                    return _imgUrl;
                }
            }
            set
            {
                // Setting null or empty brings the placeholder back on the next read.
                _imgUrl = value;
                RaisePropertyChanged(nameof(PersonImage));
            }
        }

        [JsonProperty(PropertyName = "floorDisplayName")]
        public string FloorName { get; set; }

        [JsonProperty(PropertyName = "department")]
        public string PersonDept { get; set; }

        [JsonProperty(PropertyName = "deskNumber")]
        public string DeskNumber { get; set; }

        [JsonProperty(PropertyName = "currentLocation")]
        public string CurrentLocation { get; set; }

        public bool PersonChoicevisibiltiy
        {
            get
            {
                return _personchoicevisibilty;
            }
            set
            {
                _personchoicevisibilty = value;
                RaisePropertyChanged(nameof(PersonChoicevisibiltiy));
            }
        }
        public string SelectedOneTabColor { get => selectedOneTabColor; set { selectedOneTabColor = value; RaisePropertyChanged(nameof(SelectedOneTabColor)); } }

        public string SelectedColor { get => selectedColor; set { selectedColor = value; RaisePropertyChanged(nameof(SelectedColor)); } }

        public object Clone()
        {
            // Shallow copy, including the PropertyChanged handler list, as in FacilityDetails.
            return (PersonDetails)this.MemberwiseClone();
        }
        private bool _personchoicevisibilty;
    }
}
