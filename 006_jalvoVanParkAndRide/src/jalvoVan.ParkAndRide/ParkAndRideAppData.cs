/*
 * Keeps the Park and Ride session values on one lazily created shared instance and fetches address
 * suggestions from Google Places autocomplete. Screens read and write the carpool and commute
 * fields on that instance between pages. They pass typed text to GetPlacesPredictionsAsync to get
 * AddressInfo items that carry a description and a place id.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using jalvoVan.ParkAndRide.Models.Carpool;
using jalvoVan.ParkAndRide.Models.Commute;
using jalvoVan.ParkAndRide.Models.Google;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace jalvoVan.ParkAndRide
{
    /// <summary>
    /// Session state of the Park &amp; Ride screens (the carpool home location and what the home tab last showed,
    /// the commute home address and travel modes) and the Google Places autocomplete call.
    /// </summary>
    public class ParkAndRideAppData
    {
        /// <summary>
        /// The instance is created on the first read of GetInstance and kept for the rest of the
        /// process.
        /// </summary>
        private static ParkAndRideAppData _instance;
        /// <summary>
        /// One HttpClient is shared by all calls; it is created by the first non-blank prediction
        /// request and then reused.
        /// </summary>
        private static HttpClient _httpClient;

        public static ParkAndRideAppData GetInstance => _instance ?? (_instance = new ParkAndRideAppData());

        /// <summary>Base address of the Google Maps web APIs (Places autocomplete and details).</summary>
        public string GoogleMapsBaseAddress { get; set; } = "https://maps.googleapis.com/";

        public string GoogleMapsApiKey { get; set; } = "YOUR_GOOGLE_MAPS_API_KEY";

        /// <summary>Format of the currentTime argument sent with the Park &amp; Ride requests.</summary>
        public string CurrentTimeDateFormat { get; set; } = Core.DateConstants.DateFormats.FullDateString;

        public string CarpoolLocation { get; set; }
        public int CarpoolLocationID { get; set; }
        public int CarpoolLocationMasterId { get; set; }
        public int CarpoolFAVLocationID { get; set; }
        public string FromLocationHome { get; set; }
        public string ToLocationHome { get; set; }
        /// <summary>
        /// Both date strings start empty rather than null.
        /// </summary>
        public string DateStringHome { get; set; } = string.Empty;
        public string DateStringHomeUI { get; set; } = string.Empty;
        public string TabName { get; set; }
        public bool isFromLocation { get; set; }
        public CarpoolAvailableModel SelectedPreviousData { get; set; }
        public ScrollView HomescreenScroll { get; set; }

        public string Location { get; set; }
        public int LocationID { get; set; }
        public string UserHomeAddress { get; set; }
        public ObservableCollection<GetUserTravelModes> CommuteOptions { get; set; } = new ObservableCollection<GetUserTravelModes>();
        public bool IsTrairigaDefault { get; set; }

        public async Task<ObservableCollection<AddressInfo>> GetPlacesPredictionsAsync(string text)
        {
            var places = new ObservableCollection<AddressInfo>();
            // Blank or whitespace text returns an empty collection without making a network call.
            if (string.IsNullOrWhiteSpace(text))
            {
                return places;
            }
            _httpClient = _httpClient ?? new HttpClient();
            // TrimEnd stops a trailing slash in the base address from doubling the slash. The key
            // and input are URL-encoded, and the components filter limits predictions to one
            // country.
            var uri = GoogleMapsBaseAddress.TrimEnd('/') + "/maps/api/place/autocomplete/json?key=" + WebUtility.UrlEncode(GoogleMapsApiKey)
                + "&input=" + WebUtility.UrlEncode(text) + "&components=country:il";
            // GetStringAsync throws on a non-success status. After ConfigureAwait(false) the rest
            // may run off the UI thread, but no binding can see the collection yet.
            var json = await _httpClient.GetStringAsync(uri).ConfigureAwait(false);
            var result = JsonConvert.DeserializeObject<PlacesLocationPredictions>(json);
            // A null deserialization result or a missing Predictions list yields an empty
            // collection.
            foreach (var prediction in result?.Predictions ?? Enumerable.Empty<Prediction>())
            {
                places.Add(new AddressInfo { Address = prediction.Description, PlaceID = prediction.Place_Id });
            }
            return places;
        }
    }
}
