/*
 * Bindable model for one bulletin post as mapped from the service JSON, plus state used only by
 * the view. Raw fields such as venue, createdBy and endingIn appear under display-oriented names,
 * and small getters derive text from them. Several Is...Visible flags compute their own value from
 * the matching text field whenever they are set. Every hand-written setter raises PropertyChanged
 * on each assignment, even when the value is unchanged.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Prism.Mvvm;
using System.Diagnostics.CodeAnalysis;

namespace jalvoVan.Bulletin.Models
{
    [ExcludeFromCodeCoverage]
    public class AllPostData : BindableBase
    {
        /// <summary>
        /// Plain auto-property with no change notification, so a bound view does not see later
        /// changes to it.
        /// </summary>
        public bool ShowShimmer { get; set; }

        [JsonProperty(PropertyName = "creatorImage")]
        public string CreatorImage { get; set; }

        [JsonProperty(PropertyName = "venue")]
        public string Loacation { get; set; }

        /// <summary>
        /// Holds the JSON "venueTime" value, which TimeValue builds on.
        /// </summary>
        [JsonProperty(PropertyName = "venueTime")]
        public string Time { get; set; }

        [JsonProperty(PropertyName = "image")]
        public string Image { get; set; }

        [JsonProperty(PropertyName = "bulletinCategory")]
        public string Category { get; set; }

        [JsonProperty(PropertyName = "createdBy")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }


        [JsonProperty(PropertyName = "postId")]
        public int PostId { get; set; }

        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        [JsonProperty(PropertyName = "CreatorInitial")]
        public string CreatorInitial { get; set; }

        /// <summary>
        /// Ending reads index 0 and EndingColor reads index 1, so this list is expected to hold at
        /// least two entries.
        /// </summary>
        [JsonProperty(PropertyName = "endingIn")]
        public List<string> EndingInList { get; set; }

        [JsonProperty(PropertyName = "displays")]
        public string Displays { get; set; }

        [JsonProperty(PropertyName = "eventCreated")]
        public string EventCreated { get; set; }



        /// <summary>
        /// Throws if EndingInList is null or empty, because the getter does no bounds check.
        /// </summary>
        public string Ending
        {
            get { return EndingInList[0]; }
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException unless EndingInList has a second element.
        /// </summary>
        public string EndingColor
        {
            get { return EndingInList[1]; }
        }

        /// <summary>
        /// Appends two spaces and "to" to Time: "10:00" gives "10:00  to", and a null Time gives "
        /// to".
        /// </summary>
        public string TimeValue
        {
            get { return string.Format("{0}  to", Time); }
        }

        bool _isDescription;
        public bool IsDescription
        {
            get { return _isDescription; }
            set
            {
                _isDescription = value;
                RaisePropertyChanged("IsDescription");
            }
        }

        bool _isRead;

        /// <summary>
        /// Json.NET sets this through the setter, so the flag raises PropertyChanged whenever it is
        /// deserialized or changed.
        /// </summary>
        [JsonProperty(PropertyName = "isRead")]
        public bool IsRead
        {
            get { return _isRead; }
            set
            {
                _isRead = value;
                RaisePropertyChanged("IsRead");
            }
        }


        [JsonProperty(PropertyName = "sharedWith")]
        public string Shared { get; set; }


        [JsonProperty(PropertyName = "floorName")]
        public string Floor { get; set; }

        [JsonProperty(PropertyName = "venueEndTime")]
        public string VenueEndTime { get; set; }

        string _floorDisplay;
        public string FloorDisplay
        {
            get { return _floorDisplay; }
            set
            {
                _floorDisplay = value;
                RaisePropertyChanged("FloorDisplay");
            }

        }

        int _cellHeight;
        public int CellHeight
        {
            get { return _cellHeight; }
            set
            {
                _cellHeight = value;
                RaisePropertyChanged("CellHeight");

            }
        }

        bool _isMultiSelect;
        public bool IsMultiSelect
        {
            get { return _isMultiSelect; }
            set
            {
                _isMultiSelect = value;
                RaisePropertyChanged("IsMultiSelect");
            }
        }

        bool _isGroupsVisible;
        /// <summary>
        /// The value assigned is stored and then overwritten: the flag becomes true exactly when
        /// Shared is non-empty. For example, setting false while Shared is "Team A" still gives
        /// true. The flag is computed only at set time, so it must be set again after Shared
        /// changes.
        /// </summary>
        public bool IsGroupsVisible
        {
            get { return _isGroupsVisible; }
            set
            {
                _isGroupsVisible = value;
                if (Shared == "" || string.IsNullOrEmpty(Shared) || Shared == null)
                {
                    _isGroupsVisible = false;
                }
                else
                {
                    _isGroupsVisible = true;
                }
                RaisePropertyChanged("IsGroupsVisible");

            }
        }

        bool _isFloorsVisible;
      
        /// <summary>
        /// Follows the same rule with Floor: any assignment yields true only when Floor is
        /// non-empty.
        /// </summary>
        public bool IsFloorsVisible
        {
            get { return _isFloorsVisible; }
            set
            {
                _isFloorsVisible = value;
                if (Floor == "" || string.IsNullOrEmpty(Floor) || Floor == null)
                {
                    _isFloorsVisible = false;
                }
                else
                {
                    _isFloorsVisible = true;
                }
                RaisePropertyChanged("IsFloorsVisible");

            }
        }

        bool _isDescVisible;
        /// <summary>
        /// Follows the same rule with Description: any assignment yields true only when Description
        /// is non-empty.
        /// </summary>
        public bool IsDescVisible
        {
            get { return _isDescVisible; }
            set
            {
                _isDescVisible = value;
                if (Description == "" || string.IsNullOrEmpty(Description) || Description == null)
                {
                    _isDescVisible = false;
                }
                else
                {
                    _isDescVisible = true;
                }
                RaisePropertyChanged("IsDescVisible");

            }
        }

        bool _isDisplaysVisible;
        /// <summary>
        /// Follows the same rule with Displays: any assignment yields true only when Displays is
        /// non-empty.
        /// </summary>
        public bool IsDisplaysVisible
        {
            get { return _isDisplaysVisible; }
            set
            {
                _isDisplaysVisible = value;
                if (Displays == "" || string.IsNullOrEmpty(Displays) || Displays == null)
                {
                    _isDisplaysVisible = false;
                }
                else
                {
                    _isDisplaysVisible = true;
                }
                RaisePropertyChanged("IsDisplaysVisible");

            }
        }
    }
}
