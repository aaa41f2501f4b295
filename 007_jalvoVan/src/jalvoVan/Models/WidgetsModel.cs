using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using Prism.Mvvm;
using Xamarin.Forms;

namespace jalvoVan.Models
{
    /// <summary>
    /// Widgets model.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class WidgetsModel : BindableBase
    {
        //Constructor
        public WidgetsModel() { }

        /// <summary>
        /// Backs WidgetImageName. WidgetName is an auto-property and raises no change notification.
        /// </summary>
        private string _widgetImageName;
        /// <summary>
        /// Gets or sets the name of the widget.
        /// </summary>
        /// <value>The name of the widget.</value>
        [JsonProperty(PropertyName = "widgetName")]
        public string WidgetName { get; set; }


        /// <summary>
        /// TextColor starts as black until something assigns it.
        /// </summary>
        private Color _textColor = Color.Black;
        /// <summary>
        /// Gets or sets the widget image.
        /// </summary>
        /// <value>The widget image.</value>
        [JsonProperty(PropertyName = "icon")]
        public string WidgetImage { get; set; }


        /// <summary>
        /// Gets or sets the widget color.
        /// </summary>
        /// <value>The widget color.</value>
        [JsonProperty(PropertyName = "widgetColor")]
        public string WidgetColor { get; set; }


        /// <summary>
        /// Gets or sets the name of the widget image.
        /// </summary>
        /// <value>The name of the wwidget image.</value>
        public string WidgetImageName
        {
            get
            {
                return _widgetImageName;
            }
            // The literal must match the property name; renaming the property without updating it
            // stops bound views from refreshing.
            set { _widgetImageName = value; RaisePropertyChanged("WidgetImageName"); }
        }

        /// <summary>
        /// Gets or sets the widget checkbox state.
        /// </summary>
        /// <value>The set widget checkbox.</value>
        [JsonProperty(PropertyName = "isDefault")]
        public int IsDefault { get; set; }

        private string _bgColor;
        /// <summary>
        /// Without a JsonProperty attribute, Json.NET matches this by its member name, ignoring
        /// case.
        /// </summary>
        public string BGColor
        {
            get
            {
                return _bgColor;
            }
            set { _bgColor = value; RaisePropertyChanged("BGColor"); }
        }
       
        public Color TextColor
        {
            get
            {
                return _textColor;
            }
            // Only WidgetImageName, BGColor and TextColor notify; later changes to the other
            // properties do not refresh bindings.
            set { _textColor = value; RaisePropertyChanged("TextColor"); }
        }

        /// <summary>
        /// Gets or sets the widget identifier.
        /// </summary>
        /// <value>The widget identifier.</value>
        [JsonProperty(PropertyName = "widgetId")]
        public int Widgt_id { get; set; }


        /// <summary>
        /// Gets or sets the teplate map identifier.
        /// </summary>
        /// <value>The teplate map identifier.</value>
        [JsonProperty(PropertyName = "widgetMapId")]
        public int TeplateMapId { get; set; }

        /// <summary>
        /// Gets or sets the is enabled.
        /// </summary>
        /// <value>The is enabled.</value>
        [JsonProperty(PropertyName = "isEnable")]
        public int IsEnabled { get; set; }
        /// <summary>
        /// Gets or sets the show shimmer.
        /// </summary>
        /// <value>The show shimmer.</value>
        public bool ShowShimmer { get; set; }
    }
}
