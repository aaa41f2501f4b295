/*
 * Declares the Newtonsoft.Json shapes for locker data: a code/data/message envelope whose data
 * splits lockers into the user's own, those the user shares, and those shared by others.
 * LockerMeta is the bindable base for list rows, and MyLockerMeta adds display text that notifies
 * the UI. ShareLockerPost carries both the fields of a share or edit request and a
 * code/data/message reply.
 */
using Newtonsoft.Json;
using Prism.Mvvm;
using System.Diagnostics.CodeAnalysis;

namespace jalvoVan.Bulletin.Lockers.Models
{
    [ExcludeFromCodeCoverage]
    public class LockersResult
    {
        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }
        [JsonProperty(PropertyName = "data")]
        public AllLockersMeta Data { get; set; }
        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
    }

    /// <summary>
    /// Each list stays null when its key is missing from the JSON, so check it before enumerating.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AllLockersMeta
    {
        [JsonProperty(PropertyName = "sharedbyothers")]
        public System.Collections.Generic.List<OthersSharedLockerMeta> SharedByOthers { get; set; }

        [JsonProperty(PropertyName = "sharedbyme")]
        public System.Collections.Generic.List<MySharedLockerMeta> SharedByMe { get; set; }

        [JsonProperty(PropertyName = "mylocker")]
        public System.Collections.Generic.List<MyLockerMeta> MyLocker { get; set; }
    }

    /// <summary>
    /// Inherits every LockerMeta field, so one entry holds both the locker details and the owner's
    /// name, email and sharing text.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class OthersSharedLockerMeta : LockerMeta
    {
        [JsonProperty(PropertyName = "owneremail")]
        public string OwnerEmail { get; set; }
        [JsonProperty(PropertyName = "ownerwwid")]
        public string OwnerWWID { get; set; }
        [JsonProperty(PropertyName = "ownerName")]
        public string OwnerName { get; set; }
        [JsonProperty(PropertyName = "sharedTime")]
        public string SharedTime { get; set; }
        [JsonProperty(PropertyName = "sharedLockerTitle")]
        public string SharedLockerTitle { get; set; }
        [JsonProperty(PropertyName = "sharedLockerDesc")]
        public string SharedLockerDesc { get; set; }
    }

    /// <summary>
    /// This type does not derive from LockerMeta. Here LockerEntityID is a string, while LockerMeta
    /// holds it as an int, so matching the two needs a conversion.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class MySharedLockerMeta
    {
        [JsonProperty(PropertyName = "userArr")]
        public System.Collections.Generic.List<UserMeta> UserArray { get; set; }
        [JsonProperty(PropertyName = "groupArr")]
        public System.Collections.Generic.List<string> GroupArray { get; set; }
        [JsonProperty(PropertyName = "sharedLockerDesc")]
        public string SharedLockerDesc { get; set; }
        [JsonProperty(PropertyName = "lockerEntityId")]
        public string LockerEntityID { get; set; }
        /// <summary>
        /// The resource default is set at construction. A sharedLockerTitle key in the JSON
        /// replaces it, even when the key's value is null, so the default remains only when the key
        /// is absent.
        /// </summary>
        [JsonProperty(PropertyName = "sharedLockerTitle")]
        public string SharedLockerTitle { get; set; } = Core.Resources.AppResources.MyLockerTitle;
    }

    /// <summary>
    /// Describes one recipient of a shared locker and carries its own copy of the locker id as a
    /// string.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class UserMeta
    {
        [JsonProperty(PropertyName = "sharedusermail")]
        public string SharedUserMail { get; set; }
        [JsonProperty(PropertyName = "sharedTime")]
        public string SharedTime { get; set; }
        [JsonProperty(PropertyName = "shareduserName")]
        public string SharedUserName { get; set; }
        [JsonProperty(PropertyName = "shareduserwwid")]
        public string SharedUserWWID { get; set; }
        [JsonProperty(PropertyName = "shareduserMobilewwid")]
        public string ShareduserMobileWWID { get; set; }
        [JsonProperty(PropertyName = "lockerEntityId")]
        public string LockerEntityID { get; set; }
    }

    /// <summary>
    /// Adds owner and locker text from the JSON to LockerMeta, plus display properties that raise
    /// PropertyChanged on every set, even when the value is unchanged.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class MyLockerMeta : LockerMeta
    {
        [JsonProperty(PropertyName = "email")]
        public string Email { get; set; }
        [JsonProperty(PropertyName = "lockerId")]
        public string LockerID { get; set; }
        [JsonProperty(PropertyName = "userName")]
        public string UserName { get; set; }
        [JsonProperty(PropertyName = "wwid")]
        public string WWID { get; set; }
        [JsonProperty(PropertyName = "lockerTitle")]
        public string LockerTitle { get; set; }
        [JsonProperty(PropertyName = "lockerDesc")]
        public string LockerDescription { get; set; }

        /// <summary>
        /// A plain auto-property, so changing it after binding does not notify the view.
        /// </summary>
        public bool ShowShimmer { get; set; }
        public string MyLockerTitle
        {
            get { return _myLockerTitle; }
            set { _myLockerTitle = value; RaisePropertyChanged("MyLockerTitle"); }
        }
        public string MyLockerDescription
        {
            get { return _myLockerDescription; }
            set { _myLockerDescription = value; RaisePropertyChanged("MyLockerDescription"); }
        }
        public string MyLockerPeople
        {
            get { return _myLockerPeople; }
            set { _myLockerPeople = value; RaisePropertyChanged("MyLockerPeople"); }
        }
        public string MyLockerGroups
        {
            get { return _myLockerGroups; }
            set { _myLockerGroups = value; RaisePropertyChanged("MyLockerGroups"); }
        }

        /// <summary>
        /// Computed on each read: it is false only when MyLockerPeople and MyLockerGroups are both
        /// null or empty. For example, People null with Groups "Team" gives true. Setting either
        /// source raises no change for this property, so a bound view is not told to read it again.
        /// </summary>
        public bool IsSharedWithVisible
        {
            get
            {
                if (string.IsNullOrEmpty(MyLockerPeople) && string.IsNullOrEmpty(MyLockerGroups))
                    return false;
                return true;
            }
        }
        public MySharedLockerMeta MyLockerSharedMeta { get; set; }
        private string _myLockerTitle = string.Empty;
        private string _myLockerDescription = string.Empty;

        /// <summary>
        /// Starts as null while the other backing fields start empty; IsNullOrEmpty treats both the
        /// same.
        /// </summary>
        private string _myLockerPeople;
        private string _myLockerGroups = string.Empty;
    }

    /// <summary>
    /// Derives from BindableBase so that IsCardExpanded can notify the UI; the JSON-mapped
    /// properties are plain auto-properties with no notification.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class LockerMeta : BindableBase
    {
        [JsonProperty(PropertyName = "floorName")]
        public string FloorName { get; set; }
        [JsonProperty(PropertyName = "lockerEntityId")]
        public int LockerEntityID { get; set; }
        /// <summary>
        /// Defaults to empty, so a missing key leaves an empty string rather than null.
        /// </summary>
        [JsonProperty(PropertyName = "lockerImgURL")]
        public string LockerImageURL { get; set; } = string.Empty;
        [JsonProperty(PropertyName = "lockerNo")]
        public string LockerNumber { get; set; }
        [JsonProperty(PropertyName = "lockerStatus")]
        public string LockerStatus { get; set; }
        [JsonProperty(PropertyName = "usedFrom")]
        public string UsedFrom { get; set; }
        [JsonProperty(PropertyName = "validity")]
        public string Validity { get; set; }
        [JsonProperty(PropertyName = "zoneName")]
        public string ZoneName { get; set; }
        /// <summary>
        /// This flag is carried as text, not as a boolean.
        /// </summary>
        [JsonProperty(PropertyName = "isNotificationEnabled")]
        public string IsNotificationEnabled { get; set; }
        /// <summary>
        /// LockerDataTemplateSelector compares this with LockerType.Mylocker to choose the cell,
        /// and any other value gets the shared-locker cell.
        /// </summary>
        public LockerType TypeOfLocker { get; set; }
        public bool IsCardExpanded
        {
            get { return _isCardExpanded; }
            // A notification is raised on every set, so toggling always refreshes the expanded
            // state in bound cells.
            set { _isCardExpanded = value; RaisePropertyChanged("IsCardExpanded"); }
        }
        private bool _isCardExpanded;
    }

    /// <summary>
    /// Serves both as a request body and as a reply. Its flags are strings, and Code, Data and
    /// Message mirror the envelope fields of LockersResult.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ShareLockerPost
    {
        [JsonProperty(PropertyName = "wwid")]
        public string OwnerWWID { get; set; }
        [JsonProperty(PropertyName = "lockerEntityId")]
        public int LockerEntityID { get; set; }
        /// <summary>
        /// Recipient WWIDs and group names go in separate lists, and either list is null unless it
        /// is set.
        /// </summary>
        [JsonProperty(PropertyName = "wwidArr")]
        public System.Collections.Generic.List<string> LockerRecipients { get; set; }
        [JsonProperty(PropertyName = "groupArr")]
        public System.Collections.Generic.List<string> LockerGroupRecipients { get; set; }
        [JsonProperty(PropertyName = "sharedLockerTitle")]
        public string SharedLockerTitle { get; set; }
        [JsonProperty(PropertyName = "sharedLockerDesc")]
        public string SharedLockerDesc { get; set; }
        [JsonProperty(PropertyName = "isNotificationEnabled")]
        public string IsNotificationEnabled { get; set; }
        [JsonProperty(PropertyName = "isShareLocker")]
        public string IsShareLocker { get; set; }
        [JsonProperty(PropertyName = "isEditLockerTitle")]
        public string IsEditLockerTitle { get; set; }
        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }
        [JsonProperty(PropertyName = "data")]
        public DataBlock Data { get; set; }
        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
        /// <summary>
        /// Copied from CoreAppData.BuildingId when the object is constructed, so a later change to
        /// that value does not reach an existing instance.
        /// </summary>
        [JsonProperty(PropertyName = "buildingId")]
        public int BuildingId { get; set; } = Core.CoreAppData.BuildingId;
    }

    /// <summary>
    /// Wraps the nested data string of a ShareLockerPost reply.
    /// </summary>
    public class DataBlock
    {
        [JsonProperty(PropertyName = "data")]
        public string Data { get; set; }
    }

    /// <summary>
    /// Pairs a display name with a WWID and has no JsonProperty attributes.
    /// </summary>
    public class UserHelperModel
    {
        public string UserName { get; set; }
        public string UserWWID { get; set; }
    }
}
