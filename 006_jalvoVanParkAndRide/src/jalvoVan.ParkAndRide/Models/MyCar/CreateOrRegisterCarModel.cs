/*
 * Carries a car registration as JSON: register id, wwid, lprNo, car type, make and model, whether
 * an image exists, and a notify status. The server's reply comes back nested under "response".
 */
using Newtonsoft.Json;

namespace jalvoVan.ParkAndRide.Models.MyCar
{
    public class CreateOrRegisterCarModel
    {
        [JsonProperty(PropertyName = "registerId")]

        public int RegisterId { get; set; }

        [JsonProperty(PropertyName = "wwid")]
        public string Wwid { get; set; }

        [JsonProperty(PropertyName = "lprNo")]
        public string LprNo { get; set; }

        [JsonProperty(PropertyName = "imageExists")]
        public bool ImageExists { get; set; }

        /// <summary>
        /// An int status, stored as sent, with no meaning set by this class.
        /// </summary>
        [JsonProperty(PropertyName = "notifyStatus")]
        public int NotifyStatus { get; set; }

        [JsonProperty(PropertyName = "carType")]
        public string CarType { get; set; }

        [JsonProperty(PropertyName = "carMake")]
        public string CarMake { get; set; }

        [JsonProperty(PropertyName = "carModel")]
        public string CarModel { get; set; }

        /// <summary>
        /// The reply's code and message arrive inside this nested object, not at the top level.
        /// </summary>
        [JsonProperty(PropertyName = "response")]
        public Response ResponseObject { get; set; }
    }

    public class Response
    {
        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
    }
}
