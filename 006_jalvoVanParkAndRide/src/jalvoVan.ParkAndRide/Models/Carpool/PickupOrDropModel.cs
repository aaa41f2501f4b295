using jalvoVan.Core.DateConstants;
using Newtonsoft.Json;
using Prism.Mvvm;
using System;
using System.Collections.ObjectModel;

namespace jalvoVan.ParkAndRide.Models.Carpool
{
    /// <seealso cref="Prism.Mvvm.BindableBase" />
    public class PickupOrDropModel : BindableBase
    {
        /// <summary>
        /// Gets or sets the type of the cell.
        /// </summary>
        /// <value>
        /// The type of the cell.
        /// </value>
        [JsonProperty(PropertyName = "cellType")]
        public string CellType { get; set; }

        /// <summary>
        /// Base of the open, completed and available ride data and, through the last,
        /// CarpoolRequestModel. The notifying members below hold per-item button and layout state
        /// and have no JSON names.
        /// </summary>
        string _buttonName;

        /// <summary>
        /// Gets or sets the name of the button.
        /// </summary>
        /// <value>
        /// The name of the button.
        /// </value>
        public string ButtonName
        {
            get
            {
                return _buttonName;
            }
            set
            {
                _buttonName = value;
                // Notifies on every set, even with an unchanged value, so repeated assignments
                // trigger repeated binding updates.
                RaisePropertyChanged(nameof(ButtonName));
            }

        }

        /// <summary>
        /// All the bool flags in this class start false and change only when assigned.
        /// </summary>
        bool _btnIsCancelVisible;

        /// <summary>
        /// Gets or sets a value indicating whether [BTN is cancel visible].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [BTN is cancel visible]; otherwise, <c>false</c>.
        /// </value>
        public bool BtnIsCancelVisible
        {
            get
            {
                return _btnIsCancelVisible;
            }
            set
            {
                _btnIsCancelVisible = value;
                RaisePropertyChanged(nameof(BtnIsCancelVisible));
            }

        }

        /// <summary>
        /// Null until assigned, and independent of IsRejectLayoutVisible.
        /// </summary>
        string _rejectTitle;

        /// <summary>
        /// Gets or sets the reject title.
        /// </summary>
        /// <value>
        /// The reject title.
        /// </value>
        public string RejectTitle
        {
            get
            {
                return _rejectTitle;
            }
            set
            {
                _rejectTitle = value;
                RaisePropertyChanged(nameof(RejectTitle));
            }

        }

        bool _acceptVisibility;

        /// <summary>
        /// Gets or sets a value indicating whether [accept visibility].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [accept visibility]; otherwise, <c>false</c>.
        /// </value>
        public bool AcceptVisibility
        {
            get
            {
                return _acceptVisibility;
            }
            set
            {
                _acceptVisibility = value;
                RaisePropertyChanged(nameof(AcceptVisibility));
            }

        }

        bool _sendRequestVisibility;

        /// <summary>
        /// Gets or sets a value indicating whether [send request visibility].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [send request visibility]; otherwise, <c>false</c>.
        /// </value>
        public bool SendRequestVisibility
        {
            get
            {
                return _sendRequestVisibility;
            }
            set
            {
                _sendRequestVisibility = value;
                RaisePropertyChanged(nameof(SendRequestVisibility));
            }

        }

        bool _isRejectLayoutVisible;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is reject layout visible.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is reject layout visible; otherwise, <c>false</c>.
        /// </value>
        public bool IsRejectLayoutVisible
        {
            get
            {
                return _isRejectLayoutVisible;
            }
            set
            {
                _isRejectLayoutVisible = value;
                RaisePropertyChanged(nameof(IsRejectLayoutVisible));
            }

        }

        /// <summary>
        /// Starts empty rather than null. Replacing it notifies, while adding or removing reasons
        /// is reported by the collection itself.
        /// </summary>
        ObservableCollection<DynamicButtonModel> _rejectReasonDetails = new ObservableCollection<DynamicButtonModel>();

        /// <summary>
        /// Gets or sets the reject reason details.
        /// </summary>
        /// <value>
        /// The reject reason details.
        /// </value>
        public ObservableCollection<DynamicButtonModel> RejectReasonDetails
        {
            get
            {
                return _rejectReasonDetails;
            }
            set
            {
                _rejectReasonDetails = value;
                RaisePropertyChanged(nameof(RejectReasonDetails));
            }

        }

        /// <summary>
        /// Not derived from AcceptVisibility, SendRequestVisibility or BtnIsCancelVisible. Each
        /// flag is set on its own, and none updates the others.
        /// </summary>
        bool _allButtonsVisibility;

        /// <summary>
        /// Gets or sets a value indicating whether [all buttons visibility].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [all buttons visibility]; otherwise, <c>false</c>.
        /// </value>
        public bool AllButtonsVisibility
        {
            get
            {
                return _allButtonsVisibility;
            }
            set
            {
                _allButtonsVisibility = value;
                RaisePropertyChanged(nameof(AllButtonsVisibility));
            }

        }

        /// <summary>
        /// Gets or sets the current time.
        /// </summary>
        /// <value>
        /// The current time.
        /// </value>
        [JsonProperty(PropertyName = "currentTime")]
        public string CurrentTime { get; set; } = DateTime.Now.ToString(DateFormats.FullDateString);

    }
}
