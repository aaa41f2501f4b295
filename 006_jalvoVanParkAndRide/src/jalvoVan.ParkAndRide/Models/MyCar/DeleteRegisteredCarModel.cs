/*
 * Pairs the userParkingId of a car to delete with the server's reply under "response". The reply's
 * data list is typed List<object>, so each entry is kept as Newtonsoft reads an untyped value.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace jalvoVan.ParkAndRide.Models.MyCar
{
    public class DeleteRegisteredCarModel
    {
        [JsonProperty(PropertyName = "userParkingId")]
        public int UserParkingId { get; set; }

        [JsonProperty(PropertyName = "response")]
        public ResponseOfDeleteCar responseOfDelete { get; set; }
    }

    public class ResponseOfDeleteCar
    {
        [JsonProperty(PropertyName = "code")]
        public int Code { get; set; }

        [JsonProperty(PropertyName = "data")]
        public List<object> Data { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
    }
}
