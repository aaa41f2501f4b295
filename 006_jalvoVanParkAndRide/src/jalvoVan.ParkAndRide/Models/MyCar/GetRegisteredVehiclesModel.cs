/*
 * Maps the registered-vehicles reply: a response with a code, a message and a list of GetCars.
 * Each GetCars holds one car's JSON fields and builds display strings from them in getters, which
 * recompute on every read.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace jalvoVan.ParkAndRide.Models.MyCar
{
    public class GetRegisteredVehiclesModel
    {
        [JsonProperty(PropertyName = "response")]
        public GetCarsResponseObject Response { get; set; }
    }

    public class GetCarsResponseObject
    {
        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }

        [JsonProperty(PropertyName = "data")]
        public List<GetCars> Data { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
    }

    public class GetCars
    {
        public bool ShowShimmer { get; set; }

        [JsonProperty(PropertyName = "carType")]
        public string CarType { get; set; }

        [JsonProperty(PropertyName = "registerId")]
        public int RegisterId { get; set; }

        [JsonProperty(PropertyName = "carImage")]
        public string CarImage { get; set; }

        [JsonProperty(PropertyName = "slotNumber")]
        public int SlotNumber { get; set; }

        [JsonProperty(PropertyName = "lprNo")]
        public string LprNo { get; set; }

        [JsonProperty(PropertyName = "floorName")]
        public string FloorName { get; set; }

        [JsonProperty(PropertyName = "zoneName")]
        public string ZoneName { get; set; }

        /// <summary>
        /// The attribute reads the key notifcationStatus with exactly this spelling.
        /// </summary>
        [JsonProperty(PropertyName = "notifcationStatus")]
        public int notifcationStatus { get; set; }

        [JsonProperty(PropertyName = "carMake")]
        public string CarMake { get; set; }

        [JsonProperty(PropertyName = "carModel")]
        public string CarModel { get; set; }

        public string CarMakeOrModal
        {
            get
            {
                // Joins make and model with one space. A null part becomes empty, so make "X" with
                // a null model gives "X ".
                return $"{CarMake} {CarModel}";
            }
        }

        public string CarLocatedArea
        {
            get
            {
                // Joins floor, zone and slot with spaces. For example, floor "B1", zone "A" and
                // slot 12 give "B1 A 12".
                return $"{FloorName} {ZoneName} {SlotNumber}";
            }
        }

        public string ZoneImg
        {
            get
            {
                // Builds an image file name from the zone. For example, zone "Red" gives
                // "Red_zone.png".
                return $"{ZoneName}_zone.png";
            }
        }

        public string DisplayToastMessage
        {
            get
            {
                // Puts the plate text into a success message.
                return $"Car {LprNo} added successfully.";
            }
        }

        public string FirstLetter
        {
            get
            {
                // Returns the first character of CarType. It throws when CarType is null or empty.
                return CarType.Substring(0, 1);
            }
        }

        public string CarTypeName
        {
            get
            {
                // Capitalizes the first letter and appends " car", so "sedan" gives "Sedan car".
                // Because it reads FirstLetter, it throws on the same null or empty CarType.
                return $"{FirstLetter.ToUpper()}{CarType.Substring(1, CarType.Length - 1)} car";
            }
        }
    }
}
