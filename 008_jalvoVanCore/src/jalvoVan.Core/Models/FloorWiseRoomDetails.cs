/*
 * Holds one room's details read from JSON, plus display-only state such as shimmer, selection and
 * color strings. Each setter compares the new value with the stored one and returns early when
 * they are equal, so listeners hear only real changes. Properties with a JsonProperty attribute
 * are filled from the named JSON keys. The rest have no attribute, so Json.NET matches them by
 * their C# names. Clone returns a copy that can be edited without touching the original, because
 * every field is a bool, an int or a string.
 */
using System;
using Newtonsoft.Json;
using Prism.Mvvm;

namespace jalvoVan.Core.Models
{
    public class FloorWiseRoomDetails : BindableBase, ICloneable
    {
        /// <summary>
        /// Backing field for ShowShimmer; like every bool here, it is false until set.
        /// </summary>
        bool _showShimmer;
        public bool ShowShimmer
        {
            get => _showShimmer;
            set
            {
                if (_showShimmer == value)
                    return;
                _showShimmer = value;

                OnPropertyChanged(nameof(ShowShimmer));
            }
        }

        string _buildingAndFloorName;
        /// <summary>
        /// Read as one combined string; this class never splits it into building and floor.
        /// </summary>
        [JsonProperty(PropertyName = "buildingAndFloorName")]
        public string BuildingAndFloorName
        {
            get => _buildingAndFloorName;
            set
            {
                if (_buildingAndFloorName == value)
                    return;
                _buildingAndFloorName = value;
                

                OnPropertyChanged(nameof(BuildingAndFloorName));
            }
        }

        int _capacity;
        [JsonProperty(PropertyName = "capacity")]
        public int Capacity
        {
            get => _capacity;
            set
            {
                if (_capacity == value)
                    return;
                _capacity = value;


                OnPropertyChanged(nameof(Capacity));
            }
        }
        /// <summary>
        /// Starts as the color name "Transparent" rather than null. This class never derives it
        /// from Capacity; it changes only through its own setter.
        /// </summary>
        string capacityString= "Transparent";
        public string CapacityString
        {
            get { return capacityString; }
            set
            {
                if (capacityString == value)
                    return;
                capacityString = value;
                // Raised with a string literal rather than nameof, so renaming the property means
                // editing this text by hand.
                RaisePropertyChanged("CapacityString");
            }
        }

        int _roomFacilityTypeID;
        [JsonProperty(PropertyName = "roomFacilityTypeID")]
        public int RoomFacilityTypeID
        {
            get => _roomFacilityTypeID;
            set
            {
                if (_roomFacilityTypeID == value)
                    return;
                _roomFacilityTypeID = value;

                OnPropertyChanged(nameof(RoomFacilityTypeID));
            }
        }
        string _roomPersonName;
        /// <summary>
        /// The JSON key displayName fills RoomPersonName. The attribute string, not the property
        /// name, is what must match the payload.
        /// </summary>
        [JsonProperty(PropertyName = "displayName")]
        public string RoomPersonName
        {
            get => _roomPersonName;
            set
            {
                if (_roomPersonName == value)
                    return;
                _roomPersonName = value;
                
                OnPropertyChanged(nameof(RoomPersonName));
            }
        }

        int _roomId;
        [JsonProperty(PropertyName = "roomId")]
        public int RoomId
        {
            get => _roomId;
            set
            {
                if (_roomId == value)
                    return;
                _roomId = value;

                OnPropertyChanged(nameof(RoomId));
            }
        }
        int _roomAvailabilityStatusIcon;
        /// <summary>
        /// An int read from currentRoomAvailabilityStatusIcon; the string StatusIcon is separate
        /// and is not derived from it.
        /// </summary>
        [JsonProperty(PropertyName = "currentRoomAvailabilityStatusIcon")]
        public int RoomAvailabilityStatusIcon
        {
            get => _roomAvailabilityStatusIcon;
            set
            {
                if (_roomAvailabilityStatusIcon == value)
                    return;
                _roomAvailabilityStatusIcon = value;

                OnPropertyChanged(nameof(RoomAvailabilityStatusIcon));
            }
        }

