/*
 * Data classes that Newtonsoft.Json fills from the free-locker response. The response is a flat
 * envelope of code and message, and its data holds the current locker figures plus a list of
 * per-floor entries, each mapped to its JSON key by JsonProperty.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using Newtonsoft.Json;

namespace jalvoVan.Bulletin.Lockers.Models
{
    [ExcludeFromCodeCoverage]
    public class FreeLockerResponse
    {
        [JsonProperty(PropertyName = "code")]
        public Int32 Code { get; set; }

        [JsonProperty(PropertyName = "data")]
        public FreeLockerMeta Data { get; set; }

        [JsonProperty(PropertyName = "message")]
        public String Message { get; set; }

        public FreeLockerResponse()
        {
        }
    }

    [ExcludeFromCodeCoverage]
    public class FreeLockerMeta
    {
        [JsonProperty(PropertyName = "lockerCurrentData")]
        public CurrentData LockerCurrentData { get; set; }

        [JsonProperty(PropertyName = "lockerCurrentFloorWiseData")]
        public List<CurrentFloorWiseData> LockerCurrentFloorWiseData { get; set; }

        public FreeLockerMeta()
        {
        }
    }
}
