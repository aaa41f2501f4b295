using Newtonsoft.Json;
using Prism.Mvvm;

namespace jalvoVan.ParkAndRide.Models.Carpool
{
    /// <seealso cref="Prism.Mvvm.BindableBase" />
    public class DynamicButtonModel : BindableBase
    {
        /// <summary>
        /// ID and Name come from JSON "id" and "name". NameUIDisplay, IsSelected and MainID have no
        /// JsonProperty attribute.
        /// </summary>
        int _id;

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        [JsonProperty(PropertyName = "id")]
        public int ID
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
                // Raised on every set, even when the value is unchanged, since the setter does not
                // compare first.
                RaisePropertyChanged(nameof(ID));
            }

        }

        string _name;

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [JsonProperty(PropertyName = "name")]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                RaisePropertyChanged(nameof(Name));
            }

        }

        /// <summary>
        /// Kept apart from Name. It is null until assigned, and setting Name does not update it.
        /// </summary>
        string _nameUIDisplay;

        /// <summary>
        /// Gets or sets the name UI display.
        /// </summary>
        /// <value>
        /// The name UI display.
        /// </value>
        public string NameUIDisplay
        {
            get
            {
                return _nameUIDisplay;
            }
            set
            {
                _nameUIDisplay = value;
                RaisePropertyChanged(nameof(NameUIDisplay));
            }

        }

        /// <summary>
        /// Notifies so views bound to the selection update when it is toggled. It starts false.
        /// </summary>
        bool _isSelected;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is selected; otherwise, <c>false</c>.
        /// </value>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                RaisePropertyChanged(nameof(IsSelected));
            }

        }

        /// <summary>
        /// Defaults to 0 and, unlike ID, is not filled through a JsonProperty attribute.
        /// </summary>
        int _mainID;

        /// <summary>
        /// Gets or sets the main identifier.
        /// </summary>
        /// <value>
        /// The main identifier.
        /// </value>
        public int MainID
        {
            get
            {
                return _mainID;
            }
            set
            {
                _mainID = value;
                RaisePropertyChanged(nameof(MainID));
            }

        }
    }
}