        string _roomName;
        [JsonProperty(PropertyName = "roomName")]
        public string RoomName
        {
            get => _roomName;
            set
            {
                if (_roomName == value)
                    return;
                _roomName = value;

                // BuildingName has no field of its own and reads RoomName, so a change to RoomName
                // must also announce BuildingName, or anything watching BuildingName keeps the old
                // text. Example: RoomName going from "A" to "B" raises BuildingName and then
                // RoomName, and both now read "B".
                OnPropertyChanged(nameof(BuildingName));
                OnPropertyChanged(nameof(RoomName));
            }
        }

        /// <summary>
        /// Get-only, so Json.NET cannot fill it when reading; its value always follows RoomName.
        /// </summary>
        public string BuildingName=>RoomName;

        string _entityName;
        [JsonProperty(PropertyName = "entityName")]
        public string EntityName
        {
            get => _entityName;
            set
            {
                if (_entityName == value)
                    return;
                _entityName = value;

                OnPropertyChanged(nameof(EntityName));
            }
        }
        int _roomTypeId;
        [JsonProperty(PropertyName = "roomTypeID")]
        public int RoomTypeId
        {
            get => _roomTypeId;
            set
            {
                if (_roomTypeId == value)
                    return;
                _roomTypeId = value;


                OnPropertyChanged(nameof(RoomTypeId));
            }
        }
        int _roomAvailabilityTimeInMinutes;
        /// <summary>
        /// The minutes count and the RoomAvailabilityTime string come from two separate keys;
        /// nothing here keeps them consistent with each other.
        /// </summary>
        [JsonProperty(PropertyName = "availabilityTimeInMinutes")]
        public int RoomAvailabilityTimeInMinutes
        {
            get => _roomAvailabilityTimeInMinutes;
            set
            {
                if (_roomAvailabilityTimeInMinutes == value)
                    return;
                _roomAvailabilityTimeInMinutes = value;
                

                OnPropertyChanged(nameof(RoomAvailabilityTimeInMinutes));
            }
        }
        string _roomAvailabilityTime;
        [JsonProperty(PropertyName = "availabilityTime")]
        public string RoomAvailabilityTime
        {
            get => _roomAvailabilityTime;
            set
            {
                if (_roomAvailabilityTime == value)
                    return;
                _roomAvailabilityTime = value;

                OnPropertyChanged(nameof(RoomAvailabilityTime));
            }
        }
        int _roomFloorId;
        [JsonProperty(PropertyName = "floorId")]
        public int RoomFloorId
        {
            get => _roomFloorId;
            set
            {
                if (_roomFloorId == value)
                    return;
                _roomFloorId = value;

                OnPropertyChanged(nameof(RoomFloorId));
            }
        }

        int _roomAvailabilityStatusId;
        /// <summary>
        /// The int from currentRoomAvailabilityStatus lands here, while the text from statusName
        /// goes to RoomAvailabilityStatusName.
        /// </summary>
        [JsonProperty(PropertyName = "currentRoomAvailabilityStatus")]
        public int RoomAvailabilityStatusId
        {
            get => _roomAvailabilityStatusId;
            set
            {
                if (_roomAvailabilityStatusId == value)
                    return;
                _roomAvailabilityStatusId = value;

                OnPropertyChanged(nameof(RoomAvailabilityStatusId));
            }
        }
        string _roomAvailabilityStatusName;
        [JsonProperty(PropertyName = "statusName")]
        public string RoomAvailabilityStatusName
        {
            get => _roomAvailabilityStatusName;
            set
            {
                if (_roomAvailabilityStatusName == value)
                    return;
                _roomAvailabilityStatusName = value;

                OnPropertyChanged(nameof(RoomAvailabilityStatusName));
            }
        }
        string _currentTime;
        /// <summary>
        /// CurrentTime, RoomStatusStartTime and RoomStatusEndTime stay as the raw strings from
        /// JSON; this class parses no times, so format rules belong to whoever reads them.
        /// </summary>
        [JsonProperty(PropertyName = "currentTime")]
        public string CurrentTime
        {
            get => _currentTime;
            set
            {
                if (_currentTime == value)
                    return;
                _currentTime = value;

                OnPropertyChanged(nameof(CurrentTime));
            }
        }
        string _roomStatusStartTime;
        [JsonProperty(PropertyName = "startTime")]
        public string RoomStatusStartTime
        {
            get => _roomStatusStartTime;
            set
            {
                if (_roomStatusStartTime == value)
                    return;
                _roomStatusStartTime = value;

                OnPropertyChanged(nameof(RoomStatusStartTime));
            }
        }
        string _roomStatusEndTime;
        [JsonProperty(PropertyName = "endTime")]
        public string RoomStatusEndTime
        {
            get => _roomStatusEndTime;
            set
            {
                if (_roomStatusEndTime == value)
                    return;
                _roomStatusEndTime = value;

                OnPropertyChanged(nameof(RoomStatusEndTime));
            }
        }
        string _roomType;
        [JsonProperty(PropertyName = "roomType")]
        public string RoomType
        {
            get => _roomType;
            set
            {
                if (_roomType == value)
                    return;
                _roomType = value;

                OnPropertyChanged(nameof(RoomType));
            }
        }

