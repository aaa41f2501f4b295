/*
 * Holds JSON shapes for locker occupancy figures, read with Newtonsoft.Json. CurrentData carries
 * counts and percentages for a floor or building, while CurrentFloorWiseData forms a tree in which
 * each node lists its child zones in ZoneData.
 */
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using Prism.Mvvm;

namespace jalvoVan.Bulletin.Lockers.Models
{
    /// <summary>
    /// Percentages are whole numbers, and IsEmployeeFloor is kept as a string rather than a
    /// boolean.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class CurrentData
    {
        [JsonProperty(PropertyName = "totalLockerCount")]
        public int TotalLockerCount { get; set; }
        [JsonProperty(PropertyName = "conflictLockers")]
        public int ConflictLockers { get; set; }
        [JsonProperty(PropertyName = "conflictLockersPercentage")]
        public int ConflictLockersPercentage { get; set; }
        [JsonProperty(PropertyName = "occupiedLockerPercentage")]
        public int OccupiedLockerPercentage { get; set; }
        [JsonProperty(PropertyName = "availableLockerCount")]
        public int AvailableLockerCount { get; set; }
        [JsonProperty(PropertyName = "occupiedLockerCount")]
        public int OccupiedLockerCount { get; set; }
        /// <summary>
        /// The JSON key is availableLockerPercentage; the property name differs from it in
        /// spelling.
        /// </summary>
        [JsonProperty(PropertyName = "availableLockerPercentage")]
        public int AvaliableLockerPercentage { get; set; }
        [JsonProperty(PropertyName = "employeeFloorID")]
        public int EmployeeFloorID { get; set; }
        [JsonProperty(PropertyName = "employeeFloorEntityID")]
        public int EmployeeFloorEntityID { get; set; }
        [JsonProperty(PropertyName = "buildingEntityId")]
        public int BuildingEntityID { get; set; }
        [JsonProperty(PropertyName = "employeeFloor")]
        public string EmployeeFloor { get; set; }
        [JsonProperty(PropertyName = "isEmployeeFloor")]
        public string IsEmployeeFloor { get; set; }
        /// <summary>
        /// The JSON key lockerTitle fills LockerAvailabilityDesc.
        /// </summary>
        [JsonProperty(PropertyName = "lockerTitle")]
        public string LockerAvailabilityDesc { get; set; }

        [JsonProperty(PropertyName = "alarmedLockersPercentage")]
        public int AlarmedLockersPercentage { get; set; }
        /// <summary>
        /// These two keys begin with a capital N, unlike the other keys in this type.
        /// </summary>
        [JsonProperty(PropertyName = "NotReachableLockers")]
        public int NotReachableLockers { get; set; }
        [JsonProperty(PropertyName = "NotReachableLockersPercentage")]
        public int NotReachableLockersPercentage { get; set; }
        [JsonProperty(PropertyName = "alarmedLockers")]
        public int AlarmedLockers { get; set; }
        /// <summary>
        /// Color is a raw string from the JSON, and nothing here parses it.
        /// </summary>
        [JsonProperty(PropertyName = "color")]
        public string Color { get; set; }
    }

    /// <summary>
    /// Inherits BindableBase, but its auto-properties raise no change notifications, so bound views
    /// see only the values present when they bind.
    /// </summary>
    public class CurrentFloorWiseData : BindableBase
    {
        [JsonProperty(PropertyName = "freeLockerCount")]
        public int FreeLockerCount { get; set; }
        /// <summary>
        /// Nodes of this same type can nest to any depth; the list stays null when the key is
        /// absent.
        /// </summary>
        [JsonProperty(PropertyName = "zonedata")]
        public System.Collections.Generic.List<CurrentFloorWiseData> ZoneData { get; set; }
        [JsonProperty(PropertyName = "color")]
        public string Color { get; set; }
        [JsonProperty(PropertyName = "totalLockerCount")]
        public int TotalLockerCount { get; set; }
        [JsonProperty(PropertyName = "freeLockerPercentage")]
        public int FreeLockerPercentage { get; set; }
        [JsonProperty(PropertyName = "entity")]
        public string Entity { get; set; }
        [JsonProperty(PropertyName = "entityID")]
        public int EntityID { get; set; }
    }
}
