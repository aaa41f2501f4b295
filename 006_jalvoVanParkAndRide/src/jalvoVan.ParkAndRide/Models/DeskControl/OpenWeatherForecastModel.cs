/*
 * Maps a daily weather-forecast JSON reply into classes. The reply holds the city, with its id,
 * name, coordinates, country, population and timezone, and a list of per-day entries. Each entry
 * holds a time, sunrise, sunset, temperature block, pressure, humidity, weather list, wind speed
 * and direction, and cloud cover.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace jalvoVan.ParkAndRide.Models.DeskControl
{
    public class OpenWeatherForecastModel
    {
        [JsonProperty(PropertyName = "city")]
        public OpenCityModel OpenCity { get; set; }

        /// <summary>
        /// Declared as a string, so a numeric cod in the JSON arrives as its text: 200 becomes
        /// "200".
        /// </summary>
        [JsonProperty(PropertyName = "cod")]
        public string Code { get; set; }

        /// <summary>
        /// Typed float, so this message is read as a number, not as text.
        /// </summary>
        [JsonProperty(PropertyName = "message")]
        public float Message { get; set; }

        [JsonProperty(PropertyName = "cnt")]
        public int CNT { get; set; }

        /// <summary>
        /// Holds the per-day entries in the order the reply lists them.
        /// </summary>
        [JsonProperty(PropertyName = "list")]
        public List<OpenWeatherList> _OpenWeatherLists { get; set; }
    }

    public class OpenCityModel
    {
        [JsonProperty(PropertyName = "id")]
        public long CityID { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string CityName { get; set; }

        [JsonProperty(PropertyName = "coord")]
        public Coordinates CityCoordinates { get; set; }

        [JsonProperty(PropertyName = "country")]
        public string Country { get; set; }

        [JsonProperty(PropertyName = "population")]
        public long Population { get; set; }

        [JsonProperty(PropertyName = "timezone")]
        public int TimeZone { get; set; }
    }

    public class Coordinates
    {
        [JsonProperty(PropertyName = "lon")]
        public double Longitude { get; set; }

        [JsonProperty(PropertyName = "lat")]
        public double Latitude { get; set; }
    }

    public class OpenWeatherList
    {
        /// <summary>
        /// dt, sunrise and sunset stay raw long numbers. No conversion to DateTime happens in these
        /// classes.
        /// </summary>
        [JsonProperty(PropertyName = "dt")]
        public long Date { get; set; }

        [JsonProperty(PropertyName = "sunrise")]
        public long Sunrise { get; set; }

        [JsonProperty(PropertyName = "sunset")]
        public long Sunset { get; set; }

        [JsonProperty(PropertyName = "temp")]
        public Temperature TemperatureInformation { get; set; }

        [JsonProperty(PropertyName = "pressure")]
        public double Pressure { get; set; }

        [JsonProperty(PropertyName = "humidity")]
        public int Humidity { get; set; }

        [JsonProperty(PropertyName = "weather")]
        public List<Weather> WeatherInformation { get; set; }

        [JsonProperty(PropertyName = "speed")]
        public double Speed { get; set; }

        /// <summary>
        /// Wind direction, held as an int.
        /// </summary>
        [JsonProperty(PropertyName = "deg")]
        public int DEG { get; set; }

        [JsonProperty(PropertyName = "clouds")]
        public int Clouds { get; set; }
    }
}