        /// <summary>
        /// Backing field for RoomChoicevisibiltiy, declared here apart from its property.
        /// </summary>
        bool _roomvisibilty;
        bool _isSelected;
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (_isSelected == value)
                    return;

                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        /// <summary>
        /// Statuscolour and SelectedColor start at "#252525" and SelectedOneTabColor at
        /// "Transparent". They are plain strings, so the setters accept any text and never check
        /// that it names a color.
        /// </summary>
        string _statuscolour = "#252525";
        public string Statuscolour
        {
            get { return _statuscolour; }
            set
            {
                if (_statuscolour == value) return;
                _statuscolour = value;
                RaisePropertyChanged("Statuscolour");
            }
        }
        string selectedOneTabColor = "Transparent";
        public string SelectedOneTabColor
        {
            get { return selectedOneTabColor; }
            set
            {
                if (selectedOneTabColor == value)
                    return;
                selectedOneTabColor = value;
                RaisePropertyChanged("SelectedOneTabColor");
            }
        }
        string selectedColor = "#252525";
        public string SelectedColor
        {
            get { return selectedColor; }
            set
            {
                if (selectedColor == value)
                    return;
                selectedColor = value;
                RaisePropertyChanged("SelectedColor");
            }
        }

        public bool RoomChoicevisibiltiy
        {
            get { return _roomvisibilty; }
            set
            {
                if (_roomvisibilty == value)
                    return;

                _roomvisibilty = value;
                RaisePropertyChanged("RoomChoicevisibiltiy");
            }
        }
        string statusIcon;
        public string StatusIcon
        {
            get { return statusIcon; }
            set
            {
                if (statusIcon == value) return;
                statusIcon = value;
                RaisePropertyChanged("StatusIcon");
            }
        }
        string statusStartEndTime;
        /// <summary>
        /// A standalone string; this class never builds it from RoomStatusStartTime or
        /// RoomStatusEndTime.
        /// </summary>
        public string StatusStartEndTime
        {
            get { return statusStartEndTime; }
            set
            {
                if (statusStartEndTime == value)
                    return;

                statusStartEndTime = value;
                RaisePropertyChanged("StatusStartEndTime");
            }
        }
        bool isAvailability;
        public bool IsAvailability
        {
            get { return isAvailability; }
            set
            {
                if (isAvailability == value)
                    return;

                isAvailability = value;
                RaisePropertyChanged("IsAvailability");
            }
        }

        /// <summary>
        /// MemberwiseClone copies each field by value, and since the fields are ints, bools and
        /// immutable strings, changing the copy leaves the original alone. Example: clone a room
        /// whose IsSelected is false and set the copy's IsSelected to true; the original still
        /// reports false. The result is typed object, so callers cast it back.
        /// </summary>
        public object Clone()
        {
            return (FloorWiseRoomDetails)this.MemberwiseClone();
        }
    }
}
