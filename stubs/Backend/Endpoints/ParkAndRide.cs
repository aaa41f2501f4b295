// Stand-in for the iBemsServices backend: part 006's carpool endpoints (pick-up locations and the user's home location, ride offers and
// requests, suggestions, daily requests, rides with their passengers and statuses, likes, comments and blocks) and the carpool cards.
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace jalvoVan.Backend
{
    public class CarpoolLocation { public int Id, LocationMasterId, CountryId; public string Name, Latitude, Longitude; }

    // A request for one ride on one date: a passenger asking a driver's offer, or a driver inviting a passenger.
    public class CarpoolRequest
    {
        public int Id, DriverSettingId, PassengerSettingId, PickupLocationId, DropLocationId;
        public string RequesterWwid, DriverWwid, PassengerWwid, CommuteFromLabel, CommuteToLabel, PickupTime, TravelDate, Status = "Open", Reason;
    }

    // A driver's ride on one date and direction, and the passengers who joined it.
    public class CarpoolRide
    {
        public int Id, DriverSettingId;
        public string DriverWwid, TravelDate, CommuteFromLabel, CommuteToLabel, StartTime, Status = "default", Reason, Latitude, Longitude;
        public List<CarpoolPassengerRide> Passengers = new();
    }

    public class CarpoolPassengerRide
    {
        public int Id, LocationId, Like;
        public string PassengerWwid, PickupTime, Status = "default", Reason, Comment, PickedUpTime, DroppedTime;
    }

    public partial class Store
    {
        public List<CarpoolLocation> CarpoolLocations = new();
        public Dictionary<string, int> CarpoolHomes = new(StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, string> CarpoolPhones = new(StringComparer.OrdinalIgnoreCase);
        // Offers (driver settings) and requests (passenger settings) as the app posts them (its CarpoolDriverModel / CarpoolPassengerModel fields).
        public List<JObject> DriverSettings = new();
        public List<JObject> PassengerSettings = new();
        public List<CarpoolRequest> CarpoolRequests = new();
        public List<CarpoolRide> CarpoolRides = new();
        public List<string[]> CarpoolBlocks = new();
        [JsonIgnore] int carpoolNextId = 1000;

        public void LoadParkAndRide(string path)
        {
            JsonConvert.PopulateObject(File.ReadAllText(path), this, new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace });
            carpoolNextId = Math.Max(carpoolNextId, DriverSettings.Concat(PassengerSettings).Select(s => s.Int("id")).DefaultIfEmpty(0).Max() + 1);
        }

        public int CarpoolNextId() => carpoolNextId++;
        public CarpoolLocation CarpoolLocationOf(int id) => CarpoolLocations.FirstOrDefault(l => l.Id == id);
        // The app sends a location either by its id or by its master id (CarpoolLocationMasterId, CarpoolFAVLocationID).
        public int CarpoolLocationIdOf(int id) => CarpoolLocationOf(id) == null ? CarpoolLocations.FirstOrDefault(l => l.LocationMasterId == id)?.Id ?? id : id;

        // The office pick-up/drop point: the building's carpool office location.
        public string CarpoolPlaceName(int id) => CarpoolLocationOf(id)?.Name ?? Buildings.FirstOrDefault(b => b.CarpoolOfficeLocationId == id)?.CarpoolOfficeLocationName ?? "";
        public string NameOf(string wwid) => FindUser(wwid)?.DisplayName ?? wwid;
        public bool Blocked(string a, string b) => CarpoolBlocks.Any(x => (x[0] == a && x[1] == b) || (x[0] == b && x[1] == a));
    }

    public static class ParkAndRide
    {
        const string Api = "/iBemsServices/api/";
        const string TimeFormat = "hh:mm:ss tt";
        static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;
        static readonly string[] DayFields = { "daySundayActive", "dayMondayActive", "dayTuesdayActive", "dayWednesdayActive", "dayThursdayActive", "dayFridayActive", "daySaturdayActive" };

        static object Status(int code, string message) => new { code, data = new List<string>(), message };
        static IResult Ok() => Store.Reply(Status(200, "Success"));
        static IResult Fail(int code, string message) => Store.Reply(Status(code, message));

        // Labels are the app's own: "Office" (or "<building> Office") for the office side, a location name for the home side.
        static bool FromOffice(string label) => label != null && label.IndexOf("office", StringComparison.OrdinalIgnoreCase) >= 0;

        static DateTime? ParseDate(string value) =>
            DateTime.TryParseExact(value?.Trim(), new[] { "yyyy-MM-dd", "dd/MM/yyyy", "dd-MM-yyyy", "yyyy/MM/dd" }, Invariant, DateTimeStyles.None, out var d) ? d.Date : null;

        static string Date(DateTime? date) => (date ?? DateTime.Today).ToString("yyyy-MM-dd", Invariant);

        // A setting covers a date when the date is within its range and on one of its days (no day chosen: its start date only),
        // and a direction when it is a round trip or goes that way.
        static bool Covers(JObject setting, DateTime date, bool fromOffice)
        {
            var start = ParseDate(setting.Str("startDate")) ?? DateTime.MinValue;
            var end = ParseDate(setting.Str("endDate")) ?? start;
            if (date < start || date > (end < start ? start : end)) return false;
            var anyDay = DayFields.Any(f => setting.Int(f) == 1);
            if (anyDay ? setting.Int(DayFields[(int)date.DayOfWeek]) != 1 : date != start) return false;
            return setting.Int("isRoundTripOpted") == 1 || FromOffice(setting.Str("commuteFromLabel")) == fromOffice;
        }

        static string TimeOf(JObject setting, bool fromOffice) => setting.Str(fromOffice ? "fromOfficeCommuteTime" : "fromHomeCommuteTime") ?? "";

        static int[] Stops(Store store, JObject driver)
        {
            var stops = (driver.Field("stopLocations") as JArray ?? driver.Field("stopLocationId") as JArray)?.Select(t => store.CarpoolLocationIdOf((int)t)).Where(id => id > 0).Distinct().ToArray() ?? new int[0];
            return stops.Length > 0 ? stops : new[] { driver.Int("homeLocationId") };
        }

        static CarpoolRide RideOf(Store store, JObject driver, string date, bool fromOffice) =>
            store.CarpoolRides.FirstOrDefault(r => r.DriverSettingId == driver.Int("id") && r.TravelDate == date && FromOffice(r.CommuteFromLabel) == fromOffice && r.Status != "Cancelled");

        static int SeatsLeft(Store store, JObject driver, string date, bool fromOffice) =>
            driver.Int("availableSeats") - (RideOf(store, driver, date, fromOffice)?.Passengers.Count(p => p.Status != "Cancelled") ?? 0);

        static bool Pending(Store store, string driverWwid, string passengerWwid, string date, bool fromOffice) => store.CarpoolRequests.Any(r =>
            r.DriverWwid == driverWwid && r.PassengerWwid == passengerWwid && r.TravelDate == date && FromOffice(r.CommuteFromLabel) == fromOffice && (r.Status == "Open" || r.Status == "Accepted"));

        static JObject Decorate(Store store, JObject setting, bool driver)
        {
            var copy = (JObject)setting.DeepClone();
            // No pickUpDays: the app composes the day names from the day fields (BaseManageRides.SetDays) after what the server sends.
            copy["homeLocationName"] = store.CarpoolPlaceName(setting.Int("homeLocationId"));
            copy["officeLocationName"] = store.CarpoolPlaceName(setting.Int("officeLocationId"));
            if (driver)
            {
                copy["stopLocationNames"] = string.Join(", ", Stops(store, setting).Select(store.CarpoolPlaceName));
                copy["stopLocationId"] = new JArray(Stops(store, setting));
            }
            return copy;
        }

        public static void Map(WebApplication app, Store store)
        {
            store.LoadParkAndRide(Path.Combine(AppContext.BaseDirectory, "ParkAndRide.json"));
            // Home card 16 (carpool home): the others' ride offers to the building's office today.
            store.CardContent[16] = (user, buildingId) =>
            {
                if (store.FindBuilding(buildingId) is not Building building) return null;
                var offers = store.DriverSettings.Count(d => d.Str("wwid") != user.Wwid && !store.Blocked(d.Str("wwid"), user.Wwid) && d.Int("officeLocationId") == building.CarpoolOfficeLocationId
                    && (Covers(d, DateTime.Today, false) || Covers(d, DateTime.Today, true)));
                return JObject.FromObject(new { tData = new[] { new { text = $"{offers} ride offer{(offers == 1 ? "" : "s")} to {building.CarpoolOfficeLocationName} today" } } });
            };
            // Home card 8 (next ride): the user's next accepted ride, as driver (with passengers) or passenger, from today on.
            store.CardContent[8] = (user, buildingId) =>
            {
                static TimeSpan At(string time) => DateTime.TryParse(time, Invariant, DateTimeStyles.None, out var t) ? t.TimeOfDay : TimeSpan.Zero;
                var today = Date(DateTime.Today);
                var next = store.CarpoolRides.Where(r => string.CompareOrdinal(r.TravelDate, today) >= 0 && r.Status != "Cancelled" && r.Status != "Finished")
                    .SelectMany(r => r.DriverWwid == user.Wwid
                        ? new[] { (Ride: r, At: r.StartTime, With: string.Join(", ", r.Passengers.Where(p => p.Status != "Cancelled").Select(p => store.NameOf(p.PassengerWwid)))) }.Where(x => x.With != "")
                        : r.Passengers.Where(p => p.PassengerWwid == user.Wwid && p.Status != "Cancelled" && p.Status != "Dropped").Select(p => (Ride: r, At: p.PickupTime, With: store.NameOf(r.DriverWwid))))
                    .OrderBy(x => x.Ride.TravelDate).ThenBy(x => At(x.At)).FirstOrDefault();
                return next.Ride == null ? null : JObject.FromObject(new
                {
                    tData = new[] { new { text = $"With {next.With}, {next.Ride.CommuteFromLabel} to {next.Ride.CommuteToLabel}, {(next.Ride.TravelDate == today ? "today" : next.Ride.TravelDate)} ", rideAt = next.At } }
                });
            };

            app.MapGet(Api + "getCommuteUserLocations", (int countryId = 0) =>
            {
                lock (store.Gate)
                    return Store.Reply(new { code = "200", message = "Success", data = store.CarpoolLocations.Where(l => countryId == 0 || l.CountryId == countryId).Select(l => Location(l, l.Id)) });
            });

            app.MapGet(Api + "getCarpoolUserHomeLocation", (string wwid = null) =>
            {
                lock (store.Gate)
                {
                    var home = wwid != null && store.CarpoolHomes.TryGetValue(wwid, out var id) ? store.CarpoolLocationOf(id) : null;
                    return Store.Reply(new { code = "200", message = "Success", data = home == null ? new object[0] : new[] { Location(home, home.Id) } });
                }
            });

            app.MapPost(Api + "saveCarpoolUserHomeLocation", async (HttpRequest request) =>
            {
                var body = await Store.Body(request);
                var wwid = body.Str("wwid");
                lock (store.Gate)
                {
                    if (store.FindUser(wwid) == null || store.CarpoolLocationOf(body.Int("locationId")) == null) return Fail(400, "Unknown user or location");
                    store.CarpoolHomes[wwid] = body.Int("locationId");
                }
                return Ok();
            });

            app.MapPost(Api + "saveCarpoolDriverSettings", async (HttpRequest request) => SaveSetting(store, await Store.Body(request), store.DriverSettings));
            app.MapPost(Api + "saveCarpoolPassengerSettings", async (HttpRequest request) => SaveSetting(store, await Store.Body(request), store.PassengerSettings));
            app.MapPost(Api + "deleteDriverSettings", async (HttpRequest request) => DeleteSetting(store, await Store.Body(request), store.DriverSettings));
            app.MapPost(Api + "deletePassengerSettings", async (HttpRequest request) => DeleteSetting(store, await Store.Body(request), store.PassengerSettings));

            app.MapGet(Api + "manageRideOffers", (string wwid = null) =>
            {
                lock (store.Gate)
                    return Store.Reply(new { code = 200, message = "Success", data = store.DriverSettings.Where(s => s.Str("wwid") == wwid).Select(s => Decorate(store, s, true)) });
            });

            app.MapGet(Api + "manageRideRequests", (string wwid = null) =>
            {
                lock (store.Gate)
                    return Store.Reply(new { code = 200, message = "Success", data = store.PassengerSettings.Where(s => s.Str("wwid") == wwid).Select(s => Decorate(store, s, false)) });
            });

            // Drivers whose offer covers the passenger's date and direction, stop at the passenger's location and have a free seat.
            app.MapPost(Api + "getDriverSuggestionsforPassenger", async (HttpRequest request) =>
            {
                var body = await Store.Body(request);
                var wwid = body.Str("wwid");
                var date = ParseDate(body.Str("travelDate")) ?? DateTime.Today;
                var fromOffice = FromOffice(body.Str("commuteFrom"));
                var homeId = body.Int("customHomeLocId");
                var officeId = body.Int("officeLocationId");
                lock (store.Gate)
                {
                    if (homeId == 0) store.CarpoolHomes.TryGetValue(wwid ?? "", out homeId);
                    else homeId = store.CarpoolLocationIdOf(homeId);
                    var own = store.PassengerSettings.FirstOrDefault(s => s.Str("wwid") == wwid && Covers(s, date, fromOffice));
                    var items = store.DriverSettings.Where(d => d.Str("wwid") != wwid && !store.Blocked(wwid, d.Str("wwid")) && Covers(d, date, fromOffice)
                            && (officeId == 0 || d.Int("officeLocationId") == officeId) && (homeId == 0 || Stops(store, d).Contains(homeId)) && SeatsLeft(store, d, Date(date), fromOffice) > 0 && !Pending(store, d.Str("wwid"), wwid, Date(date), fromOffice))
                        .Select(d => Suggestion(store, d, true, own, homeId == 0 ? Stops(store, d)[0] : homeId, d.Int("officeLocationId"), date, fromOffice));
                    return Store.Reply(new { code = 200, message = "Success", data = Limit(items, body.Int("limit")) });
                }
            });

            // Passengers whose request covers the driver's date and direction and who live at one of the driver's stops.
            app.MapPost(Api + "getPassengerSuggestionsforDriver", async (HttpRequest request) =>
            {
                var body = await Store.Body(request);
                var wwid = body.Str("wwid");
                var date = ParseDate(body.Str("travelDate")) ?? DateTime.Today;
                var fromOffice = FromOffice(body.Str("commuteFrom"));
                lock (store.Gate)
                {
                    var own = store.DriverSettings.FirstOrDefault(s => s.Str("wwid") == wwid && Covers(s, date, fromOffice));
                    var stops = own != null ? Stops(store, own) : store.CarpoolHomes.TryGetValue(wwid ?? "", out var h) ? new[] { h } : new int[0];
                    var customHome = store.CarpoolLocationIdOf(body.Int("customHomeLocId"));
                    var officeId = body.Int("officeLocationId");
                    var items = store.PassengerSettings.Where(p => p.Str("wwid") != wwid && !store.Blocked(wwid, p.Str("wwid")) && Covers(p, date, fromOffice)
                            && (officeId == 0 || p.Int("officeLocationId") == officeId) && (stops.Contains(p.Int("homeLocationId")) || p.Int("homeLocationId") == customHome) && !Pending(store, wwid, p.Str("wwid"), Date(date), fromOffice))
                        .Select(p => Suggestion(store, p, false, own, p.Int("homeLocationId"), p.Int("officeLocationId"), date, fromOffice));
                    return Store.Reply(new { code = 200, message = "Success", data = Limit(items, body.Int("limit")) });
                }
            });

            app.MapPost(Api + "requestCarpoolRide", async (HttpRequest request) =>
            {
                var body = await Store.Body(request);
                var wwid = body.Str("wwid");
                lock (store.Gate)
                {
                    var driver = store.DriverSettings.FirstOrDefault(s => s.Int("id") == body.Int("driverSettingId"));
                    var passenger = store.PassengerSettings.FirstOrDefault(s => s.Int("id") == body.Int("passengerSettingId"));
                    var driverWwid = driver?.Str("wwid") ?? wwid;
                    var passengerWwid = passenger?.Str("wwid") ?? wwid;
                    if (store.FindUser(wwid) == null || driverWwid == passengerWwid || (wwid != driverWwid && wwid != passengerWwid)) return Fail(400, "Invalid request");
                    if (store.Blocked(driverWwid, passengerWwid)) return Fail(409, "This user is not available for carpool");
                    var date = Date(ParseDate(body.Str("travelDate")));
                    var fromOffice = FromOffice(body.Str("commuteFromLabel"));
                    if (Pending(store, driverWwid, passengerWwid, date, fromOffice)) return Fail(409, "Request already sent");
                    store.CarpoolRequests.Add(new CarpoolRequest
                    {
                        Id = store.CarpoolNextId(), RequesterWwid = wwid, DriverWwid = driverWwid, PassengerWwid = passengerWwid,
                        DriverSettingId = body.Int("driverSettingId"), PassengerSettingId = body.Int("passengerSettingId"),
                        PickupLocationId = body.Int("pickupLocationId"), DropLocationId = body.Int("dropLocationId"), PickupTime = body.Str("pickupTime"),
                        CommuteFromLabel = body.Str("commuteFromLabel"), CommuteToLabel = body.Str("commuteToLabel"), TravelDate = date
                    });
                }
                return Ok();
            });

            app.MapGet(Api + "getCarpoolOpenRideRequests", (string wwid = null, string travelDate = null) =>
            {
                var date = ParseDate(travelDate);
                lock (store.Gate)
                    return Store.Reply(new
                    {
                        code = 200, message = "Success",
                        data = store.CarpoolRequests.Where(r => r.Status == "Open" && (r.DriverWwid == wwid || r.PassengerWwid == wwid) && (date == null || r.TravelDate == Date(date)))
                            .Select(r => OpenRequest(store, r, wwid))
                    });
            });

            // The other side answers the request: the passenger joins the driver's ride for that date and direction.
            app.MapPost(Api + "acceptRideRequest", async (HttpRequest request) =>
            {
                var body = await Store.Body(request);
                var wwid = body.Str("wwid");
                lock (store.Gate)
                {
                    var r = store.CarpoolRequests.FirstOrDefault(x => x.Id == body.Int("dailyRequestId"));
                    if (r == null || r.Status != "Open" || r.RequesterWwid == wwid || (r.DriverWwid != wwid && r.PassengerWwid != wwid)) return Fail(400, "Request is no longer open");
                    var fromOffice = FromOffice(r.CommuteFromLabel);
                    var driver = store.DriverSettings.FirstOrDefault(s => s.Int("id") == r.DriverSettingId)
                        ?? store.DriverSettings.FirstOrDefault(s => s.Str("wwid") == r.DriverWwid && Covers(s, ParseDate(r.TravelDate) ?? DateTime.Today, fromOffice));
                    var ride = driver == null ? null : RideOf(store, driver, r.TravelDate, fromOffice);
                    var seats = driver?.Int("availableSeats") ?? 1;
                    if (ride != null && ride.Passengers.Count(p => p.Status != "Cancelled") >= seats) return Fail(409, "No seats are left on this ride");
                    if (ride == null)
                    {
                        ride = new CarpoolRide
                        {
                            Id = store.CarpoolNextId(), DriverSettingId = driver?.Int("id") ?? 0, DriverWwid = r.DriverWwid, TravelDate = r.TravelDate,
                            CommuteFromLabel = r.CommuteFromLabel, CommuteToLabel = r.CommuteToLabel, StartTime = driver == null ? r.PickupTime : TimeOf(driver, fromOffice)
                        };
                        store.CarpoolRides.Add(ride);
                    }
                    var locationId = fromOffice ? body.Int("dropLocationId") : body.Int("pickUpLocationId");
                    ride.Passengers.Add(new CarpoolPassengerRide
                    {
                        Id = store.CarpoolNextId(), PassengerWwid = r.PassengerWwid, PickupTime = body.Str("pickupTime") ?? r.PickupTime,
                        LocationId = locationId != 0 ? locationId : fromOffice ? r.DropLocationId : r.PickupLocationId
                    });
                    r.Status = "Accepted";
                }
                return Ok();
            });

            // Reject (the other side) or cancel (the requester) an open request.
            app.MapPost(Api + "updateCarpoolDailyRequestStatus", async (HttpRequest request) =>
            {
                var body = await Store.Body(request);
                var wwid = body.Str("wwid");
                lock (store.Gate)
                {
                    var r = store.CarpoolRequests.FirstOrDefault(x => x.Id == body.Int("id"));
                    if (r == null || r.Status != "Open" || (r.DriverWwid != wwid && r.PassengerWwid != wwid)) return Fail(400, "Request is no longer open");
                    r.Status = string.IsNullOrEmpty(body.Str("status")) ? "Rejected" : body.Str("status");
                    r.Reason = body.Str("rejectedReason") is { Length: > 0 } rejected ? rejected : body.Str("reason");
                }
                return Ok();
            });

            app.MapGet(Api + "getCarpoolAcceptedRides", (string wwid = null, string travelDate = null) =>
            {
                var date = ParseDate(travelDate);
                lock (store.Gate)
                {
                    var rides = store.CarpoolRides.Where(r => (date == null || r.TravelDate == Date(date)) && r.Status != "Cancelled" && r.Status != "Finished");
                    var asDriver = rides.Where(r => r.DriverWwid == wwid && r.Passengers.Any(p => p.Status != "Cancelled")).Select(r => DriverRide(store, r));
                    var asPassenger = rides.SelectMany(r => r.Passengers.Where(p => p.PassengerWwid == wwid && p.Status != "Cancelled" && p.Status != "Dropped").Select(p => PassengerRide(store, r, p)));
                    return Store.Reply(new { code = 200, message = "Success", data = asDriver.Concat(asPassenger) });
                }
            });

            // The driver starts (Ongoing), finishes (Finished) or cancels (Cancelled, with a reason) the ride.
            app.MapPost(Api + "updateCarpoolDailyRideStatus", async (HttpRequest request) =>
            {
                var body = await Store.Body(request);
                lock (store.Gate)
                {
                    var ride = store.CarpoolRides.FirstOrDefault(r => r.Id == body.Int("id"));
                    var status = body.Str("status");
                    if (ride == null || ride.DriverWwid != body.Str("wwid")) return Fail(400, "Unknown ride");
                    var allowed = status == "Ongoing" ? ride.Status == "default" : status == "Finished" ? ride.Status == "Ongoing" : status == "Cancelled" && ride.Status == "default";
                    if (!allowed) return Fail(409, $"The ride is {ride.Status}");
                    ride.Status = status;
                    ride.Reason = body.Str("reason");
                    foreach (var p in ride.Passengers.Where(p => p.Status != "Cancelled"))
                    {
                        if (status == "Cancelled") p.Status = "Cancelled";
                        if (status == "Finished" && p.Status == "Pickedup") (p.Status, p.DroppedTime) = ("Dropped", DateTime.Now.ToString(TimeFormat, Invariant));
                    }
                }
                return Ok();
            });

            // The driver picks up or drops a passenger; a passenger cancels their seat (with a reason).
            app.MapPost(Api + "updateCarpoolDailyRidePassengerStatus", async (HttpRequest request) =>
            {
                var body = await Store.Body(request);
                var wwid = body.Str("wwid");
                lock (store.Gate)
                {
                    var ride = store.CarpoolRides.FirstOrDefault(r => r.Passengers.Any(p => p.Id == body.Int("id")));
                    var p = ride?.Passengers.First(x => x.Id == body.Int("id"));
                    var status = body.Str("status");
                    if (ride == null || (wwid != ride.DriverWwid && wwid != p.PassengerWwid)) return Fail(400, "Unknown passenger ride");
                    var allowed = status == "Pickedup" ? wwid == ride.DriverWwid && ride.Status == "Ongoing" && p.Status == "default"
                        : status == "Dropped" ? wwid == ride.DriverWwid && p.Status == "Pickedup"
                        : status == "Cancelled" && p.Status == "default";
                    if (!allowed) return Fail(409, $"The passenger is {p.Status}");
                    p.Status = status;
                    if (status == "Pickedup") p.PickedUpTime = DateTime.Now.ToString(TimeFormat, Invariant);
                    if (status == "Dropped") p.DroppedTime = DateTime.Now.ToString(TimeFormat, Invariant);
                    if (status == "Cancelled") p.Reason = body.Str("reason");
                }
                return Ok();
            });

            app.MapPost(Api + "updateDriverCurrentLocation", async (HttpRequest request) =>
            {
                var body = await Store.Body(request);
                lock (store.Gate)
                {
                    var ride = store.CarpoolRides.FirstOrDefault(r => r.Id == body.Int("id") && r.DriverWwid == body.Str("wwid"));
                    if (ride == null) return Fail(400, "Unknown ride");
                    (ride.Latitude, ride.Longitude) = (body.Str("currentLatitude"), body.Str("currentLongitude"));
                }
                return Ok();
            });

            app.MapGet(Api + "getCarpoolCompletedRides", (string wwid = null) =>
            {
                lock (store.Gate)
                {
                    var finished = store.CarpoolRides.Where(r => r.Status == "Finished").OrderByDescending(r => r.TravelDate).ToList();
                    var asDriver = finished.Where(r => r.DriverWwid == wwid).Select(r => new
                    {
                        id = r.Id, rideAsDriver = 1, title = store.DriverSettings.FirstOrDefault(s => s.Int("id") == r.DriverSettingId)?.Str("title") ?? "Ride",
                        location = r.CommuteFromLabel + " - " + r.CommuteToLabel, subtitle = r.StartTime, day = r.TravelDate, driverWwid = r.DriverWwid,
                        passengerInfo = r.Passengers.Where(p => p.Status == "Dropped").Select(p => PassengerInfo(store, r, p, wwid))
                    } as object);
                    var asPassenger = finished.SelectMany(r => r.Passengers.Where(p => p.PassengerWwid == wwid && p.Status == "Dropped").Select(p => new
                    {
                        id = p.Id, rideAsDriver = 0, title = store.NameOf(r.DriverWwid), location = store.CarpoolPlaceName(p.LocationId), subtitle = p.PickupTime, day = r.TravelDate,
                        passengerWwid = p.PassengerWwid, driverWwid = r.DriverWwid, like = p.Like, comment = p.Comment,
                        isCommentAvailable = string.IsNullOrEmpty(p.Comment) ? 0 : 1, isUserBlocked = store.Blocked(wwid, r.DriverWwid) ? 1 : 0
                    } as object));
                    return Store.Reply(new { code = 200, message = "Success", data = asDriver.Concat(asPassenger) });
                }
            });

            // A passenger likes or comments the ride they were dropped from (id: their passenger ride).
            app.MapPost(Api + "likeCarpoolDailyRide", async (HttpRequest request) => Interact(store, await Store.Body(request), (p, body) => p.Like = body.Int("like") == 0 ? 0 : 1));
            app.MapPost(Api + "commentCarpoolDailyRide", async (HttpRequest request) => Interact(store, await Store.Body(request), (p, body) => p.Comment = body.Str("comment")));

            app.MapPost(Api + "blockCarpoolUser", async (HttpRequest request) =>
            {
                var body = await Store.Body(request);
                var (wwid, other) = (body.Str("wwid"), body.Str("blockedUserWwid"));
                lock (store.Gate)
                {
                    if (store.FindUser(wwid) == null || store.FindUser(other) == null || wwid == other) return Fail(400, "Unknown user");
                    store.CarpoolBlocks.RemoveAll(x => x[0] == wwid && x[1] == other);
                    if (body.Int("status") == 1) store.CarpoolBlocks.Add(new[] { wwid, other });
                }
                return Ok();
            });
        }

        static object Location(CarpoolLocation l, int id) => new { id, locationMasterId = l.LocationMasterId, name = l.Name, locationName = l.Name, latitude = l.Latitude, longitude = l.Longitude };

        static IEnumerable<object> Limit(IEnumerable<object> items, int limit) => limit > 0 ? items.Take(limit) : items;

        static IResult SaveSetting(Store store, JObject body, List<JObject> settings)
        {
            var wwid = body.Str("wwid");
            lock (store.Gate)
            {
                if (store.FindUser(wwid) == null) return Fail(400, "Unknown user");
                if (string.IsNullOrWhiteSpace(body.Str("title"))) return Fail(400, "Title is required");
                var id = body.Int("id");
                var existing = id > 0 ? settings.FirstOrDefault(s => s.Int("id") == id && s.Str("wwid") == wwid) : null;
                if (id > 0 && existing == null) return Fail(400, "Unknown setting");
                if (settings.Any(s => s != existing && s.Str("wwid") == wwid && string.Equals(s.Str("title"), body.Str("title"), StringComparison.OrdinalIgnoreCase)))
                    return Fail(409, "Data exists");
                var setting = (JObject)body.DeepClone();
                foreach (var transient in new[] { "code", "message", "data", "currentTime" }) setting.Remove(transient);
                setting["id"] = existing?.Int("id") ?? store.CarpoolNextId();
                if (existing != null) settings.Remove(existing);
                settings.Add(setting);
            }
            return Ok();
        }

        static IResult DeleteSetting(Store store, JObject body, List<JObject> settings)
        {
            lock (store.Gate)
            {
                var setting = settings.FirstOrDefault(s => s.Int("id") == body.Int("id"));
                if (setting == null) return Fail(400, "Unknown setting");
                settings.Remove(setting);
                foreach (var r in store.CarpoolRequests.Where(r => r.Status == "Open" && (r.DriverSettingId == body.Int("id") || r.PassengerSettingId == body.Int("id"))))
                    r.Status = "Cancelled";
            }
            return Ok();
        }

        static object Suggestion(Store store, JObject setting, bool driver, JObject own, int homeId, int officeId, DateTime date, bool fromOffice) => new
        {
            rideAsDriver = driver ? 1 : 0, pickupTime = TimeOf(setting, fromOffice), title = store.NameOf(setting.Str("wwid")), carmodel = setting.Str("carModel") ?? "",
            availableSeats = driver ? SeatsLeft(store, setting, Date(date), fromOffice) : 0,
            pickupLocationId = fromOffice ? officeId : homeId, pickupLocation = store.CarpoolPlaceName(fromOffice ? officeId : homeId),
            dropLocationId = fromOffice ? homeId : officeId, dropLocation = store.CarpoolPlaceName(fromOffice ? homeId : officeId),
            commuteFromLabel = fromOffice ? "Office" : store.CarpoolPlaceName(homeId), commuteToLabel = fromOffice ? store.CarpoolPlaceName(homeId) : "Office",
            driverSettingId = driver ? setting.Int("id") : own?.Int("id") ?? 0, passengerSettingId = driver ? own?.Int("id") ?? 0 : setting.Int("id")
        };

        static object OpenRequest(Store store, CarpoolRequest r, string wwid)
        {
            var driver = store.DriverSettings.FirstOrDefault(s => s.Int("id") == r.DriverSettingId);
            var stops = driver != null ? Stops(store, driver) : new[] { FromOffice(r.CommuteFromLabel) ? r.DropLocationId : r.PickupLocationId };
            var asDriver = r.DriverWwid == wwid;
            return new
            {
                id = r.Id, rideAsDriver = asDriver ? 1 : 0, pickupTime = r.PickupTime, title = store.NameOf(asDriver ? r.PassengerWwid : r.DriverWwid),
                location = store.CarpoolPlaceName(r.PickupLocationId), pickupLocation = store.CarpoolPlaceName(r.PickupLocationId), pickupLocations = store.CarpoolPlaceName(r.PickupLocationId),
                dropLocation = store.CarpoolPlaceName(r.DropLocationId), pickUpLocationId = r.PickupLocationId, dropLocationId = r.DropLocationId,
                carmodel = driver?.Str("carModel") ?? "", availableSeats = driver == null ? "" : SeatsLeft(store, driver, r.TravelDate, FromOffice(r.CommuteFromLabel)).ToString(Invariant),
                stopLocations = string.Join(", ", stops.Select(store.CarpoolPlaceName)), stopLocationsId = stops,
                stopLocationsDetails = stops.Select(s => new { id = s, name = store.CarpoolPlaceName(s) }),
                commuteFromLabel = r.CommuteFromLabel, commuteToLabel = r.CommuteToLabel, isRequestedByUser = r.RequesterWwid == wwid ? 1 : 0,
                driverName = store.NameOf(r.DriverWwid), passengerName = store.NameOf(r.PassengerWwid)
            };
        }

        static object DriverRide(Store store, CarpoolRide r) => new
        {
            driverRideId = r.Id, rideAsDriver = 1, pickupTime = r.StartTime, rideStatus = r.Status, chatAdminWwid = r.DriverWwid,
            title = store.DriverSettings.FirstOrDefault(s => s.Int("id") == r.DriverSettingId)?.Str("title") ?? "Ride",
            location = string.Join(", ", r.Passengers.Where(p => p.Status != "Cancelled").Select(p => store.CarpoolPlaceName(p.LocationId)).Distinct()),
            dropLocations = r.CommuteToLabel, commuteFromLabel = r.CommuteFromLabel, commuteToLabel = r.CommuteToLabel,
            passengerInfo = r.Passengers.Where(p => p.Status != "Cancelled").Select(p => PassengerInfo(store, r, p, r.DriverWwid))
        };

        static object PassengerRide(Store store, CarpoolRide r, CarpoolPassengerRide p) => new
        {
            driverRideId = r.Id, passengerRideId = p.Id, rideAsDriver = 0, pickupTime = p.PickupTime, rideStatus = p.Status, chatAdminWwid = r.DriverWwid,
            title = store.NameOf(r.DriverWwid), location = store.CarpoolPlaceName(p.LocationId), dropLocations = r.CommuteToLabel,
            contactNo = store.CarpoolPhones.TryGetValue(r.DriverWwid, out var phone) ? phone : "", commuteFromLabel = r.CommuteFromLabel, commuteToLabel = r.CommuteToLabel,
            passengerInfo = r.Passengers.Where(x => x.Status != "Cancelled").Select(x => PassengerInfo(store, r, x, p.PassengerWwid))
        };

        static object PassengerInfo(Store store, CarpoolRide r, CarpoolPassengerRide p, string viewer) => new
        {
            driverRideId = r.Id, passengerRideId = p.Id, passengerName = store.NameOf(p.PassengerWwid), chatAdminWwid = r.DriverWwid, pickupTime = p.PickupTime,
            location = store.CarpoolPlaceName(p.LocationId), passengerStatus = p.Status, like = p.Like, comment = p.Comment, subtitle = p.PickupTime,
            isCommentAvailable = string.IsNullOrEmpty(p.Comment) ? 0 : 1, isUserBlocked = store.Blocked(viewer, p.PassengerWwid) ? 1 : 0,
            passengerWwid = p.PassengerWwid, driverWwid = r.DriverWwid, pickedUpTime = p.PickedUpTime, droppedTime = p.DroppedTime,
            contactNo = store.CarpoolPhones.TryGetValue(p.PassengerWwid, out var phone) ? phone : ""
        };

        static IResult Interact(Store store, JObject body, Action<CarpoolPassengerRide, JObject> apply)
        {
            lock (store.Gate)
            {
                var p = store.CarpoolRides.SelectMany(r => r.Passengers).FirstOrDefault(x => x.Id == body.Int("id"));
                if (p == null || p.PassengerWwid != body.Str("wwid") || p.Status != "Dropped") return Fail(400, "Only a completed ride of yours can be rated");
                apply(p, body);
            }
            return Ok();
        }
    }
}
