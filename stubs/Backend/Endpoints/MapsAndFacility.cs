// Stand-in for the iBemsServices backend: part 004's maps and facility endpoints (categories, campus buildings, floors, meeting-room status and filters, facilities, people, restrooms) and the floor-occupancy and campus-navigation cards.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace jalvoVan.Backend
{
    public class MapCategory { public int CategoryId; public string CategoryName; }
    public class MapFloor { public int FloorId, BuildingId, FloorNo; public string FloorName, FloorMapImageURL; }
    public class MapRoom { public int RoomId, BuildingId, FloorNo, RoomTypeId, Capacity; public string RoomName, RoomType; }
    public class MapFacility { public int FacilityId, BuildingId, FloorNo, RoomId; public string FacilityName; }
    public class MapRestroom { public int RoomId, FwiRoomId, BuildingId, FloorNo, StatusId; public string Gender, Status, Color, Direction; }
    public class FloorOccupancy { public int FloorId, Percent; }
    public class WayFinding { public int BuildingId; public string Text, Image; }

    public class MapRoomBooking
    {
        public int RoomId; public string Wwid; public DateTime Start, End;
        // Seed only: the booking's start relative to the time the backend starts, and its length.
        public int StartOffsetMinutes, DurationMinutes;
    }

    public partial class Store
    {
        public List<MapCategory> MapCategories = new();
        public List<MapFloor> MapFloors = new();
        public List<MapRoom> MapRooms = new();
        public List<MapRoomBooking> MapRoomBookings = new();
        public List<MapFacility> MapFacilities = new();
        public List<MapRestroom> MapRestrooms = new();
        public List<FloorOccupancy> FloorOccupancy = new();
        public List<WayFinding> WayFinding = new();
        // Seed only: buildings and colleagues that join Buildings and Users.
        public List<Building> MapBuildings = new();
        public List<User> MapColleagues = new();

        public void LoadMapsAndFacility(string path)
        {
            JsonConvert.PopulateObject(File.ReadAllText(path), this, new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace });
            Buildings.AddRange(MapBuildings.Where(b => FindBuilding(b.BuildingId) == null));
            Users.AddRange(MapColleagues.Where(u => FindUser(u.Wwid) == null));
            var now = DateTime.Now.AddSeconds(-DateTime.Now.Second);
            // Seeded bookings stay within today: the app compares a meeting's times of day with the time now.
            DateTime InToday(DateTime time) => time < now.Date ? now.Date : time >= now.Date.AddDays(1) ? now.Date.AddDays(1).AddSeconds(-1) : time;
            foreach (var b in MapRoomBookings.Where(b => b.Start == default))
                (b.Start, b.End) = (InToday(now.AddMinutes(b.StartOffsetMinutes)), InToday(now.AddMinutes(b.StartOffsetMinutes + b.DurationMinutes)));
        }

        public string FloorLabel(int buildingId, int floorNo) => $"{FindBuilding(buildingId)?.BuildingName} / {MapFloors.FirstOrDefault(f => f.BuildingId == buildingId && f.FloorNo == floorNo)?.FloorName ?? "Floor " + floorNo}";

        // Floors are asked for by floor number (floorno) or by the building's floor id (floorId); -111 is "All".
        public IEnumerable<MapRoom> RoomsOn(int buildingId, int floorNo = -111, int floorId = -111) => MapRooms.Where(r => r.BuildingId == buildingId
            && (floorNo == -111 || r.FloorNo == floorNo) && (floorId == -111 || MapFloors.Any(f => f.FloorId == floorId && f.BuildingId == buildingId && f.FloorNo == r.FloorNo)));

        public static bool IsAll(string value) => string.IsNullOrEmpty(value) || value.Equals("all", StringComparison.OrdinalIgnoreCase);

        // The room's status now: booked (2; 5 for a focus room in use) until the current booking ends, else available (1) until the next one.
        public object RoomStatus(MapRoom room, DateTime now)
        {
            const string format = "yyyy-MM-dd HH:mm:ss";
            var bookings = MapRoomBookings.Where(b => b.RoomId == room.RoomId && b.End > now).OrderBy(b => b.Start).ToList();
            var current = bookings.FirstOrDefault(b => b.Start <= now);
            var shown = current ?? bookings.FirstOrDefault();
            int icon = current == null ? 1 : room.RoomTypeId == 3 ? 5 : 2;
            var freeUntil = shown?.Start ?? now.Date.AddDays(1);
            return new
            {
                buildingAndFloorName = FloorLabel(room.BuildingId, room.FloorNo), capacity = room.Capacity, roomFacilityTypeID = room.RoomTypeId,
                displayName = shown == null ? null : FindUser(shown.Wwid)?.DisplayName ?? shown.Wwid, roomId = room.RoomId,
                currentRoomAvailabilityStatusIcon = icon, currentRoomAvailabilityStatus = icon, roomName = room.RoomName, entityName = room.RoomName,
                roomTypeID = room.RoomTypeId, roomType = room.RoomType, floorId = room.FloorNo,
                availabilityTimeInMinutes = current == null ? (int)(freeUntil - now).TotalMinutes : 0,
                availabilityTime = current != null ? "Until " + current.End.ToString("HH:mm") : shown != null ? "Until " + shown.Start.ToString("HH:mm") : "All day",
                statusName = icon == 1 ? "Available" : icon == 5 ? "Occupied" : "Booked",
                currentTime = now.ToString(format), startTime = shown?.Start.ToString(format) ?? "", endTime = shown?.End.ToString(format) ?? ""
            };
        }
    }

    public static class MapsAndFacility
    {
        const string Disp = "/iBemsServices/dispApi/", Api = "/iBemsServices/api/";

        static object Response(object data) => new { response = new { code = 200, message = "Success", data } };

        public static void Map(WebApplication app, Store store)
        {
            store.LoadMapsAndFacility(Path.Combine(AppContext.BaseDirectory, "MapsAndFacility.json"));
            // Home card 5 (floor occupancy): each floor of the building, coloured by how full it is.
            store.CardContent[5] = (user, buildingId) =>
            {
                var floors = store.MapFloors.Where(f => f.BuildingId == buildingId).Join(store.FloorOccupancy, f => f.FloorId, o => o.FloorId, (f, o) => (f.FloorName, o.Percent)).ToList();
                return floors.Count == 0 ? null : JObject.FromObject(new
                {
                    tData = floors.Select(f => new { text1 = f.FloorName, text2 = f.Percent >= 75 ? "#C4262E" : f.Percent >= 50 ? "#FDB813" : "#7AB800", value = f.Percent.ToString() })
                });
            };
            // Home card 15 (campus navigation): the building's way-finding text and image.
            store.CardContent[15] = (user, buildingId) => store.WayFinding.FirstOrDefault(w => w.BuildingId == buildingId) is WayFinding w
                ? JObject.FromObject(new { tData = new[] { new { text = w.Text, imgUrl = w.Image } } })
                : null;

            app.MapGet(Disp + "getBuildingCategory", (int buildingId = 0, string categoryType = null) =>
                Store.Reply(new { data = store.FindBuilding(buildingId) == null ? new List<MapCategory>() : store.MapCategories }));

            // The user's default filter: the asked building, the user's floor there (else its first floor), any room type and capacity.
            app.MapGet(Disp + "getMeetingRoomFilterDetails", (string wwid = null, int buildingId = 0) =>
            {
                var user = store.FindUser(wwid);
                lock (store.Gate)
                {
                    var building = store.FindBuilding(buildingId == 0 ? user?.BuildingId ?? 0 : buildingId);
                    var floors = store.MapFloors.Where(f => f.BuildingId == building?.BuildingId).OrderBy(f => f.FloorNo).ToList();
                    var floor = floors.FirstOrDefault(f => user != null && user.BuildingId == f.BuildingId && user.FloorNo == f.FloorNo) ?? floors.FirstOrDefault();
                    return Store.Reply(Response(floor == null ? new List<object>() : new List<object> { new
                    {
                        floorId = floor.FloorId, buildingName = building.BuildingName, floorMapImageURL = floor.FloorMapImageURL, floorno = floor.FloorNo,
                        floorName = floor.FloorName, roomType = "All", capacity = "All", buildingId = building.BuildingId, campusId = building.CampusId
                    } }));
                }
            });

            app.MapGet(Disp + "campusbuildingList", (int campusId = 0) =>
            {
                lock (store.Gate) return Store.Reply(Response(store.Buildings.Where(b => b.CampusId == campusId).Select(store.BuildingJson).ToList()));
            });

            app.MapGet(Disp + "getFloorMap", (int buildingId = 0, string wwid = null) =>
            {
                var user = store.FindUser(wwid);
                lock (store.Gate) return Store.Reply(new
                {
                    data = store.MapFloors.Where(f => f.BuildingId == buildingId).OrderBy(f => f.FloorNo).Select(f => new
                    {
                        floorno = f.FloorNo, floorName = f.FloorName, isRead = false, f.FloorMapImageURL, floorId = f.FloorId,
                        isDefault = user != null && user.BuildingId == f.BuildingId && user.FloorNo == f.FloorNo
                    }).ToList()
                });
            });

            app.MapGet(Disp + "getRoomTypeBasedOnFloor", (int buildingId = 0, int floorId = -111) =>
            {
                lock (store.Gate) return Store.Reply(Response(store.RoomsOn(buildingId, floorId: floorId).Select(r => r.RoomType).Distinct().OrderBy(t => t).ToList()));
            });

            app.MapGet(Disp + "getCapacityBasedOnFloor", (int buildingId = 0, int floorId = -111, string roomType = null) =>
            {
                lock (store.Gate) return Store.Reply(Response(store.RoomsOn(buildingId, floorId: floorId)
                    .Where(r => Store.IsAll(roomType) || r.RoomType.Equals(roomType, StringComparison.OrdinalIgnoreCase)).Select(r => r.Capacity).Distinct().OrderBy(c => c).ToList()));
            });

            app.MapGet(Disp + "floordetails/getMeetingRoomStatus", (int buildingId = 0, int capacity = -111, string type = null, int floorno = -111) =>
            {
                var now = DateTime.Now;
                lock (store.Gate) return Store.Reply(new
                {
                    floorMap = store.RoomsOn(buildingId, floorno)
                        .Where(r => (capacity == -111 || r.Capacity == capacity) && (Store.IsAll(type) || r.RoomType.Equals(type, StringComparison.OrdinalIgnoreCase)))
                        .OrderBy(r => r.FloorNo).ThenBy(r => r.RoomName).Select(r => store.RoomStatus(r, now)).ToList()
                });
            });

            app.MapGet(Disp + "floordetails/facilities", (int floorno = -111, int buildingId = 0) =>
            {
                lock (store.Gate) return Store.Reply(new
                {
                    facilities = store.MapFacilities.Where(f => f.BuildingId == buildingId && (floorno == -111 || f.FloorNo == floorno))
                        .Select(f => new { floorId = f.FloorNo, facilityId = f.FacilityId, roomId = f.RoomId, facilityName = f.FacilityName }).ToList()
                });
            });

            app.MapGet(Disp + "floordetails/people", (int floorno = -111, int buildingId = 0) =>
            {
                lock (store.Gate) return Store.Reply(new
                {
                    people = store.Users.Where(u => u.BuildingId == buildingId && (floorno == -111 || u.FloorNo == floorno)).Select(u => new
                    {
                        roomId = 0, floorId = u.FloorNo.ToString(), buildingName = store.FindBuilding(u.BuildingId)?.BuildingName, deskDisplayName = u.WorkSpaceName,
                        displayName = u.DisplayName, imageURL = u.UserImage, floorDisplayName = store.FloorLabel(u.BuildingId, u.FloorNo), deskNumber = u.CubicNumber,
                        currentLocation = store.FloorLabel(u.BuildingId, u.FloorNo)
                    }).ToList()
                });
            });

            app.MapGet(Api + "getRestroomStatusForMobileApp", (int buildingId = 0, int floorId = -111) =>
            {
                lock (store.Gate)
                {
                    var floor = store.MapFloors.FirstOrDefault(f => f.FloorId == floorId && f.BuildingId == buildingId);
                    return Store.Reply(new
                    {
                        code = 200, message = "Success",
                        data = store.MapRestrooms.Where(r => r.BuildingId == buildingId && r.FloorNo == floor?.FloorNo).Select(r => new
                        {
                            buildingName = store.FindBuilding(buildingId)?.BuildingName, gender = r.Gender, color = r.Color, roomEntityId = r.RoomId, floorNo = r.FloorNo,
                            floorEntityId = floor.FloorId, floorName = floor.FloorName, roomId = r.RoomId, status = r.Status, statusId = r.StatusId,
                            direction = r.Direction, toiletRoomId = r.RoomId, toiletFWIRoomId = r.FwiRoomId
                        }).ToList()
                    });
                }
            });
        }
    }
}
