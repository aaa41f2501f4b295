using Newtonsoft.Json;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace jalvoVan.ParkAndRide.Models.Carpool
{
    /// <summary>
    /// Raises PropertyChanged itself instead of using BindableBase. Only TextColor and FrameColor
    /// notify, so setting IsSelected, ShowShimmer or the JSON fields does not refresh bound views.
    /// The JSON keys are crossed: "name" fills LocationName and "locationName" fills Name.
    /// </summary>
    public class CarpoolLocations : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets or sets the show shimmer.
        /// </summary>
        /// <value>
        /// The show shimmer.
        /// </value>
        public bool ShowShimmer { get; set; }

        /// <summary>
        /// Gets or sets the location master identifier.
        /// </summary>
        /// <value>
        /// The location master identifier.
        /// </value>
        [JsonProperty(PropertyName = "locationMasterId")]
        public int LocationMasterID { get; set; }
        /// <summary>
        /// Gets or sets the latitude.
        /// </summary>
        /// <value>
        /// The latitude.
        /// </value>
        [JsonProperty(PropertyName = "latitude")]
        public string Latitude { get; set; }
        /// <summary>
        /// Gets or sets the name of the location.
        /// </summary>
        /// <value>
        /// The name of the location.
        /// </value>
        [JsonProperty(PropertyName = "name")]
        public string LocationName { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [JsonProperty(PropertyName = "locationName")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        [JsonProperty(PropertyName = "id")]
        public int ID { get; set; }
        /// <summary>
        /// Gets or sets the longitude.
        /// </summary>
        /// <value>
        /// The longitude.
        /// </value>
        [JsonProperty(PropertyName = "longitude")]
        public string Longitude { get; set; }
        /// <summary>
        /// Colors are kept as strings. Text defaults to "Black" on a "#FFFFFF" frame until
        /// reassigned.
        /// </summary>
        string _TextColor = "Black";
        /// <summary>
        /// Gets or sets the color of the text.
        /// </summary>
        /// <value>
        /// The color of the text.
        /// </value>
        public string TextColor
        {
            get
            {
                return _TextColor;
            }
            set
            {
                _TextColor = value;
                // Fires on every set, even with an unchanged value. nameof passes the same name
                // CallerMemberName would supply.
                OnPropertyChanged(nameof(TextColor));
            }
        }
        /// <summary>
        /// The field initializer runs for every new instance, including those built by
        /// deserialization, so each one starts with this frame color.
        /// </summary>
        string _FrameColor = "#FFFFFF";

        /// <summary>
        /// Gets or sets the color of the frame.
        /// </summary>
        /// <value>
        /// The color of the frame.
        /// </value>
        public string FrameColor
        {
            get
            {
                return _FrameColor;
            }
            set
            {
                _FrameColor = value;
                OnPropertyChanged(nameof(FrameColor));
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is selected; otherwise, <c>false</c>.
        /// </value>
        public bool IsSelected { get; set; }


        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null) =>
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
