/*
 * Serves as one catch-all JSON row shared by many features. It covers food occupancy slots and
 * percentages, commute rides, parking spots and zones, feed items with likes and creators, vendor
 * offers, per-platform app release notes and locker data, on top of the inherited locker fields. A
 * response fills only the keys it sends; every other string or object declared here stays null,
 * and every int declared here stays 0. Nothing here validates or links the fields, and ZoneImg is
 * the only value computed locally.
 */
using jalvoVan.Bulletin.Lockers.Models;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace jalvoVan.Models
{
    /// <summary>
    /// T data details. 
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class TDataDetails : AllLockersMeta
    {
        /// <summary>
        /// On read, Newtonsoft falls back to a case-insensitive match when no exact key matches, so
        /// diningAreacolor also accepts diningAreaColor.
        /// </summary>
        [JsonProperty(PropertyName = "diningAreacolor")]
        public string DiningAreaColor { get; set; }

        [JsonProperty(PropertyName = "serviceAreacolor")]
        public string ServiceAreaColor { get; set; }

        [JsonProperty(PropertyName = "slot")]
        public string FO_Slot { get; set; }

        /// <summary>
        /// actualPercent and the two area percents are non-nullable ints. A missing key leaves 0,
        /// and a JSON null makes deserialization throw.
        /// </summary>
        [JsonProperty(PropertyName = "actualPercent")]
        public int FO_OccupancyPer { get; set; }

        [JsonProperty(PropertyName = "diningAreaPercent")]
        public int FO_DiningAreaPercent { get; set; }

        [JsonProperty(PropertyName = "serviceAreaPercent")]
        public int FO_ServiceAreaPercent { get; set; }

        [JsonProperty(PropertyName = "text")]
        public string Text { get; set; }

        [JsonProperty(PropertyName = "commuteType")]
        public string CommuteType { get; set; }

        [JsonProperty(PropertyName = "rideAt")]
        public string RideAt { get; set; }

        [JsonProperty(PropertyName = "imgUrl")]
        public string ImgUrl { get; set; }

        /// <summary>
        /// Several properties are renamed from their wire keys: floorName becomes ParkingFloor,
        /// lprNo becomes CarPlateNum, spotName becomes CarSpotName and carImageUrl becomes
        /// CarImage.
        /// </summary>
        [JsonProperty(PropertyName = "floorName")]
        public string ParkingFloor { get; set; }
        
        [JsonProperty(PropertyName = "lprNo")]
        public string CarPlateNum { get; set; }

        [JsonProperty(PropertyName = "spotName")]
        public string CarSpotName { get; set; }

        [JsonProperty(PropertyName = "carImageUrl")]
        public string CarImage { get; set; }

        /// <summary>
        /// ZoneName also feeds the computed ZoneImg below.
        /// </summary>
        [JsonProperty(PropertyName = "zoneName")]
        public string ZoneName { get; set; }

        [JsonProperty(PropertyName = "zoneImageUrl")]
        public string ZoneImageUrl { get; set; }

        [JsonProperty(PropertyName = "text1")]
        public string Text1 { get; set; }

        [JsonProperty(PropertyName = "text2")]
        public string Text2 { get; set; }

        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        /// <summary>
        /// Image here and CreatorInitial below use capitalised keys, and serialisation writes them
        /// exactly that way.
        /// </summary>
        [JsonProperty(PropertyName = "Image")]
        public string Image { get; set; }

        [JsonProperty(PropertyName = "value")]
        public string Value { get; set; }

        [JsonProperty(PropertyName = "value1")]
        public string Value1 { get; set; }
        /// <summary>
        /// likes and duration are strings, so a numeric JSON value such as 12 is read as its text
        /// "12".
        /// </summary>
        [JsonProperty(PropertyName = "likes")]
        public string Likes { get; set; }

        [JsonProperty(PropertyName = "duration")]
        public string Duration { get; set; }

        /// <summary>
        /// The vendor id and both discount offer fields are kept as strings.
        /// </summary>
        [JsonProperty(PropertyName = "vendorid")]
        public string Vendorid { get; set; }

        [JsonProperty(PropertyName = "discountOfferId")]
        public string DiscountOfferId { get; set; }

        [JsonProperty(PropertyName = "discountOfferStatus")]
        public string DiscountOfferStatus { get; set; }

        /// <summary>
        /// AvailableCount, TotalSlot, ZoneTypeId, FloorNo and PercentageAvail are separate ints;
        /// nothing here computes PercentageAvail from the other two counts.
        /// </summary>
        [JsonProperty(PropertyName = "availableCount")]
        public int AvailableCount { get; set; }

        [JsonProperty(PropertyName = "zoneImage")]
        public string ZoneImage { get; set; }
        [JsonProperty(PropertyName = "floorColor")]
        public string FloorColor { get; set; }
        [JsonProperty(PropertyName = "totalSlot")]
        public int TotalSlot { get; set; }
        [JsonProperty(PropertyName = "zoneTypeId")]
        public int ZoneTypeId { get; set; }
        [JsonProperty(PropertyName = "moreSlotsZone")]
        public string MoreSlotsZone { get; set; }
        [JsonProperty(PropertyName = "floorNo")]
        public int FloorNo { get; set; }
        [JsonProperty(PropertyName = "percentageAvail")]
        public int PercentageAvail { get; set; }
        [JsonProperty(PropertyName = "availableColor")]
        public string AvailableColor { get; set; }

        /// <summary>
        /// Builds a local image file name from ZoneName. A ZoneName of "B1" gives "B1_zone.png",
        /// and a null ZoneName gives "_zone.png". With no setter, it is ignored on read but written
        /// out as ZoneImg when serialised.
        /// </summary>
        public string ZoneImg { get { return $"{ZoneName}_zone.png"; } }

        [JsonProperty(PropertyName = "CreatorInitial")]
        public string CreatorInitial { get; set; }
        [JsonProperty(PropertyName = "createdBy")]
        public string CreatedBy { get; set; }
        [JsonProperty(PropertyName = "creatorImage")]
        public string CreatorImage { get; set; }

        /// <summary>
        /// The locationValue key is read into an int named MyCarStatus; this class gives its values
        /// no meaning.
        /// </summary>
        [JsonProperty(PropertyName = "locationValue")]
        public int MyCarStatus { get; set; }

        /// <summary>
        /// Versions details
        /// </summary>
        [JsonProperty(PropertyName = "Windows")]
        public AppReleaseNote WindowsReleaseNote { get; set; }

        /// <summary>
        /// Each platform key holds its own AppReleaseNote. Windows and Android are capitalised, ios
        /// is lower case, and any platform that is not sent stays null.
        /// </summary>
        [JsonProperty(PropertyName = "ios")]
        public AppReleaseNote IOSReleaseNote { get; set; }


        [JsonProperty(PropertyName = "Android")]
        public AppReleaseNote AndroidReleaseNote { get; set; }

        //Lockers
        /// <summary>
        /// The lockers current data.
        /// </summary>
        [JsonProperty(PropertyName = "lockerCurrentData")]
        public CurrentData LockerCurrentData { get; set; }

        /// <summary>
        /// Floorwise lockers data.
        /// </summary>
        [JsonProperty(PropertyName = "lockerCurrentFloorWiseData")]
        public List<CurrentFloorWiseData> LockerCurrentFloorWiseData { get; set; }
    }

    /// <summary>
    /// App release note model.
    /// </summary>
    public class AppReleaseNote
    {
        /// <summary>
        /// App version
        /// </summary>
        [JsonProperty(PropertyName = "appVersion")]
        public string AppVersion { get; set; }

        /// <summary>
        /// Release notes arrive as a list of plain strings, one per entry, and stay null when notes
        /// is absent.
        /// </summary>
        [JsonProperty(PropertyName = "notes")]
        public List<string> Notes { get; set; }

        /// <summary>
        /// Welcome message.
        /// </summary>
        [JsonProperty(PropertyName = "welcomeMsg")]
        public string WelcomeMessage { get; set; }
    }
}
