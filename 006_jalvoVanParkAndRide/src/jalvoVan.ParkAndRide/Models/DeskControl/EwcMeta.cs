/*
 * Models the desk-control reply and the request posted back for a desk. EwcMeta holds a list of
 * EwcModel desks plus a DeskConfig that says which light controls are enabled. EwcModel puts
 * JSON-mapped desk fields over DeskXamlProperties, a Prism BindableBase that holds view-only state
 * such as expansion, slider visibility and the light button collections. EwcPostModel copies an
 * EwcModel field by field and adds the user's email and building id, read from Core.CoreAppData.
 * It also adds the reply's code, data and message.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace jalvoVan.ParkAndRide.Models.DeskControl
{
    public class EwcMeta
    {
        [JsonProperty(PropertyName = "data")]
        public List<EwcModel> Data { get; set; }

        [JsonProperty("config")]
        public DeskConfig Config { get; set; }
    }
    public class EwcPostModel : EwcModel
    {
        [JsonProperty(PropertyName = "emailId")]
        public string EmailId { get; set; } = Core.CoreAppData.EmailId;

        [JsonProperty(PropertyName = "buildingId")]
        public int BuildingId { get; set; } = Core.CoreAppData.BuildingId;

        public EwcPostModel()
        {

        }
        /// <summary>
        /// Copies the desk fields of eWC, which must not be null. The extended-desk list is copied
        /// into a new List, so adding or removing entries on one model leaves the other unchanged,
        /// though both lists point to the same ExtendedEwc items. A null source list becomes an
        /// empty list. ShowShimmer, IsLight, IsExpanded and the other view state are not copied and
        /// start at their defaults.
        /// </summary>
        public EwcPostModel(EwcModel eWC)
        {
            PoleFloorId = eWC.PoleFloorId;
            CubicNumber = eWC.CubicNumber;
            EwcPointTableName = eWC.EwcPointTableName;
            EntityId = eWC.EntityId;
            ACLevel = eWC.ACLevel;
            LightColorLevel = eWC.LightColorLevel;
            Wwid = eWC.Wwid;
            FixtureName = eWC.FixtureName;
            FixtureId = eWC.FixtureId;
            DeskDisplayValue = eWC.DeskDisplayValue;
            EnlightedPointTableName = eWC.EnlightedPointTableName;
            Floorno = eWC.Floorno;
            WorkspaceName = eWC.WorkspaceName;
            EntityFloorName = eWC.EntityFloorName;
            PoleId = eWC.PoleId;
            LightLevel = eWC.LightLevel;
            IsExtendedWorkspaceEnabled = eWC.IsExtendedWorkspaceEnabled;
            ExtendedWorkspaceDeskDetails = eWC.ExtendedWorkspaceDeskDetails == null ? new List<ExtendedEwc>() : new List<ExtendedEwc>(eWC.ExtendedWorkspaceDeskDetails);
            DeskLocationMapId = eWC.DeskLocationMapId;
            IsDefault = eWC.IsDefault;
        }

        [JsonProperty(PropertyName = "code")]
        public int ResponseCode { get; set; }

        /// <summary>
        /// The reply payload: its "data" key wraps an inner object whose own "data" value is a
        /// string.
        /// </summary>
        [JsonProperty(PropertyName = "data")]
        public ResponseData Data { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
    }

    public class ResponseData
    {
        [JsonProperty(PropertyName = "data")]
        public string Data { get; set; }
    }

    public class EwcModel : DeskXamlProperties
    {
        public bool ShowShimmer { get; set; }
        [JsonProperty("poleFloorId")]
        public string PoleFloorId { get; set; }

        [JsonProperty("cubicNumber")]
        public string CubicNumber { get; set; }

        [JsonProperty("ewcPointTableName")]
        public string EwcPointTableName { get; set; }

        [JsonProperty("deskLocationMapId")]
        public int DeskLocationMapId { get; set; }

        /// <summary>
        /// Derived, not read from JSON: true when deskLocationMapId is 0, which is also the int
        /// default when the key is absent. For example, 0 gives true and 15 gives false.
        /// </summary>
        public bool IsTririga => DeskLocationMapId == 0;

        [JsonProperty("entityId")]
        public int EntityId { get; set; }

        [JsonProperty("ACLevel")]
        public string ACLevel { get; set; }

        [JsonProperty("LightColorLevel")]
        public string LightColorLevel { get; set; }

        /// <summary>
        /// Binding alias for LightColorLevel. Reading it returns the same string. Writing it sets
        /// LightColorLevel and raises PropertyChanged only for LightColorElement, because
        /// LightColorLevel raises nothing itself.
        /// </summary>
        public string LightColorElement { get => LightColorLevel; set { LightColorLevel = value; RaisePropertyChanged("LightColorElement"); } }

        [JsonProperty("wwid")]
        public string Wwid { get; set; }

        [JsonProperty("FixtureName")]
        public string FixtureName { get; set; }

        [JsonProperty("FixtureId")]
        public string FixtureId { get; set; }

        /// <summary>
        /// Reads isDefault through Core's BoolConverter instead of Newtonsoft's default bool
        /// handling.
        /// </summary>
        [JsonProperty("isDefault")]
        [JsonConverter(typeof(Core.Converters.BoolConverter))]
        public bool IsDefault { get; set; }

        /// <summary>
        /// Binding alias over IsDefault. Setting it writes IsDefault and notifies only under the
        /// name IsDefaultDesk.
        /// </summary>
        public bool IsDefaultDesk { get => IsDefault; set { IsDefault = value; RaisePropertyChanged("IsDefaultDesk"); } }

        [JsonProperty("deskDisplayValue")]
        public string DeskDisplayValue { get; set; }

        [JsonProperty("extendedWorkspaceDeskDetails")]
        public List<ExtendedEwc> ExtendedWorkspaceDeskDetails { get; set; }

        [JsonProperty("enlightedPointTableName")]
        public string EnlightedPointTableName { get; set; }

        /// <summary>
        /// Declared as long, while DeskLocationDetails.FloorNumber and FloorData.FloorNo are int.
        /// </summary>
        [JsonProperty("floorno")]
        public long Floorno { get; set; }

        [JsonProperty("workspaceName")]
        public string WorkspaceName { get; set; }

        [JsonProperty("isExtendedWorkspaceEnabled")]
        public bool IsExtendedWorkspaceEnabled { get; set; }

        [JsonProperty("entityFloorName")]
        public string EntityFloorName { get; set; }

        [JsonProperty("poleId")]
        public string PoleId { get; set; }

        [JsonProperty("LightLevel")]
        public string LightLevel { get; set; }

        /// <summary>
        /// Binding alias for LightLevel, built the same way as LightColorElement. Only writes
        /// through this property raise a notification.
        /// </summary>
        public string LightLevelElement { get => LightLevel; set { LightLevel = value; RaisePropertyChanged("LightLevelElement"); } }
    }

    /// <summary>
    /// View-only state that every EwcModel inherits. None of these properties has a JsonProperty
    /// attribute.
    /// </summary>
    public class DeskXamlProperties : Prism.Mvvm.BindableBase
    {
        private bool _isExpanded;
        private bool _isBrightSliderVisible;
        private bool _isColorSliderVisible;
        private bool _isEditable;

        /// <summary>
        /// Both factory methods are called at construction for every instance, including each desk
        /// that Newtonsoft creates while it deserializes the data list.
        /// </summary>
        public ObservableCollection<Core.Models.LightButtons> ColorButtons { get; set; } = ViewModels.DeskControl.BaseDeskControl.GetColorButtons();
        public ObservableCollection<Core.Models.LightButtons> BrightnessButtons { get; set; } = Core.CoreAppData.GetBrightnessButtons();
        /// <summary>
        /// Unlike the four properties below it, IsLight raises no change notification, so a bound
        /// view does not refresh when it changes later.
        /// </summary>
        public bool IsLight { get; set; }
        public bool IsExpanded { get => _isExpanded; set { _isExpanded = value; RaisePropertyChanged("IsExpanded"); } }
        public bool IsBrightSliderVisible { get => _isBrightSliderVisible; set { _isBrightSliderVisible = value; RaisePropertyChanged("IsBrightSliderVisible"); } }
        public bool IsColorSliderVisible { get => _isColorSliderVisible; set { _isColorSliderVisible = value; RaisePropertyChanged("IsColorSliderVisible"); } }
        public bool IsEditable { get => _isEditable; set { _isEditable = value; RaisePropertyChanged("IsEditable"); } }
    }

    /// <summary>
    /// Feature switches read from the reply's "config" object. A missing key leaves its switch
    /// false.
    /// </summary>
    public class DeskConfig
    {
        [JsonProperty("brightnessEnable")]

        public bool BrightnessEnable { get; set; }

        [JsonProperty("colorEnable")]

        public bool ColorEnable { get; set; }
    }

    /// <summary>
    /// One extra desk listed under a desk's extendedWorkspaceDeskDetails. DeskId and DeskName are
    /// written with the capitalized keys declared here.
    /// </summary>
    public class ExtendedEwc
    {
        [JsonProperty("floorId")]
        public int FloorId { get; set; }

        [JsonProperty("ewcUserWWId")]
        public string EwcUserWwId { get; set; }

        [JsonProperty("DeskId")]

        public int DeskId { get; set; }

        [JsonProperty("buildingId")]

        public int BuildingId { get; set; }

        [JsonProperty("workspaceId")]
        public int WorkspaceId { get; set; }

        [JsonProperty("DeskName")]

        public string DeskName { get; set; }

        [JsonProperty("ewcUserMailId")]
        public string EwcUserMailId { get; set; }
    }
}
