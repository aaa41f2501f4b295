// Stand-in for the iBemsServices backend: part 006's commute (home location, today's routes, suggested rides, saved routes), desk control
// (favourite and default desks, A/C and light levels, floors/workspaces/desks) and my-car endpoints, plus the OpenWeatherMap daily forecast
// and the Google Places autocomplete/details answers that the app reaches through its base-address settings; the my-car, commute, traffic and parking cards.
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace jalvoVan.Backend
{
    public class CommuteMode { public int Id; public string Name, StepMode; public double SpeedKmh, WalkMinutes; public List<string> Lines = new(); }
    public class CommutePoint { public int Id; public string Name, LocationName, Address, Country; public double Latitude, Longitude; }
    public class GooglePlace { public string PlaceId, Name, FormattedAddress, Country; public double Lat, Lng; public JArray AddressComponents = new(); }
    public class WeatherCity { public long Id, Population; public string Name, Country, SunriseUtc, SunsetUtc; public double Lat, Lon; public int Timezone; public List<JObject> Days = new(); }
    public class DeskConfigSeed { public bool BrightnessEnable, ColorEnable; }

    // A floor, workspace or desk of a building; desks carry their A/C and light levels and the desks whose lights follow them.
    public class DeskEntity
    {
        public int EntityId, ParentId, BuildingId, FloorNo;
        public string EntityType, EntityName, AcLevel, LightLevel, LightColorLevel, FixtureName, FixtureId, PoleId, PoleFloorId, EwcPointTableName, EnlightedPointTableName;
        public bool ExtendedEnabled;
        public List<int> ExtendedDeskIds = new();
    }

    public class DeskFavourite { public int DeskLocationMapId, BuildingId, DeskEntityId; public string EmailId, Wwid; public bool IsDefault; }
    public class Car { public int RegisterId, NotifyStatus; public string Wwid, LprNo, CarType, CarMake, CarModel, Photo; }
    public class ParkedCar { public string LprNo, FloorName, ZoneName; public int SlotNumber; }
    public class ParkingFloor { public int BuildingId, TotalSlots, FreeSlots; public string FloorName; }
    public class CityTraffic { public int BuildingId, DelayMinutes; public string City; }

    public partial class Store
    {
        public List<CommuteMode> CommuteModes = new();
        public List<CommutePoint> CommuteOffices = new();
        public Dictionary<string, CommutePoint> CommuteHomes = new(StringComparer.OrdinalIgnoreCase);
        public List<JObject> CommuteSettings = new();
        public List<GooglePlace> GooglePlaces = new();
        public List<WeatherCity> WeatherCities = new();
        public Dictionary<int, DeskConfigSeed> DeskConfigs = new();
        public List<DeskEntity> DeskEntities = new();
        public List<DeskFavourite> DeskFavourites = new();
        public List<Car> Cars = new();
        public Dictionary<string, byte[]> CarPhotos = new(StringComparer.OrdinalIgnoreCase);
        public List<ParkedCar> ParkedCars = new();
        public List<ParkingFloor> ParkingFloors = new();
        public List<CityTraffic> CityTraffic = new();
        [JsonIgnore] int parkAndRide2NextId = 1;

        public void LoadParkAndRide2(string path)
        {
            JsonConvert.PopulateObject(File.ReadAllText(path), this, new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace });
            parkAndRide2NextId = new[] { CommuteSettings.Select(s => s.Int("id")), CommuteHomes.Values.Select(h => h.Id), DeskFavourites.Select(f => f.DeskLocationMapId), Cars.Select(c => c.RegisterId) }
                .SelectMany(ids => ids).DefaultIfEmpty(0).Max() + 1;
        }

        public int ParkAndRide2NextId() => parkAndRide2NextId++;
    }

    public static class ParkAndRide2
    {
        const string Api = "/iBemsServices/api/";
        static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;
        static readonly string[] DayFields = { "daySundayActive", "dayMondayActive", "dayTuesdayActive", "dayWednesdayActive", "dayThursdayActive", "dayFridayActive", "daySaturdayActive" };
        static readonly string[] TimeFormats = { "hh:mm:ss tt", "h:mm:ss tt", "hh:mm tt", "h:mm tt", "HH:mm:ss", "HH:mm", "H:mm" };

        // The app's models name their JSON keys exactly (e.g. "ACLevel", "CommuteTolabel"), so replies keep the names as written.
        static IResult Json(object value) => Results.Content(JsonConvert.SerializeObject(value), "application/json");
        static IResult Status(int code, string message) => Json(new { code, message });
        static IResult Ok() => Status(200, "Success");

        static bool FromOffice(string label) => label != null && label.IndexOf("office", StringComparison.OrdinalIgnoreCase) >= 0;
        static TimeSpan? ParseTime(string value) => DateTime.TryParseExact(value?.Trim(), TimeFormats, Invariant, DateTimeStyles.None, out var t) ? t.TimeOfDay : null;
        static DateTime Now(string currentTime) => DateTime.TryParse(currentTime, Invariant, DateTimeStyles.None, out var t) ? t : DateTime.Now;
        static string Clock(TimeSpan t) => DateTime.Today.Add(t).ToString("hh:mm tt", Invariant);
        static string Digits(string lpr) => new string((lpr ?? "").Where(char.IsDigit).ToArray());

        static double Km(double lat1, double lon1, double lat2, double lon2)
        {
            double Rad(double d) => d * Math.PI / 180;
            var a = Math.Pow(Math.Sin(Rad(lat2 - lat1) / 2), 2) + Math.Cos(Rad(lat1)) * Math.Cos(Rad(lat2)) * Math.Pow(Math.Sin(Rad(lon2 - lon1) / 2), 2);
            return 6371 * 2 * Math.Asin(Math.Sqrt(a));
        }

        // A route by one mode over the road distance (1.3 x the straight line): walk to the stop, ride (the line picked by distance), walk on.
        static (int Minutes, double Km, object[] Steps) Route(CommuteMode mode, CommutePoint from, CommutePoint to)
        {
            var km = Km(from.Latitude, from.Longitude, to.Latitude, to.Longitude) * 1.3;
            var ride = Math.Max(1, (int)Math.Ceiling(km / mode.SpeedKmh * 60));
            var walk = (int)mode.WalkMinutes;
            var line = mode.Lines.Count == 0 ? "" : mode.Lines[(int)km % mode.Lines.Count];
            object Step(string stepMode, int minutes, string vehicle) => new { vehicleNo = vehicle, stepModeIcon = stepMode, stepDuration = $"{minutes} min", stepMode };
            var steps = walk > 0 ? new[] { Step("walk", walk, ""), Step(mode.StepMode, ride, line), Step("walk", walk, "") } : new[] { Step(mode.StepMode, ride, line) };
            return (ride + 2 * walk, km, steps);
        }

        // One leg of a saved route: its way, the route by the route's mode, and the departure (an "Arrive" time departs the route's minutes earlier).
        static (string FromLabel, string ToLabel, string Type, TimeSpan Time, TimeSpan Depart, int Minutes, double Km, object[] Steps) Leg(JObject s, CommuteMode mode, CommutePoint home, CommutePoint office, bool fromOffice)
        {
            var (minutes, km, steps) = fromOffice ? Route(mode, office, home) : Route(mode, home, office);
            var type = s.Str(fromOffice ? "fromOfficeCommuteType" : "fromHomeCommuteType") ?? "Depart";
            var time = ParseTime(s.Str(fromOffice ? "fromOfficeCommuteTime" : "fromHomeCommuteTime")) ?? TimeSpan.FromHours(fromOffice ? 17 : 8);
            var depart = type.StartsWith("Arriv", StringComparison.OrdinalIgnoreCase) ? time - TimeSpan.FromMinutes(minutes) : time;
            var (fromLabel, toLabel) = fromOffice ? ("Office", home.LocationName) : (home.LocationName, "Office");
            return (fromLabel, toLabel, type, time, depart, minutes, km, steps);
        }

        static CommutePoint Office(Store store, int officeId) => store.CommuteOffices.FirstOrDefault(o => o.Id == officeId);
        static CommutePoint Home(Store store, string wwid) => wwid != null && store.CommuteHomes.TryGetValue(wwid, out var h) ? h : null;

        // A commute end: the office, a Google place the user picked, or the user's home.
        static CommutePoint Point(Store store, string label, string placeId, string wwid, int officeId)
        {
            if (FromOffice(label)) return Office(store, officeId);
            if (!string.IsNullOrEmpty(placeId))
                return store.GooglePlaces.Where(p => p.PlaceId == placeId).Select(p => new CommutePoint { Name = p.FormattedAddress, Latitude = p.Lat, Longitude = p.Lng }).FirstOrDefault();
            return Home(store, wwid);
        }

        public static void Map(WebApplication app, Store store)
        {
            store.LoadParkAndRide2(Path.Combine(AppContext.BaseDirectory, "ParkAndRide2.json"));
            MapCards(app, store);
            MapCommute(app, store);
            MapDesks(app, store);
            MapCars(app, store);
            MapThirdParty(app, store);
        }

        static void MapCards(WebApplication app, Store store)
        {
            // Home card 7 (my car): the user's car, parked (1, with its place) or not (0); no car registered: -1.
            store.CardContent[7] = (user, buildingId) =>
            {
                ParkedCar ParkedOf(Car c) => store.ParkedCars.FirstOrDefault(p => Digits(p.LprNo) == Digits(c.LprNo));
                var car = store.Cars.Where(c => c.Wwid == user.Wwid).OrderBy(c => ParkedOf(c) == null ? 1 : 0).FirstOrDefault();
                var parked = car == null ? null : ParkedOf(car);
                return JObject.FromObject(new
                {
                    tData = new[] { new
                    {
                        locationValue = car == null ? -1 : parked == null ? 0 : 1, lprNo = car?.LprNo, spotName = parked?.SlotNumber.ToString(), zoneName = parked?.ZoneName, floorName = parked?.FloorName,
                        carImageUrl = string.IsNullOrEmpty(car?.Photo) ? "" : Program.BaseAddress(app) + "iBemsServices/carImages/" + car.Photo
                    } }
                });
            };

            // Home card 10 (today's commute): the user's first saved route for today, the leg ahead (a round trip: to the office until noon, then home).
            store.CardContent[10] = (user, buildingId) =>
            {
                var now = DateTime.Now;
                var home = Home(store, user.Wwid);
                var s = home == null ? null : store.CommuteSettings.FirstOrDefault(x => x.Str("wwid") == user.Wwid && x.Int(DayFields[(int)now.DayOfWeek]) == 1);
                var mode = s == null ? null : store.CommuteModes.FirstOrDefault(m => m.Id == s.Int("commuteModeId"));
                var office = s == null ? null : Office(store, s.Int("officeLocationId")) ?? Office(store, store.FindBuilding(buildingId)?.CarpoolOfficeLocationId ?? 0);
                if (mode == null || office == null) return null;
                var leg = Leg(s, mode, home, office, s.Int("isRoundTripOpted") == 1 ? now.Hour >= 12 : FromOffice(s.Str("commuteFromLabel")));
                return JObject.FromObject(new { tData = new[] { new { text = $"Leave {leg.FromLabel} at {Clock(leg.Depart)}, {leg.Minutes} min to {leg.ToLabel}", commuteType = mode.Name } } });
            };

            // Home card 6 (traffic by city): the building's office on the map and the traffic from each city, coloured by its delay.
            store.CardContent[6] = (user, buildingId) =>
            {
                var office = Office(store, store.FindBuilding(buildingId)?.CarpoolOfficeLocationId ?? 0);
                var cities = store.CityTraffic.Where(t => t.BuildingId == buildingId).ToList();
                return office == null || cities.Count == 0 ? null : new JObject
                {
                    ["co-ordinate"] = office.Latitude.ToString(Invariant) + "," + office.Longitude.ToString(Invariant),
                    ["tData"] = JArray.FromObject(cities.Select(c => new { text1 = c.City, text2 = c.DelayMinutes >= 20 ? "#C4262E" : c.DelayMinutes >= 10 ? "#FDB813" : "#7AB800" }))
                };
            };

            // Home card 11 (parking availability): each parking floor of the building with its free share and total slots.
            store.CardContent[11] = (user, buildingId) =>
            {
                var floors = store.ParkingFloors.Where(f => f.BuildingId == buildingId && f.TotalSlots > 0).ToList();
                return floors.Count == 0 ? null : JObject.FromObject(new
                {
                    tData = floors.Select(f => (Floor: f, Percent: f.FreeSlots * 100 / f.TotalSlots)).Select(x => new
                    {
                        floorName = x.Floor.FloorName, percentageAvail = x.Percent, availableColor = x.Percent > 50 ? "#7AB800" : x.Percent > 20 ? "#FDB813" : "#C4262E", totalSlot = x.Floor.TotalSlots
                    })
                });
            };
        }

        static void MapCommute(WebApplication app, Store store)
        {
            app.MapGet(Api + "getCommuteUserTravelModes", () =>
            {
                lock (store.Gate) return Json(new { code = 200, message = "Success", data = store.CommuteModes.Select(m => new { name = m.Name, id = m.Id }) });
            });

            app.MapGet(Api + "getCommuteUserHomeLocation", (string wwid = null) =>
            {
                lock (store.Gate)
                {
                    var h = Home(store, wwid);
                    var data = h == null ? new object[0] : new object[] { new { id = h.Id, locationName = h.LocationName, address = h.Address, latitude = h.Latitude.ToString(Invariant), longitude = h.Longitude.ToString(Invariant) } };
                    return Json(new { code = 200, message = "Success", data });
                }
            });

            app.MapPost(Api + "saveUserHomeLocation", async (HttpRequest request) =>
            {
                var body = await Store.Body(request);
                var wwid = body.Str("wwid");
                if (!double.TryParse(body.Str("latitude"), NumberStyles.Float, Invariant, out var lat) || !double.TryParse(body.Str("longitude"), NumberStyles.Float, Invariant, out var lng)
                    || string.IsNullOrWhiteSpace(body.Str("locationName")))
                    return Status(400, "Location name and coordinates are required");
                lock (store.Gate)
                {
                    if (store.FindUser(wwid) == null) return Status(400, "Unknown user");
                    var id = Home(store, wwid)?.Id ?? store.ParkAndRide2NextId();
                    store.CommuteHomes[wwid] = new CommutePoint { Id = id, LocationName = body.Str("locationName"), Address = body.Str("address") ?? "", Country = body.Str("country"), Latitude = lat, Longitude = lng };
                }
                return Ok();
            });

            // Today's cards: the user's saved routes active on this weekday that go the asked way (a round trip goes both ways).
            app.MapPost(Api + "getCommuteUserTravelData", async (HttpRequest request, string currentTime = null) =>
            {
                var body = await Store.Body(request);
                var wwid = body.Str("wwid");
                var fromOffice = FromOffice(body.Str("commuteFrom"));
                var day = Now(currentTime).DayOfWeek;
                lock (store.Gate)
                {
                    var home = Home(store, wwid);
                    if (home == null) return Status(400, "No home location");
                    var cards = new List<object>();
                    foreach (var s in store.CommuteSettings.Where(s => s.Str("wwid") == wwid && s.Int(DayFields[(int)day]) == 1
                                 && (s.Int("isRoundTripOpted") == 1 || FromOffice(s.Str("commuteFromLabel")) == fromOffice)))
                    {
                        var mode = store.CommuteModes.FirstOrDefault(m => m.Id == s.Int("commuteModeId"));
                        var office = Office(store, s.Int("officeLocationId")) ?? Office(store, body.Int("officeLocationId"));
                        if (mode == null || office == null) continue;
                        var (fromLabel, toLabel, type, time, depart, minutes, km, steps) = Leg(s, mode, home, office, fromOffice);
                        cards.Add(new
                        {
                            CommuteTolabel = toLabel, CommuteFromlabel = fromLabel, subTitle = $"{type} {Clock(time)}", commuteModeId = mode.Id, commuteModeName = mode.Name,
                            generalInfo = $"{km.ToString("0.0", Invariant)} km", title = s.Str("title"), travelTime = $"{minutes} min",
                            data = new[] { new { travelDuration = $"{minutes} min", travelDetails = steps, travelTimeInfo = $"{Clock(depart)} - {Clock(depart + TimeSpan.FromMinutes(minutes))}", leaveFrominfo = $"Leave {fromLabel} at {Clock(depart)}" } }
                        });
                    }
                    return Json(new { code = 200, message = "Success", data = cards });
                }
            });

            // One suggestion per travel mode between the two ends, leaving at the asked date and time.
            app.MapPost(Api + "getSuggestedRides", async (HttpRequest request) =>
            {
                var body = await Store.Body(request);
                var wwid = body.Str("wwid");
                var leave = DateTime.TryParse(body.Str("travelDate"), Invariant, DateTimeStyles.None, out var t) ? t : DateTime.Now;
                lock (store.Gate)
                {
                    var from = Point(store, body.Str("commuteFrom"), body.Str("fromPlaceId"), wwid, body.Int("officeLocationId"));
                    var to = Point(store, body.Str("commuteTo"), body.Str("toPlaceId"), wwid, body.Int("officeLocationId"));
                    if (from == null || to == null) return Status(400, "Unknown location");
                    var rides = store.CommuteModes.Select(m => (Mode: m, Route: Route(m, from, to))).OrderBy(r => r.Route.Minutes).Select(r => new
                    {
                        timeInfo = $"{leave.ToString("hh:mm tt", Invariant)} - {leave.AddMinutes(r.Route.Minutes).ToString("hh:mm tt", Invariant)}",
                        commuteModeId = r.Mode.Id, travelDuration = $"{r.Route.Minutes} min", travelDurationInMin = r.Route.Minutes.ToString(Invariant), travelDetails = r.Route.Steps,
                        generalInfo = $"{r.Route.Km.ToString("0.0", Invariant)} km", title = r.Mode.Lines.Count == 0 ? r.Mode.Name : $"{r.Mode.Name} {r.Mode.Lines[(int)r.Route.Km % r.Mode.Lines.Count]}",
                        commuteModeName = r.Mode.Name
                    });
                    return Json(new { code = 200, message = "Success", data = rides.ToList() });
                }
            });

            app.MapGet(Api + "getCommuteUserSettingsListByWwid/{wwid}", (string wwid) =>
            {
                lock (store.Gate)
                    return Json(new { code = 200, message = "Success", data = store.CommuteSettings.Where(s => s.Str("wwid") == wwid).Select(s => Decorate(store, s)).ToList() });
            });

            app.MapPost(Api + "saveUserCommuteSettings", async (HttpRequest request) =>
            {
                var body = await Store.Body(request);
                var wwid = body.Str("wwid");
                lock (store.Gate)
                {
                    if (store.FindUser(wwid) == null) return Status(400, "Unknown user");
                    if (string.IsNullOrWhiteSpace(body.Str("title"))) return Status(400, "Title is required");
                    if (store.CommuteModes.All(m => m.Id != body.Int("commuteModeId"))) return Status(400, "Unknown travel mode");
                    if (!DayFields.Any(f => body.Int(f) == 1)) return Status(400, "Choose at least one day");
                    var id = body.Int("id");
                    var existing = id > 0 ? store.CommuteSettings.FirstOrDefault(s => s.Int("id") == id && s.Str("wwid") == wwid) : null;
                    if (id > 0 && existing == null) return Status(400, "Unknown route");
                    if (store.CommuteSettings.Any(s => s != existing && s.Str("wwid") == wwid && string.Equals(s.Str("title"), body.Str("title"), StringComparison.OrdinalIgnoreCase)))
                        return Status(409, "Data exists");
                    var setting = (JObject)body.DeepClone();
                    foreach (var transient in new[] { "code", "message", "data", "currentTime" }) setting.Remove(transient);
                    setting["id"] = existing?.Int("id") ?? store.ParkAndRide2NextId();
                    setting["commuteModeName"] = store.CommuteModes.First(m => m.Id == body.Int("commuteModeId")).Name;
                    if (existing != null) store.CommuteSettings[store.CommuteSettings.IndexOf(existing)] = setting; else store.CommuteSettings.Add(setting);
                }
                return Ok();
            });

            app.MapPost(Api + "deleteCommuteUserSetting", async (HttpRequest request) =>
            {
                var body = await Store.Body(request);
                var wwid = request.Headers["wwid"].ToString();
                lock (store.Gate)
                {
                    var setting = store.CommuteSettings.FirstOrDefault(s => s.Int("id") == body.Int("commuteSettingId") && (wwid == "" || s.Str("wwid") == wwid));
                    if (setting == null) return Status(400, "Unknown route");
                    store.CommuteSettings.Remove(setting);
                }
                return Ok();
            });
        }

        static JObject Decorate(Store store, JObject setting)
        {
            var copy = (JObject)setting.DeepClone();
            copy["officeLocationName"] = Office(store, setting.Int("officeLocationId"))?.Name ?? "";
            copy["homeLocationName"] = Home(store, setting.Str("wwid"))?.LocationName ?? setting.Str("homeLocationName");
            return copy;
        }

        static void MapDesks(WebApplication app, Store store)
        {
            // The user's allocated desk (deskLocationMapId 0) and favourites in the building; the default is the flagged favourite, else the allocated desk.
            app.MapGet(Api + "getExtendedDeskLocationDetailsForEWC", (string emailId = null, int buildingId = 0) =>
            {
                lock (store.Gate)
                {
                    var user = store.FindUser(emailId);
                    if (user == null) return Json(new { data = new object[0], config = Config(store, buildingId) });
                    var favourites = Favourites(store, user, buildingId);
                    var allocated = Desk(store, buildingId, user.CubicNumber, null);
                    var desks = new List<object>();
                    if (allocated != null) desks.Add(DeskJson(store, allocated, 0, !favourites.Any(f => f.IsDefault), user));
                    desks.AddRange(favourites.Select(f => DeskJson(store, store.DeskEntities.First(d => d.EntityId == f.DeskEntityId), f.DeskLocationMapId, f.IsDefault, user)));
                    return Json(new { data = desks, config = Config(store, buildingId) });
                }
            });

            app.MapPost(Api + "v2/changeTemperatureForEWC", async (HttpRequest request) => Change(store, await Store.Body(request), "ACLevel", 16, 30, "A/C temperature", "°C"));
            app.MapPost(Api + "v2/changeLighteLevelForEWC", async (HttpRequest request) => Change(store, await Store.Body(request), "LightLevel", 0, 100, "light level", "%"));
            app.MapPost(Api + "v2/changeLighteColorLevelForEWC", async (HttpRequest request) => Change(store, await Store.Body(request), "LightColorLevel", 2600, 4500, "light colour", "K"));

            app.MapGet(Api + "getWorkspaceEntityDetails", (HttpRequest request) =>
            {
                int.TryParse(request.Headers["buildingId"].ToString(), out var buildingId);
                lock (store.Gate)
                    return Json(new { data = store.DeskEntities.Where(e => e.EntityType == "floor" && e.BuildingId == buildingId).Select(e => new { entityName = e.EntityName, entityId = e.EntityId }).ToList() });
            });

            app.MapGet(Api + "getWorkspaceByEntityType", (int entityId = 0, string entityType = null) =>
            {
                lock (store.Gate)
                    return Json(new { data = store.DeskEntities.Where(e => e.ParentId == entityId && string.Equals(e.EntityType, entityType, StringComparison.OrdinalIgnoreCase)).Select(e => new { entityName = e.EntityName, entityId = e.EntityId }).ToList() });
            });

            // Add a favourite (deskLocationMapId -1) or move an existing one to another desk; at most three per building (code 400).
            app.MapPost(Api + "saveFavoriteDeskLocation", async (HttpRequest request) =>
            {
                var body = await Store.Body(request);
                var buildingId = body.Int("buildingId");
                lock (store.Gate)
                {
                    var user = store.FindUser(body.Str("emailId")) ?? store.FindUser(body.Str("wwid"));
                    if (user == null) return Status(401, "Unknown user");
                    var desk = Desk(store, buildingId, body.Str("cubicNumber"), body.Str("workspaceName"));
                    if (desk == null) return Status(404, "Unknown desk");
                    if (string.Equals(desk.EntityName, user.CubicNumber, StringComparison.OrdinalIgnoreCase)) return Status(409, "This is your allocated desk");
                    var favourites = Favourites(store, user, buildingId);
                    if (favourites.Any(f => f.DeskEntityId == desk.EntityId)) return Status(409, "Desk is already a favourite");
                    var mapId = body.Int("deskLocationMapId");
                    var existing = favourites.FirstOrDefault(f => f.DeskLocationMapId == mapId);
                    if (mapId > 0 && existing == null) return Status(404, "Unknown favourite");
                    if (existing == null && favourites.Count >= 3) return Status(400, "Already three favourite desks");
                    if (existing != null) existing.DeskEntityId = desk.EntityId;
                    else store.DeskFavourites.Add(existing = new DeskFavourite { DeskLocationMapId = store.ParkAndRide2NextId(), BuildingId = buildingId, DeskEntityId = desk.EntityId, EmailId = user.EmailId, Wwid = user.Wwid });
                    return Json(new { code = 200, message = "Success", data = new { deskLocationMapId = existing.DeskLocationMapId } });
                }
            });

            app.MapPost(Api + "deleteFavoriteDeskLocation", async (HttpRequest request) =>
            {
                var body = await Store.Body(request);
                lock (store.Gate)
                    return store.DeskFavourites.RemoveAll(f => f.DeskLocationMapId == body.Int("deskLocationMapId")) == 0 ? Status(404, "Unknown favourite") : Ok();
            });

            // The default desk: a favourite's id, or 0 for the allocated desk.
            app.MapPost(Api + "updateDefaultDeskLocation", async (HttpRequest request) =>
            {
                var body = await Store.Body(request);
                var buildingId = body.Int("buildingId");
                var mapId = body.Int("deskLocationMapId");
                lock (store.Gate)
                {
                    var user = store.FindUser(body.Str("emailId"));
                    if (user == null) return Status(401, "Unknown user");
                    var favourites = Favourites(store, user, buildingId);
                    if (mapId == 0 ? Desk(store, buildingId, user.CubicNumber, null) == null : favourites.All(f => f.DeskLocationMapId != mapId)) return Status(404, "Unknown desk");
                    favourites.ForEach(f => f.IsDefault = f.DeskLocationMapId == mapId);
                }
                return Ok();
            });
        }

        static object Config(Store store, int buildingId) => store.DeskConfigs.TryGetValue(buildingId, out var c) ? new { brightnessEnable = c.BrightnessEnable, colorEnable = c.ColorEnable } : new { brightnessEnable = false, colorEnable = false };
        static List<DeskFavourite> Favourites(Store store, User user, int buildingId) =>
            store.DeskFavourites.Where(f => f.BuildingId == buildingId && string.Equals(f.EmailId, user.EmailId, StringComparison.OrdinalIgnoreCase)).ToList();
        static DeskEntity Parent(Store store, DeskEntity e) => store.DeskEntities.FirstOrDefault(p => p.EntityId == e.ParentId);

        static DeskEntity Desk(Store store, int buildingId, string cubicNumber, string workspaceName) => store.DeskEntities.FirstOrDefault(d => d.EntityType == "desk" && d.BuildingId == buildingId
            && string.Equals(d.EntityName, cubicNumber, StringComparison.OrdinalIgnoreCase) && (string.IsNullOrEmpty(workspaceName) || string.Equals(Parent(store, d)?.EntityName, workspaceName, StringComparison.OrdinalIgnoreCase)));

        static object DeskJson(Store store, DeskEntity d, int mapId, bool isDefault, User user)
        {
            var workspace = Parent(store, d);
            var floor = workspace == null ? null : Parent(store, workspace);
            return new
            {
                poleFloorId = d.PoleFloorId, cubicNumber = d.EntityName, ewcPointTableName = d.EwcPointTableName, deskLocationMapId = mapId, entityId = floor?.EntityId ?? 0,
                ACLevel = d.AcLevel ?? "", LightColorLevel = d.LightColorLevel ?? "", wwid = user.Wwid, FixtureName = d.FixtureName, FixtureId = d.FixtureId, isDefault = isDefault ? 1 : 0,
                deskDisplayValue = $"{floor?.EntityName} {workspace?.EntityName} {d.EntityName}".Trim(),
                extendedWorkspaceDeskDetails = d.ExtendedDeskIds.Select(id => store.DeskEntities.FirstOrDefault(x => x.EntityId == id)).Where(x => x != null).Select(x => new
                {
                    floorId = floor?.EntityId ?? 0, ewcUserWWId = user.Wwid, DeskId = x.EntityId, buildingId = x.BuildingId, workspaceId = x.ParentId, DeskName = x.EntityName, ewcUserMailId = user.EmailId
                }).ToList(),
                enlightedPointTableName = d.EnlightedPointTableName, floorno = floor?.FloorNo ?? 0, workspaceName = workspace?.EntityName, isExtendedWorkspaceEnabled = d.ExtendedEnabled,
                entityFloorName = floor?.EntityName, poleId = d.PoleId, LightLevel = d.LightLevel ?? ""
            };
        }

        // Set one level of a desk (found by building, desk name and workspace); a light change also reaches the extended-workspace desks it lists.
        static IResult Change(Store store, JObject body, string field, double min, double max, string what, string unit)
        {
            var text = body.Str(field);
            if (!double.TryParse(text, NumberStyles.Float, Invariant, out var value) || value < min || value > max)
                return Status(400, $"The {what} must be between {min} and {max}");
            var level = value.ToString("0.#", Invariant);
            lock (store.Gate)
            {
                if (store.FindUser(body.Str("emailId")) == null) return Status(401, "Unknown user");
                var desk = Desk(store, body.Int("buildingId"), body.Str("cubicNumber"), body.Str("workspaceName"));
                if (desk == null) return Status(404, "Unknown desk");
                var targets = new List<DeskEntity> { desk };
                if (field != "ACLevel")
                {
                    desk.ExtendedEnabled = body.Field("isExtendedWorkspaceEnabled")?.Type == JTokenType.Boolean && (bool)body.Field("isExtendedWorkspaceEnabled");
                    desk.ExtendedDeskIds = desk.ExtendedEnabled ? (body.Field("extendedWorkspaceDeskDetails") as JArray ?? new JArray()).OfType<JObject>().Select(x => x.Int("DeskId")).Where(id => id != desk.EntityId).Distinct().ToList() : new List<int>();
                    targets.AddRange(store.DeskEntities.Where(d => desk.ExtendedDeskIds.Contains(d.EntityId) && d.EntityType == "desk"));
                }
                foreach (var d in targets)
                {
                    if (field == "ACLevel") d.AcLevel = level;
                    else if (field == "LightLevel") d.LightLevel = level;
                    else d.LightColorLevel = level;
                }
                var names = string.Join(", ", targets.Select(d => d.EntityName));
                return Json(new { code = 200, message = "Success", data = new { data = $"The {what} of {names} is set to {level}{unit}" } });
            }
        }

        static void MapCars(WebApplication app, Store store)
        {
            app.MapGet(Api + "getRegisteredVehicles", (HttpRequest request, string wwid = null) =>
            {
                lock (store.Gate)
                {
                    var cars = store.Cars.Where(c => c.Wwid == wwid).Select(c =>
                    {
                        var parked = store.ParkedCars.FirstOrDefault(p => Digits(p.LprNo) == Digits(c.LprNo));
                        return new
                        {
                            carType = c.CarType, registerId = c.RegisterId, carImage = string.IsNullOrEmpty(c.Photo) ? "" : $"{request.Scheme}://{request.Host}/iBemsServices/carImages/{c.Photo}",
                            slotNumber = parked?.SlotNumber ?? 0, lprNo = c.LprNo, floorName = parked?.FloorName ?? "", zoneName = parked?.ZoneName ?? "", notifcationStatus = c.NotifyStatus,
                            carMake = c.CarMake, carModel = c.CarModel
                        };
                    }).ToList();
                    return Json(new { response = new { code = 200, data = cars, message = "Success" } });
                }
            });

            app.MapGet("/iBemsServices/carImages/{name}", (string name) =>
            {
                lock (store.Gate) return store.CarPhotos.TryGetValue(name, out var bytes) ? Results.File(bytes, "image/png") : Results.NotFound();
            });

            // Multipart: "data" = the CreateOrRegisterCarModel JSON, "file" = the photo. registerId -1/0 registers a car (two per user), else edits one.
            app.MapPost(Api + "createOrEditRegisterCar", async (HttpRequest request) =>
            {
                if (!request.HasFormContentType) return CarReply(400, "Multipart data expected");
                var form = await request.ReadFormAsync();
                var body = JObject.Parse(form["data"].FirstOrDefault() ?? "{}");
                byte[] photo = null;
                if (form.Files["file"] is IFormFile upload && upload.Length > 0)
                {
                    using var memory = new MemoryStream();
                    await upload.CopyToAsync(memory);
                    photo = memory.ToArray();
                }
                var wwid = body.Str("wwid");
                var digits = Digits(body.Str("lprNo"));
                lock (store.Gate)
                {
                    if (store.FindUser(wwid) == null) return CarReply(400, "Unknown user");
                    if (digits.Length < 1 || digits.Length > 9 || (body.Str("lprNo") ?? "").Any(ch => !char.IsDigit(ch) && ch != '-')) return CarReply(400, "Enter a valid LPR");
                    var id = body.Int("registerId");
                    var car = id > 0 ? store.Cars.FirstOrDefault(c => c.RegisterId == id && c.Wwid == wwid) : null;
                    if (id > 0 && car == null) return CarReply(404, "Unknown car");
                    if (store.Cars.Any(c => c != car && Digits(c.LprNo) == digits)) return CarReply(409, "Lpr exists");
                    if (car == null && store.Cars.Count(c => c.Wwid == wwid) >= 2) return CarReply(400, "Only two cars can be registered");
                    if (car == null) store.Cars.Add(car = new Car { RegisterId = store.ParkAndRide2NextId(), Wwid = wwid });
                    car.LprNo = body.Str("lprNo");
                    car.NotifyStatus = body.Int("notifyStatus");
                    car.CarType = string.IsNullOrEmpty(body.Str("carType")) ? car.CarType ?? "lease" : body.Str("carType");
                    car.CarMake = body.Str("carMake") ?? car.CarMake ?? "";
                    car.CarModel = body.Str("carModel") ?? car.CarModel ?? "";
                    if (photo != null) store.CarPhotos[car.Photo = $"car-{car.RegisterId}-{store.CarPhotos.Count + 1}.png"] = photo;
                    else if (body.Field("imageExists")?.Type == JTokenType.Boolean && !(bool)body.Field("imageExists")) car.Photo = null;
                }
                return CarReply(200, "Success");
            });

            app.MapPost(Api + "deleteRegisteredVehicle", async (HttpRequest request) =>
            {
                var body = await Store.Body(request);
                var wwid = request.Headers["wwid"].ToString();
                lock (store.Gate)
                {
                    var car = store.Cars.FirstOrDefault(c => c.RegisterId == body.Int("userParkingId") && (wwid == "" || c.Wwid == wwid));
                    if (car == null) return Json(new { response = new { code = 404, data = new object[0], message = "Unknown car" } });
                    store.Cars.Remove(car);
                    return Json(new { response = new { code = 200, data = new object[0], message = "Success" } });
                }
            });
        }

        static IResult CarReply(int code, string message) => Json(new { response = new { code, message } });

        static void MapThirdParty(WebApplication app, Store store)
        {
            // OpenWeatherMap's daily forecast: q=<city>[,<country>], cnt days (1-16), units metric | imperial | standard (Kelvin).
            app.MapGet("/data/2.5/forecast/daily", (string q = null, int cnt = 7, string units = null, string appid = null) =>
            {
                // Any non-blank appid is accepted here, whereas OpenWeatherMap answers a key it
                // does not know with a 401 reply.
                if (string.IsNullOrWhiteSpace(appid)) return Results.Content("{\"cod\":401,\"message\":\"Invalid API key.\"}", "application/json", null, 401);
                var parts = (q ?? "").Split(',').Select(p => p.Trim()).ToArray();
                lock (store.Gate)
                {
                    // Only cities held in the store's WeatherCities list are found. They match on
                    // the whole name and, after a comma, on the country code, so a city that the
                    // live service knows but the store lacks gives 404.
                    var city = store.WeatherCities.FirstOrDefault(c => string.Equals(c.Name, parts[0], StringComparison.OrdinalIgnoreCase) && (parts.Length < 2 || string.Equals(c.Country, parts[1], StringComparison.OrdinalIgnoreCase)));
                    if (city == null || city.Days.Count == 0) return Results.Content("{\"cod\":\"404\",\"message\":\"city not found\"}", "application/json", null, 404);
                    cnt = Math.Clamp(cnt, 1, 16);
                    Func<double, double> temp = units == "metric" ? c => c : units == "imperial" ? c => Math.Round(c * 9 / 5 + 32, 2) : c => Math.Round(c + 273.15, 2);
                    var today = DateTime.UtcNow.Date;
                    var list = Enumerable.Range(0, cnt).Select(i =>
                    {
                        // The days come from the city's stored list, cycled by the day of the
                        // year, so the forecast repeats instead of carrying live data. For
                        // example, a list of 7 days on day 40 with cnt 3 gives entries 5, 6 and 0.
                        var day = (JObject)city.Days[(today.DayOfYear + i) % city.Days.Count].DeepClone();
                        foreach (var key in new[] { "day", "min", "max", "night", "eve", "morn" }) day[key] = temp((double)day[key]);
                        var temps = new JObject(new[] { "day", "min", "max", "night", "eve", "morn" }.Select(k => new JProperty(k, day[k])));
                        foreach (var key in new[] { "day", "min", "max", "night", "eve", "morn" }) day.Remove(key);
                        var date = today.AddDays(i);
                        day.AddFirst(new JProperty("temp", temps));
                        // Sunrise and sunset keep the same stored UTC time of day on every date
                        // (05:00 and 17:00 when the stored value does not parse). In the live
                        // forecast they shift from day to day.
                        day.AddFirst(new JProperty("sunset", Unix(date + (ParseTime(city.SunsetUtc) ?? TimeSpan.FromHours(17)))));
                        day.AddFirst(new JProperty("sunrise", Unix(date + (ParseTime(city.SunriseUtc) ?? TimeSpan.FromHours(5)))));
                        day.AddFirst(new JProperty("dt", Unix(date.AddHours(10))));
                        if (units == "imperial") day["speed"] = Math.Round((double)day["speed"] * 2.237, 2);
                        return day;
                    }).ToList();
                    return Json(new
                    {
                        city = new { id = city.Id, name = city.Name, coord = new { lon = city.Lon, lat = city.Lat }, country = city.Country, population = city.Population, timezone = city.Timezone },
                        cod = "200", message = 0.05, cnt, list
                    });
                }
            });

            // Google Places autocomplete: places whose address holds the input, optionally limited by components=country:xx.
            app.MapGet("/maps/api/place/autocomplete/json", (string key = null, string input = null, string components = null) =>
            {
                // Any non-blank key is accepted here, whereas Google rejects a key that is not
                // valid.
                if (string.IsNullOrWhiteSpace(key)) return Json(new { predictions = new object[0], status = "REQUEST_DENIED", error_message = "You must use an API key." });
                if (string.IsNullOrWhiteSpace(input)) return Json(new { predictions = new object[0], status = "INVALID_REQUEST" });
                // Only one country is read here. A filter naming several countries joined with "|"
                // is taken whole as one country code and matches no place, while Google accepts
                // such a list.
                var country = components?.StartsWith("country:", StringComparison.OrdinalIgnoreCase) == true ? components.Substring(8) : null;
                lock (store.Gate)
                {
                    // Predictions are the first five stored places whose formatted address
                    // contains the trimmed input as plain text, ignoring case. They are not the
                    // results of Google's own place search.
                    var predictions = store.GooglePlaces.Where(p => (country == null || string.Equals(p.Country, country, StringComparison.OrdinalIgnoreCase))
                            && p.FormattedAddress.IndexOf(input.Trim(), StringComparison.OrdinalIgnoreCase) >= 0).Take(5).Select(p =>
                    {
                        var offset = 0;
                        var terms = p.FormattedAddress.Split(", ").Select(t => { var term = new { offset, value = t }; offset += t.Length + 2; return term; }).ToList();
                        // Every prediction is typed "geocode" whatever kind of place it is, and
                        // carries its place id also as id and reference.
                        return new
                        {
                            id = p.PlaceId, description = p.FormattedAddress, place_id = p.PlaceId, reference = p.PlaceId, terms, types = new[] { "geocode" },
                            matched_substrings = new[] { new { length = input.Trim().Length, offset = p.FormattedAddress.IndexOf(input.Trim(), StringComparison.OrdinalIgnoreCase) } }
                        };
                    }).ToList();
                    return Json(new { predictions, status = predictions.Count == 0 ? "ZERO_RESULTS" : "OK" });
                }
            });

            app.MapGet("/maps/api/place/details/json", (string key = null, string placeid = null) =>
            {
                // As in autocomplete, any non-blank key passes here.
                if (string.IsNullOrWhiteSpace(key)) return Json(new { html_attributions = new object[0], status = "REQUEST_DENIED", error_message = "You must use an API key." });
                if (string.IsNullOrWhiteSpace(placeid)) return Json(new { html_attributions = new object[0], status = "INVALID_REQUEST" });
                lock (store.Gate)
                {
                    var p = store.GooglePlaces.FirstOrDefault(x => x.PlaceId == placeid);
                    if (p == null) return Json(new { html_attributions = new object[0], status = "NOT_FOUND" });
                    // adr_address repeats the plain formatted address, whereas Google gives it as
                    // HTML in the adr microformat.
                    return Json(new
                    {
                        html_attributions = new object[0], status = "OK",
                        result = new
                        {
                            address_components = p.AddressComponents, adr_address = p.FormattedAddress, formatted_address = p.FormattedAddress, name = p.Name, place_id = p.PlaceId,
                            geometry = new { location = new { lat = p.Lat, lng = p.Lng }, location_type = "ROOFTOP" }
                        }
                    });
                }
            });
        }

        static long Unix(DateTime utc) => new DateTimeOffset(DateTime.SpecifyKind(utc, DateTimeKind.Utc)).ToUnixTimeSeconds();
    }
}
