/*
 * Models eating groups both as they arrive from the server and as the screen shows them.
 * EatingGroupListResponse wraps a "response" object whose "data" array Json.NET turns into
 * EatingGroupData items, each holding an ObservableCollection of EatingGroupMember. Those two
 * bindable classes mix server fields, named by JsonProperty, with view state such as counts,
 * colours, visibility flags and shimmer, which nothing here derives from the server data. Every
 * setter compares the new value with the stored one (ordinal for strings, reference Equals for
 * collections, == for numbers, flags and colours) and raises PropertyChanged only on a real
 * change. UpdateMemberPost and EditGroupPost are request bodies that derive from
 * GenericPostResponse, the shared code, data and message reply.
 */
using Newtonsoft.Json;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace jalvoVan.Core.Models
{
    /// <summary>
    /// Top-level reply for the group list: the JSON object's "response" member holds the code, data
    /// and message.
    /// </summary>
    public class EatingGroupListResponse
    {
        [JsonProperty(PropertyName = "response")]
        public EatingGroupResponseData Response { get; set; }
    }
    /// <summary>
    /// Code is typed as an int here, while GetGroupResponseData in the group chat models types its
    /// code as a string.
    /// </summary>
    public class EatingGroupResponseData
    {
        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }

        /// <summary>
        /// Json.NET leaves Data null when the reply has no "data" key, so readers must handle null
        /// as well as an empty list.
        /// </summary>
        [JsonProperty(PropertyName = "data")]
        public List<EatingGroupData> Data { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }

    }

    /// <summary>
    /// One group as a list card shows it. Five properties carry JsonProperty names; the rest have
    /// none, so Json.NET fills them only from keys that match their own property names, and
    /// otherwise they keep whatever the app last set.
    /// </summary>
    public class EatingGroupData : BindableBase
    {
        string _groupName;
        string _groupAdmin;
        ObservableCollection<EatingGroupMember> _members;
        int _groupId;
        string _groupImage;
        int _dairyCount;
        int _meatCount;
        int _conceptCount;

        [JsonProperty(PropertyName = "groupName")]
        public string GroupName
        {
            get => _groupName;
            set
            {
                // Ordinal comparison is case-sensitive, so changing "Lunch" to "lunch" raises
                // GroupName, while assigning the same text again raises nothing.
                if (!string.Equals(_groupName, value, StringComparison.Ordinal))
                {
                    _groupName = value;
                    OnPropertyChanged(nameof(GroupName));
                }
            }
        }

        [JsonProperty(PropertyName = "groupAdmin")]
        public string GroupAdmin
        {
            get => _groupAdmin;
            set
            {
                if (!string.Equals(_groupAdmin, value, StringComparison.Ordinal))
                {
                    _groupAdmin = value;
                    OnPropertyChanged(nameof(GroupAdmin));
                }
            }
        }

        /// <summary>
        /// Adding or removing members changes this same instance, which raises CollectionChanged on
        /// the collection itself but no MemberList notification from this setter.
        /// </summary>
        [JsonProperty(PropertyName = "memberList")]
        public ObservableCollection<EatingGroupMember> MemberList
        {
            get => _members;
            set
            {
                // Equals on an ObservableCollection compares references. Assigning a new
                // collection with identical members still raises MemberList, and reassigning the
                // same instance raises nothing.
                if (!Equals(_members, value))
                {
                    _members = value;
                    OnPropertyChanged(nameof(MemberList));
                }
            }
        }

        [JsonProperty(PropertyName = "groupId")]
        public int GroupId
        {
            get => _groupId;
            set
            {
                if (_groupId != value)
                {
                    _groupId = value;
                    OnPropertyChanged(nameof(GroupId));
                }
            }
        }

        [JsonProperty(PropertyName = "groupImage")]
        public string GroupImage
        {
            get => _groupImage;
            set
            {
                if (!string.Equals(_groupImage, value, StringComparison.Ordinal))
                {
                    _groupImage = value;
                    OnPropertyChanged(nameof(GroupImage));
                }
            }
        }

        /// <summary>
        /// DairyCount, MeatCount and ConceptCount have no JsonProperty attribute. Nothing in this
        /// class computes them from MemberList, so they change only when code or a matching JSON
        /// key sets them.
        /// </summary>
        public int DairyCount
        {
            get => _dairyCount;
            set
            {
                if (_dairyCount != value)
                {
                    _dairyCount = value;
                    OnPropertyChanged(nameof(DairyCount));
                }
            }
        }

        public int MeatCount
        {
            get => _meatCount;
            set
            {
                if (_meatCount != value)
                {
                    _meatCount = value;
                    OnPropertyChanged(nameof(MeatCount));
                }
            }
        }

        public int ConceptCount
        {
            get => _conceptCount;
            set
            {
                if (_conceptCount != value)
                {
                    _conceptCount = value;
                    OnPropertyChanged(nameof(ConceptCount));
                }
            }
        }

        /// <summary>
        /// The summary text, flags and counts below are not recalculated when MemberList changes;
        /// they stay as last assigned until someone sets them again.
        /// </summary>
        string _allMembersString;
        public string AllMembersString
        {
            get => _allMembersString;
            set
            {
                if (!string.Equals(_allMembersString, value, StringComparison.Ordinal))
                {
                    _allMembersString = value;
                    OnPropertyChanged(nameof(AllMembersString));
                }
            }
        }

        bool _IsScrollEnable;
        /// <summary>
        /// IsScrollEnable and the other flags start false. RaisePropertyChanged and
        /// OnPropertyChanged both come from Prism's BindableBase and both fire PropertyChanged with
        /// the name given.
        /// </summary>
        public bool IsScrollEnable
        {
            get => _IsScrollEnable;
            set
            {
                if (_IsScrollEnable == value)
                    return;

                _IsScrollEnable = value;
                RaisePropertyChanged(nameof(IsScrollEnable));
            }
        }

        bool _IsAllMembersStringVisible;
        public bool IsAllMembersStringVisible
        {
            get => _IsAllMembersStringVisible;
            set
            {
                if (_IsAllMembersStringVisible == value)
                    return;

                _IsAllMembersStringVisible = value;
                RaisePropertyChanged(nameof(IsAllMembersStringVisible));
            }
        }

        /// <summary>
        /// Stored as text rather than a number, so any count shown here is already formatted by
        /// whoever sets it.
        /// </summary>
        string _RemainingMemberCount;
        public string RemainingMemberCount
        {
            get => _RemainingMemberCount;
            set
            {
                if (!string.Equals(_RemainingMemberCount, value, StringComparison.Ordinal))
                {
                    _RemainingMemberCount = value;
                    OnPropertyChanged(nameof(RemainingMemberCount));
                }
            }
        }

        bool _RemainingMemberCountVisible;
        public bool IsRemainingMemberCountVisible
        {
            get => _RemainingMemberCountVisible;
            set
            {
                if (_RemainingMemberCountVisible == value)
                    return;

                _RemainingMemberCountVisible = value;
                RaisePropertyChanged(nameof(IsRemainingMemberCountVisible));
            }
        }

        /// <summary>
        /// Colour changes are detected with Color's == operator, so assigning a colour equal to the
        /// current one raises nothing.
        /// </summary>
        private Xamarin.Forms.Color _FrameColor;
        public Xamarin.Forms.Color FrameColor
        {
            get => _FrameColor;
            set
            {
                if (_FrameColor == value)
                    return;
                else
                {
                    _FrameColor = value;
                    RaisePropertyChanged(nameof(FrameColor));
                }
            }
        }

        bool _isFrameSelected;
        public bool IsFrameSelected
        {
            get => _isFrameSelected;
            set
            {
                if (_isFrameSelected == value)
                    return;
                _isFrameSelected = value;
                OnPropertyChanged(nameof(IsFrameSelected));
            }
        }

        bool _AreMembersVisible;
        public bool AreMembersVisible
        {
            get => _AreMembersVisible;
            set
            {
                if (_AreMembersVisible == value)
                    return;

                _AreMembersVisible = value;
                RaisePropertyChanged(nameof(AreMembersVisible));
            }
        }

        string _GroupNameWithCount;
        public string GroupNameWithCount
        {
            get => _GroupNameWithCount;
            set
            {
                if (!string.Equals(_GroupNameWithCount, value, StringComparison.Ordinal))
                {
                    _GroupNameWithCount = value;
                    OnPropertyChanged(nameof(GroupNameWithCount));
                }
            }
        }

        /// <summary>
        /// Uses the same reference check as MemberList: only a different collection instance raises
        /// RestaurantChoiceCounts, and edits inside the current one do not.
        /// </summary>
        ObservableCollection<int> _RestaurantChoiceCounts;
        public ObservableCollection<int> RestaurantChoiceCounts
        {
            get => _RestaurantChoiceCounts;
            set
            {
                if (!Equals(_RestaurantChoiceCounts, value))
                {
                    _RestaurantChoiceCounts = value;
                    OnPropertyChanged(nameof(RestaurantChoiceCounts));
                }
            }
        }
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
    }

    /// <summary>
    /// A single member inside a group. It holds the server fields for preferred time, restaurant
    /// choice, image, wwid and name, plus selection, frame, bin and admin state for the view.
    /// </summary>
    public class EatingGroupMember : BindableBase
    {
        string _preferedTime;
        string _resturantChoice;
        string _memberImage;
        string _wwid;
        string _memberName;

        [JsonProperty(PropertyName = "preferedTime")]
        public string PreferedTime
        {
            get => _preferedTime;
            set
            {
                if (!string.Equals(_preferedTime, value, StringComparison.Ordinal))
                {
                    _preferedTime = value;
                    OnPropertyChanged(nameof(PreferedTime));
                }
            }
        }

        [JsonProperty(PropertyName = "resturantChoice")]
        public string RestaurantChoice
        {
            get => _resturantChoice;
            set
            {
                if (!string.Equals(_resturantChoice, value, StringComparison.Ordinal))
                {
                    _resturantChoice = value;
                    OnPropertyChanged(nameof(RestaurantChoice));
                }
            }
        }

        /// <summary>
        /// The raw server image is stored under the name MemberImageee. Its setter also raises
        /// MemberImage, so views bound to the derived image refresh whenever the raw value changes.
        /// </summary>
        [JsonProperty(PropertyName = "memberImg")]
        public string MemberImageee
        {
            get => _memberImage;
            set
            {
                if (!string.Equals(_memberImage, value, StringComparison.Ordinal))
                {
                    _memberImage = value;
                    OnPropertyChanged(nameof(MemberImage));
                    OnPropertyChanged(nameof(MemberImageee));
                }
            }
        }

        string _MemberImage;
        /// <summary>
        /// The getter reads the raw image: an empty string gives "Hamburgur_Profile.png", and any
        /// other value, including null, passes through unchanged. For example, "" yields the
        /// default file name and null yields null.
        /// </summary>
        public string MemberImage
        {
            get
            {
                if (MemberImageee == string.Empty)
                    return "Hamburgur_Profile.png";
                else
                    return MemberImageee;
            }
            set
            {
                if (!string.Equals(_MemberImage, value, StringComparison.Ordinal))
                {
                    _MemberImage = value;
                    RaisePropertyChanged(nameof(MemberImage));
                }
            }
        }

        [JsonProperty(PropertyName = "wwid")]
        public string WWID
        {
            get => _wwid;
            set
            {
                if (!string.Equals(_wwid, value, StringComparison.Ordinal))
                {
                    _wwid = value;
                    OnPropertyChanged(nameof(WWID));
                }
            }
        }

        [JsonProperty(PropertyName = "Name")]
        public string Name
        {
            get => _memberName;
            set
            {
                if (!string.Equals(_memberName, value, StringComparison.Ordinal))
                {
                    _memberName = value;
                    OnPropertyChanged(nameof(Name));
                }
            }
        }

        private Xamarin.Forms.Color _FrameColor;
        public Xamarin.Forms.Color FrameColor
        {
            get => _FrameColor;
            set
            {
                if (_FrameColor == value)
                    return;
                else
                {
                    _FrameColor = value;
                    RaisePropertyChanged(nameof(FrameColor));
                }
            }
        }

        bool _isFrameSelected;
        public bool IsFrameSelected
        {
            get => _isFrameSelected;
            set
            {
                if (_isFrameSelected == value)
                    return;
                _isFrameSelected = value;
                OnPropertyChanged(nameof(IsFrameSelected));
            }
        }

        /// <summary>
        /// Starts as an empty string rather than null, so an unset cache already compares equal to
        /// string.Empty.
        /// </summary>
        string _imageCache = string.Empty;
        public string ImageCache
        {
            get { return _imageCache; }
            set
            {
                if (!string.Equals(_imageCache, value, StringComparison.Ordinal))
                {
                    _imageCache = value;
                    OnPropertyChanged(nameof(ImageCache));
                }
            }
        }

        bool _IsBinVisible;
        public bool IsBinVisible
        {
            get => _IsBinVisible;
            set
            {
                if (_IsBinVisible == value)
                    return;

                _IsBinVisible = value;
                RaisePropertyChanged(nameof(IsBinVisible));
            }
        }

        /// <summary>
        /// Held as a string, so any admin check here compares text; CreateGroupData.IsAdmin, by
        /// contrast, is an int.
        /// </summary>
        string _adminFlag;
        public string AdminFlag
        {
            get => _adminFlag;
            set
            {
                if (!string.Equals(_adminFlag, value, StringComparison.Ordinal))
                {
                    _adminFlag = value;
                    OnPropertyChanged(nameof(AdminFlag));
                }
            }
        }
    }

    /// <summary>
    /// Request body for a group's member update. Deriving from GenericPostResponse also gives it a
    /// Response property, which Json.NET writes as "response": null by default when it is unset.
    /// </summary>
    public class UpdateMemberPost : GenericPostResponse
    {
        [JsonProperty(PropertyName = "groupId")]
        public int GroupID { get; set; }

        [JsonProperty(PropertyName = "memberList")]
        public List<UpdateMemberWwid> MemberList { get; set; }

        [JsonProperty(PropertyName = "isExitGroup")]
        public bool IsExitGroup { get; set; }
    }

    /// <summary>
    /// Each member in an update post carries only its wwid.
    /// </summary>
    public class UpdateMemberWwid
    {
        [JsonProperty(PropertyName = "wwid")]
        public string WWID { get; set; }
    }

    /// <summary>
    /// Shared reply wrapper; the request bodies that derive from it inherit its Response property.
    /// </summary>
    public class GenericPostResponse
    {
        [JsonProperty(PropertyName = "response")]
        public GenericPostResponseData Response { get; set; }
    }

    /// <summary>
    /// Data here is a list of strings, unlike the group list reply, whose data holds
    /// EatingGroupData items.
    /// </summary>
    public class GenericPostResponseData
    {
        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }

        [JsonProperty(PropertyName = "data")]
        public List<string> Data { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }

    }

    /// <summary>
    /// Request body for editing a group's name and image, sent with the group id. Like
    /// UpdateMemberPost, it inherits the Response property.
    /// </summary>
    public class EditGroupPost : GenericPostResponse
    {
        [JsonProperty(PropertyName = "groupId")]
        public int GroupID { get; set; }

        [JsonProperty(PropertyName = "groupName")]
        public string GroupName { get; set; }

        [JsonProperty(PropertyName = "imgExists")]
        public bool ImageExists { get; set; }

        [JsonProperty(PropertyName = "onlyImageUpdate")]
        public bool OnlyImageUpdate { get; set; }
    }
}
