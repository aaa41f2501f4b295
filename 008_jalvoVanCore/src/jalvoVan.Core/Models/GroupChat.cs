/*
 * Models group chat members and the JSON shapes for creating a group and listing groups.
 * MemberData reads "imgUrl" and "displayName" into private properties, which Json.NET fills
 * because they carry JsonProperty attributes. The view binds to the public ImageUrl and
 * DisplayName, which read and write through those private properties, and each private setter
 * raises the public name too. CreateGroupList with CreateGroupData form the create request, and
 * GetGroupListResponse down to GroupmemberData form the group list reply.
 */
using Newtonsoft.Json ;
using Prism.Mvvm ;
using System ;
using System.Collections.Generic ;

namespace jalvoVan.Core.Models
{
    public class MemberData : BindableBase
    {
        private string _imageUrlValue;
        private string _name;
        private string _wwid;
        private string _displayNameValue;

        /// <summary>
        /// Json.NET reads this private property because of its JsonProperty attribute. Its setter
        /// also raises ImageUrl, so the derived image refreshes whenever the server value changes.
        /// </summary>
        [JsonProperty(PropertyName = "imgUrl")]
        string _imgUrl
        {
            get => _imageUrlValue;
            set
            {
                if (!string.Equals(_imageUrlValue, value, StringComparison.Ordinal))
                {
                    _imageUrlValue = value;
                    OnPropertyChanged(nameof(ImageUrl));
                    OnPropertyChanged(nameof(_imgUrl));
                }
            }
        }

        [JsonProperty(PropertyName = "name")]
        public string Name
        {
            get => _name;
            set
            {
                if (!string.Equals(_name, value, StringComparison.Ordinal))
                {
                    _name = value;
                    OnPropertyChanged(nameof(Name));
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

        [JsonProperty(PropertyName = "displayName")]
        string _displayName
        {
            get => _displayNameValue;
            set
            {
                if (!string.Equals(_displayNameValue, value, StringComparison.Ordinal))
                {
                    _displayNameValue = value;
                    OnPropertyChanged(nameof(DisplayName));
                    OnPropertyChanged(nameof(_displayName));
                }
            }
        }
        /// <summary>
        /// An empty stored URL yields "Hamburgur_Profile.png", and null passes through. The setter
        /// compares against the derived value: with an empty stored URL, setting
        /// "Hamburgur_Profile.png" counts as no change, so the stored URL stays empty.
        /// </summary>
        public string ImageUrl
        {
            get
            {
                if (_imgUrl == string.Empty)
                    return "Hamburgur_Profile.png";
                else
                    return _imgUrl;
            }
            set
            {
                if (!string.Equals(ImageUrl, value, StringComparison.Ordinal))
                {
                    _imgUrl = value;
                    RaisePropertyChanged(nameof(ImageUrl));
                }
            }
        }
        /// <summary>
        /// JsonIgnore keeps this property out of Json.NET mapping, so "displayName" is read only
        /// through the private property. Setting a value here writes through that property, which
        /// itself raises DisplayName.
        /// </summary>
        [JsonIgnore]
        public string DisplayName
        {
            get => _displayName;
            set
            {
                if (!string.Equals(DisplayName, value, StringComparison.Ordinal))
                {
                    _displayName = value;
                    OnPropertyChanged(nameof(DisplayName));
                }
            }
        }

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

        /// <summary>
        /// The image cache starts as an empty string rather than null.
        /// </summary>
        private string _imageCache = string.Empty;
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (_isSelected == value)
                    return;
                else
                {
                    _isSelected = value;
                    RaisePropertyChanged(nameof(IsSelected));
                }
            }
        }

        bool _isSelected;

        /// <summary>
        /// Member cells start with these background and text colours until selection code assigns
        /// others.
        /// </summary>
        private Xamarin.Forms.Color _bgColor = Xamarin.Forms.Color.FromHex("#FFFFFF");
        public Xamarin.Forms.Color BgColor
        {
            get => _bgColor;
            set
            {
                if (_bgColor == value)
                    return;
                else
                {
                    _bgColor = value;
                    RaisePropertyChanged(nameof(BgColor));
                }
            }
        }
        private Xamarin.Forms.Color _txtColor = Xamarin.Forms.Color.FromHex("#252525");
        public Xamarin.Forms.Color TxtColor
        {
            get => _txtColor;
            set
            {
                if (_txtColor == value)
                    return;
                else
                {
                    _txtColor = value;
                    RaisePropertyChanged(nameof(TxtColor));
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
    /// Create-group request holding the member list, group name and owner id. Like the other post
    /// bodies, it inherits the Response property.
    /// </summary>
    public class CreateGroupList : GenericPostResponse
    {
        [JsonProperty(PropertyName = "memberList")]
        public List<CreateGroupData> MemberLists { get; set; }

        [JsonProperty(PropertyName = "groupName")]
        public string GroupName { get; set; }

        [JsonProperty(PropertyName = "ownerId")]
        public string OwnerID { get; set; }
    }

    public class CreateGroupData
    {
        [JsonProperty(PropertyName = "wwid")]
        public string WWID { get; set; }

        /// <summary>
        /// IsAdmin is an int here, not a bool, so it is written to JSON as a number.
        /// </summary>
        [JsonProperty(PropertyName = "isAdmin")]
        public int IsAdmin { get; set; }
    }

    public class GetGroupListResponse
    {
        [JsonProperty(PropertyName = "response")]
        public GetGroupResponseData Response { get; set; }
    }

    /// <summary>
    /// Code is typed as a string in this reply, while EatingGroupResponseData types it as an int.
    /// </summary>
    public class GetGroupResponseData
    {
        [JsonProperty(PropertyName = "code")]
        public string Code { get; set; }

        [JsonProperty(PropertyName = "data")]
        public List<GetGroupData> GetGroupData { get; set; }
        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
    }

    public class GetGroupData
    {
        [JsonProperty(PropertyName = "groupName")]
        public string GroupName { get; set; }

        [JsonProperty(PropertyName = "memberList")]
        public List<GroupmemberData> GroupMembers { get; set; }

        [JsonProperty(PropertyName = "groupId")]
        public int GroupID { get; set; }

        [JsonProperty(PropertyName = "groupImage")]
        public string GroupImage { get; set; }
    }

    /// <summary>
    /// Member entries use the key "Name" with a capital N, the same key EatingGroupMember uses.
    /// </summary>
    public class GroupmemberData
    {
        [JsonProperty(PropertyName = "memberImg")]
        public string MemberImg { get; set; }

        [JsonProperty(PropertyName = "wwid")]
        public string WWID { get; set; }

        [JsonProperty(PropertyName = "Name")]
        public string NAME { get; set; }
    }
}
