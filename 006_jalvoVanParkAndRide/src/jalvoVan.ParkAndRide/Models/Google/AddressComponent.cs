/*
 * Maps replies from the Google Places and Geocoding web services into plain classes.
 * PlacesLocationPredictions holds autocomplete predictions, each with a description, place id,
 * matched substrings and terms. GooglePlaceDetailsRootObject holds one place's details, and
 * LatAndLongResults holds a list of geocoding results. Details and geocoding results both use
 * AddressComponent for address parts and Geometry for position, whose Location gives latitude and
 * longitude. Each reply keeps the service's status string as text, and these classes neither check
 * it nor act on it.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace jalvoVan.ParkAndRide.Models.Google
{
    /// <summary>
    /// One part of an address in a long form and a short form. Types lists the kinds of part it is,
    /// such as locality or postal_code.
    /// </summary>
    public class AddressComponent
    {
        [JsonProperty(PropertyName = "long_name")]
        public string Long_name { get; set; }
        [JsonProperty(PropertyName = "short_name")]
        public string Short_name { get; set; }
        [JsonProperty(PropertyName = "types")]
        public List<string> Types { get; set; }
    }

    public class Geometry
    {
        [JsonProperty(PropertyName = "location")]
        public Location Location { get; set; }
        /// <summary>
        /// Kept as the raw string the service returns.
        /// </summary>
        [JsonProperty(PropertyName = "location_type")]
        public string Location_type { get; set; }
    }

    public class GooglePlaceDetailsRootObject
    {
        /// <summary>
        /// Typed List&lt;object&gt;, so each entry arrives as whatever Newtonsoft makes of an
        /// untyped value, such as a string or a JObject.
        /// </summary>
        [JsonProperty(PropertyName = "html_attributions")]
        public List<object> Html_attributions { get; set; }
        [JsonProperty(PropertyName = "result")]
        public GooglePlaceDetailResults Result { get; set; }
        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }
    }

    /// <summary>
    /// A place's details: its address parts, its formatted address in two forms, a phone number and
    /// its geometry.
    /// </summary>
    public class GooglePlaceDetailResults
    {
        [JsonProperty(PropertyName = "address_components")]
        public List<AddressComponent> Address_components { get; set; }
        [JsonProperty(PropertyName = "adr_address")]
        public string Adr_address { get; set; }
        [JsonProperty(PropertyName = "formatted_address")]
        public string Formatted_address { get; set; }
        [JsonProperty(PropertyName = "formatted_phone_number")]
        public string Formatted_phone_number { get; set; }
        [JsonProperty(PropertyName = "geometry")]
        public Geometry Geometry { get; set; }
    }

    /// <summary>
    /// One geocoding result. It repeats the address and geometry fields of GooglePlaceDetailResults
    /// and adds place_id and types.
    /// </summary>
    public class LatAndLong
    {
        [JsonProperty(PropertyName = "address_components")]
        public List<AddressComponent> Address_components { get; set; }
        [JsonProperty(PropertyName = "formatted_address")]
        public string Formatted_address { get; set; }
        [JsonProperty(PropertyName = "geometry")]
        public Geometry Geometry { get; set; }
        [JsonProperty(PropertyName = "place_id")]
        public string Place_id { get; set; }
        [JsonProperty(PropertyName = "types")]
        public List<string> Types { get; set; }
    }

    public class LatAndLongResults
    {
        [JsonProperty(PropertyName = "results")]
        public List<LatAndLong> Results { get; set; }
        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }
    }

    public class Location
    {
        [JsonProperty(PropertyName = "lat")]
        public double Lat { get; set; }
        [JsonProperty(PropertyName = "lng")]
        public double Lng { get; set; }
    }

    public class PlacesLocationPredictions
    {
        [JsonProperty(PropertyName = "predictions")]
        public List<Prediction> Predictions { get; set; }
        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }
    }

    /// <summary>
    /// Marks a span of the prediction's description that matched the query. For example, offset 0
    /// and length 4 cover its first four characters.
    /// </summary>
    public class PlacesMatchedSubstring
    {
        [JsonProperty(PropertyName = "length")]
        public int Length { get; set; }
        [JsonProperty(PropertyName = "offset")]
        public int Offset { get; set; }
    }

    /// <summary>
    /// One word or phrase of the description, with Offset giving where Value starts within it.
    /// </summary>
    public class PlacesTerm
    {
        [JsonProperty(PropertyName = "offset")]
        public int Offset { get; set; }
        [JsonProperty(PropertyName = "value")]
        public string Value { get; set; }
    }
    public class Prediction
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }
        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }
        [JsonProperty(PropertyName = "matched_substrings")]
        public List<PlacesMatchedSubstring> MatchedSubstrings { get; set; }
        /// <summary>
        /// The place id that a details or geocoding request can use, the same kind of value as
        /// LatAndLong.Place_id.
        /// </summary>
        [JsonProperty(PropertyName = "place_id")]
        public string Place_Id { get; set; }
        [JsonProperty(PropertyName = "reference")]
        public string Reference { get; set; }
        [JsonProperty(PropertyName = "terms")]
        public List<PlacesTerm> Terms { get; set; }
        [JsonProperty(PropertyName = "types")]
        public List<string> Types { get; set; }
    }
}
