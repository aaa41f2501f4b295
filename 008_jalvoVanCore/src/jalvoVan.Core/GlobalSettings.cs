/*
 * Holds endpoint, API path, PubNub and weather settings as mutable properties on one shared
 * instance. The instance is built when the type initializes. Its constructor sets BaseEndpoint to
 * DefaultEndpoint, and the endpoint can be reassigned later.
 */
using Xamarin.Forms;

namespace jalvoVan.Core
{
    public class GlobalSettings
    {
        public const string DefaultEndpoint = "https://backend.westeurope.cloudapp.example/";

        public bool iSGlobal { get; set; }

        public string AuthAccessToken { get; set; } = string.Empty;

        public string API { get; set; } = string.Empty;

        /// <summary>
        /// Each path segment ends with a slash and has none at the start. A resource name can
        /// therefore be added straight after it.
        /// </summary>
        public string GlobalURIPath { get; set; } = "iBemsServices/api/";
        public string GlobalURIPathOpen { get; set; } = "iBemsServices/OpenAPIs/";
        public string GlobalURIPathMaps { get; set; } = "iBemsServices/dispApi/";

        public string PubnubPublishKey { get; set; } = "YOUR_PUBNUB_PUBLISH_KEY";
        public string PubnubSubscribeKey { get; set; } = "YOUR_PUBNUB_SUBSCRIBE_KEY";
        public string PubnubOriginURL { get; set; } = "ps.pndsn.com";

        /// <summary>
        /// The city, units, day count and key are all fixed inside the query string, so changing
        /// any of them means editing this URL.
        /// </summary>
        public string OpenWeatherForecastAPI { get; set; } = "http://api.openweathermap.org/data/2.5/forecast/daily?q=Petah Tikva,IL&mode=json&units=metric&cnt=7&appid=YOUR_OPENWEATHERMAP_APP_ID";

        public GlobalSettings()
        {
            BaseEndpoint = DefaultEndpoint;
        }

        public string BaseEndpoint { get; set; }

        public static GlobalSettings Instance => _instance;

        /// <summary>
        /// Initialized once, on first use of the type, regardless of the order in which it is
        /// declared.
        /// </summary>
        private static readonly GlobalSettings _instance = new GlobalSettings();
    }
}
