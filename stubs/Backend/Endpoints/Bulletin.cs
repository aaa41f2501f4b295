// Stand-in for the iBemsServices backend: part 001's bulletin endpoints (categories, posts, floors and public displays, lockers, room control) and the lockers cards.
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace jalvoVan.Backend
{
    public class BulletinCategory { public int BulletinCategoryId, TenantId, IsEnable = 1; public string CategoryName, MobileCategoryName; }

    public class BulletinPost
    {
        public int PostId, BuildingId, Category, IsDisplay;
        public string Wwid, Title, Description = "", ImageName = "", Floors = "", Areas = "", GroupIds = "", SharedTo = "", Venue = "", Status = "active";
        public DateTime Start, End, Created;
        public DateTime? EventFrom, EventTo;
        public List<string> ReadBy = new();
        // Seed only: times relative to the backend's start, in hours.
        public double StartOffsetHours, DurationHours, CreatedOffsetHours, EventOffsetHours, EventDurationHours;
    }

    public class Locker
    {
        public int LockerEntityId, BuildingId, FloorNo;
        public string LockerNo, Zone, OwnerWwid, Title = "", Description = "", ImageName = "", IsNotificationEnabled = "false";
        public List<string> SharedWith = new(), SharedGroups = new();
        public DateTime UsedFrom, ValidUntil, SharedTime;
        // Seed only: days since the owner took it, days it stays valid, days since it was shared.
        public double UsedFromDaysAgo, ValidityDays, SharedDaysAgo;
    }

    public class RoomSetting { public int BuildingId, AcOn, FanSpeed, SetPoint; public string RoomName, Lighting = "0"; }

    public partial class Store
    {
        public int BulletinMaxPostCount = 5;
        public List<string> BulletinBlocked = new();
        public List<BulletinCategory> BulletinCategories = new();
        public Dictionary<int, List<string>> PublicDisplays = new();
        public List<BulletinPost> BulletinPosts = new();
        public List<Locker> Lockers = new();
        public RoomSetting RoomControlDefault = new();
        public int[] RoomSetPointRange = { 16, 30 };
        [JsonIgnore] public readonly List<RoomSetting> RoomSettings = new();
        // Post and locker photos by file name, served back at /iBemsServices/bulletinImages/{name}.
        [JsonIgnore] public readonly Dictionary<string, byte[]> BulletinImages = new(StringComparer.OrdinalIgnoreCase);

        public void LoadBulletin(string path)
        {
            JsonConvert.PopulateObject(File.ReadAllText(path), this, new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace });
            var now = DateTime.Now.AddSeconds(-DateTime.Now.Second);
            foreach (var p in BulletinPosts)
            {
                (p.Start, p.End, p.Created) = (now.AddHours(p.StartOffsetHours), now.AddHours(p.StartOffsetHours + p.DurationHours), now.AddHours(p.CreatedOffsetHours));
                if (p.Category == 2) (p.EventFrom, p.EventTo) = (now.AddHours(p.EventOffsetHours), now.AddHours(p.EventOffsetHours + p.EventDurationHours));
            }
            foreach (var l in Lockers.Where(l => l.OwnerWwid != null))
                (l.UsedFrom, l.ValidUntil, l.SharedTime) = (now.AddDays(-l.UsedFromDaysAgo), now.AddDays(l.ValidityDays), now.AddDays(-l.SharedDaysAgo));
        }

        public bool IsBulletinBlocked(User u) => u == null || u.Blocked || BulletinBlocked.Contains(u.Wwid);

        // Active: not archived or deleted and not yet ended (it may start later); live: active and started; archived: archived by the user, or ended.
        public static bool IsActive(BulletinPost p, DateTime now) => p.Status == "active" && p.End > now;
        public static bool IsLive(BulletinPost p, DateTime now) => IsActive(p, now) && p.Start <= now;
        public static bool IsArchived(BulletinPost p, DateTime now) => p.Status == "archived" || (p.Status == "active" && p.End <= now);

        public int ActivePostCount(User u, DateTime now) => u == null ? 0 : BulletinPosts.Count(p => p.Wwid == u.Wwid && IsActive(p, now));

        public static List<string> Csv(string text) => (text ?? "").Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToList();

        // A post shared with groups is seen by its author and those groups' members; any other post by everyone in its building.
        public bool CanSee(User u, BulletinPost p) => p.Wwid == u.Wwid || Csv(p.GroupIds).Count == 0
            || EatingGroups.Any(g => Csv(p.GroupIds).Contains(g.GroupId.ToString()) && g.Members.Contains(u.Wwid));

        public static string ImageUrl(string baseUrl, string name) => string.IsNullOrEmpty(name) ? "" : baseUrl + "bulletinImages/" + name;

        public string SaveBulletinImage(string prefix, byte[] bytes)
        {
            var name = $"{prefix}-{BulletinImages.Count + 1}.jpg";
            BulletinImages[name] = bytes;
            return name;
        }

        public static string Initials(User u) => u == null ? "" : $"{u.FirstName?.FirstOrDefault()}{u.LastName?.FirstOrDefault()}".ToUpperInvariant();

        public bool IsLockerTaken(Locker l, DateTime now) => l.OwnerWwid != null && l.ValidUntil > now;

        // The user's lockers in the building, and the ones others share with the user or the user's groups.
        public (List<Locker> Mine, List<Locker> SharedWithMe) LockersOf(User user, int buildingId, DateTime now)
        {
            var taken = Lockers.Where(l => l.BuildingId == buildingId && IsLockerTaken(l, now)).ToList();
            var myGroups = EatingGroups.Where(g => g.Members.Contains(user.Wwid)).Select(g => g.GroupName).ToList();
            return (taken.Where(l => l.OwnerWwid == user.Wwid).ToList(), taken.Where(l => l.OwnerWwid != user.Wwid && (l.SharedWith.Contains(user.Wwid) || l.SharedGroups.Any(myGroups.Contains))).ToList());
        }

        public string FloorNameOf(int buildingId, int floorNo) => MapFloors.FirstOrDefault(f => f.BuildingId == buildingId && f.FloorNo == floorNo)?.FloorName ?? "Floor " + floorNo;
        public int FloorEntityOf(int buildingId, int floorNo) => MapFloors.FirstOrDefault(f => f.BuildingId == buildingId && f.FloorNo == floorNo)?.FloorId ?? 0;

        // A room's settings, kept from the first time it is asked for (from the default); null for a room the building doesn't have.
        public RoomSetting RoomSettingOf(int buildingId, string roomName)
        {
            var room = MapRooms.FirstOrDefault(r => r.BuildingId == buildingId && string.Equals(r.RoomName, roomName?.Trim(), StringComparison.OrdinalIgnoreCase));
            if (room == null) return null;
            var setting = RoomSettings.FirstOrDefault(s => s.BuildingId == buildingId && s.RoomName == room.RoomName);
            if (setting == null)
                RoomSettings.Add(setting = new RoomSetting { BuildingId = buildingId, RoomName = room.RoomName, AcOn = RoomControlDefault.AcOn, FanSpeed = RoomControlDefault.FanSpeed, SetPoint = RoomControlDefault.SetPoint, Lighting = RoomControlDefault.Lighting });
            return setting;
        }
    }

    public static class Bulletin
    {
        const string Api = "/iBemsServices/api/";
        static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;
        static readonly string[] DateFormats = { "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd H:mm:ss", "yyyy-MM-dd HH:mm", "yyyy-MM-dd" };

        // The app sends its own clock as currentTime ("yyyy-MM-dd HH:mm:ss"); "now" follows it.
        static DateTime Now(string currentTime) => ParseDate(currentTime) ?? DateTime.Now;
        static DateTime? ParseDate(string text) =>
            DateTime.TryParseExact(text?.Trim().Split('.')[0], DateFormats, Invariant, DateTimeStyles.None, out var t) ? t : null;
        static string Full(DateTime? t) => t?.ToString("yyyy-MM-dd HH:mm:ss", Invariant) ?? "";
        static string Stamp(DateTime t) => t.ToString("dd-MM-yyyy hh:mm tt", Invariant);
        static string BaseUrl(HttpRequest request) => $"{request.Scheme}://{request.Host}/iBemsServices/";
        static IResult Null() => Results.Content("null", "application/json");

        static List<string> Strings(JObject body, string name) => body.Field(name) is JArray array ? array.Select(t => (string)t).Where(s => !string.IsNullOrWhiteSpace(s)).Distinct().ToList() : new List<string>();

        static List<string> EndingIn(BulletinPost p, DateTime now)
        {
            if (!Store.IsActive(p, now)) return new List<string> { p.Status == "archived" ? "Archived" : "Expired", "#BBBBBB" };
            if (p.Start > now) return new List<string> { "Starts " + p.Start.ToString("dd/MM/yyyy HH:mm", Invariant), "#0071C5" };
            var left = p.End - now;
            var text = left.TotalDays >= 1 ? $"Ends in {(int)left.TotalDays} day(s)" : left.TotalHours >= 1 ? $"Ends in {(int)left.TotalHours} hour(s)" : $"Ends in {Math.Max(1, (int)left.TotalMinutes)} min";
            return new List<string> { text, left.TotalDays >= 1 ? "#252525" : "#C4262E" };
        }

        // AllPostData, as the lists show it.
        static object PostJson(Store store, BulletinPost p, User reader, DateTime now, string baseUrl)
        {
            var author = store.FindUser(p.Wwid);
            return new
            {
                postId = p.PostId, title = p.Title, description = p.Description, image = Store.ImageUrl(baseUrl, p.ImageName),
                bulletinCategory = store.BulletinCategories.FirstOrDefault(c => c.BulletinCategoryId == p.Category)?.MobileCategoryName ?? "",
                createdBy = author?.DisplayName ?? p.Wwid, creatorImage = author?.UserImage ?? "", creatorInitial = Store.Initials(author),
                venue = p.Venue, venueTime = p.EventFrom?.ToString("dd/MM/yyyy HH:mm", Invariant) ?? "", venueEndTime = p.EventTo?.ToString("dd/MM/yyyy HH:mm", Invariant) ?? "",
                endingIn = EndingIn(p, now), displays = p.Areas, eventCreated = p.Created.ToString("yyyy-MM-dd", Invariant),
                isRead = p.ReadBy.Contains(reader.Wwid), sharedWith = p.SharedTo, floorName = p.Floors
            };
        }

        // CreatePostBody, as the create page reads it back to edit or repost.
        static object PostBodyJson(BulletinPost p, DateTime now, string baseUrl) => new
        {
            postId = p.PostId, postedBy = p.Wwid, title = p.Title, description = p.Description, image = Store.ImageUrl(baseUrl, p.ImageName), buildingId = p.BuildingId,
            isDisplay = p.IsDisplay, category = p.Category, isMobile = 1, floorId = p.Floors, areaId = p.Areas, groupId = p.GroupIds, sharedTo = p.SharedTo,
            fromLocation = p.Venue, eventvenue = p.Venue, eventFromTime = Full(p.EventFrom), eventToTime = Full(p.EventTo),
            PostStartDateTime = Full(p.Start), PostEndDateTime = Full(p.End), currentTime = Full(now)
        };

        static string PostError(Store store, User user, JObject body, BulletinPost post, DateTime now)
        {
            int postId = body.Int("postId"), category = body.Int("category"), buildingId = body.Int("buildingId");
            DateTime? start = ParseDate(body.Str("PostStartDateTime")), end = ParseDate(body.Str("PostEndDateTime"));
            var tenant = store.FindBuilding(buildingId)?.TenantId;
            if (user == null) return "User not found";
            if (store.IsBulletinBlocked(user)) return "You have been blocked from posting";
            if (postId != 0 && (post == null || post.Wwid != user.Wwid)) return "Post not found";
            if (tenant == null) return "Unknown building";
            if (string.IsNullOrWhiteSpace(body.Str("title"))) return "Title is empty";
            if (!store.BulletinCategories.Any(c => c.BulletinCategoryId == category && c.TenantId == tenant && c.IsEnable == 1)) return "Unknown category";
            if (start == null || end == null || end <= start) return "The validity period is not valid";
            if (end <= now) return "The post would end in the past";
            if (category == 2 && (string.IsNullOrWhiteSpace(body.Str("eventvenue")) || ParseDate(body.Str("eventFromTime")) is not DateTime from
                || ParseDate(body.Str("eventToTime")) is not DateTime to || to < from)) return "An event needs a venue and its times";
            if (body.Int("isDisplay") == 1 && Store.Csv(body.Str("floorId")).Count == 0) return "Choose the floors to display it on";
            if (body.Int("isDisplay") != 1 && Store.Csv(body.Str("groupId")).Count == 0) return "Choose the groups to share it with";
            if (Store.Csv(body.Str("groupId")).Any(id => !store.EatingGroups.Any(g => g.GroupId.ToString() == id))) return "Unknown group";
            if ((post == null || !Store.IsActive(post, now)) && store.ActivePostCount(user, now) >= store.BulletinMaxPostCount) return "Post limit reached";
            return null;
        }

        static JObject LockerJson(Store store, Locker l, DateTime now, string baseUrl)
        {
            var left = l.ValidUntil - now;
            return JObject.FromObject(new
            {
                floorName = store.FloorNameOf(l.BuildingId, l.FloorNo), lockerEntityId = l.LockerEntityId, lockerImgURL = Store.ImageUrl(baseUrl, l.ImageName),
                lockerNo = l.LockerNo, lockerStatus = "OCCUPIED", usedFrom = Stamp(l.UsedFrom), zoneName = "Zone " + l.Zone, isNotificationEnabled = l.IsNotificationEnabled,
                validity = left.TotalDays > 5 ? "More than 5 days" : $"{Math.Max(0, (int)Math.Ceiling(left.TotalDays))} day(s)"
            }, JsonSerializer.Create(Store.ReplySettings));
        }

        // Free and total lockers of a floor or zone, with the percentage and its colour.
        static JObject Counts(Store store, string entity, int entityId, List<Locker> lockers, DateTime now)
        {
            int total = lockers.Count, free = lockers.Count(l => !store.IsLockerTaken(l, now)), percent = total == 0 ? 0 : free * 100 / total;
            return JObject.FromObject(new { entity, entityID = entityId, totalLockerCount = total, freeLockerCount = free, freeLockerPercentage = percent, color = percent > 50 ? "#7AB800" : percent > 20 ? "#FDB813" : "#C4262E" });
        }

        // Free lockers now, by floor and zone; the employee's floor (else the first with lockers) comes first in lockerCurrentData. Null when the building has none.
        static object FreeLockers(Store store, User user, int buildingEntityId, DateTime now)
        {
            var lockers = store.Lockers.Where(l => l.BuildingId == buildingEntityId).ToList();
            if (lockers.Count == 0) return null;
            var floors = lockers.GroupBy(l => l.FloorNo).OrderBy(g => g.Key).ToList();
            var employeeFloor = floors.Any(g => g.Key == user.FloorNo && user.BuildingId == buildingEntityId) ? user.FloorNo : floors[0].Key;
            var all = Counts(store, "", 0, lockers, now);
            int free = (int)all["freeLockerCount"], total = lockers.Count;
            return new
            {
                lockerCurrentData = new
                {
                    totalLockerCount = total, availableLockerCount = free, occupiedLockerCount = total - free, availableLockerPercentage = (int)all["freeLockerPercentage"],
                    occupiedLockerPercentage = 100 - (int)all["freeLockerPercentage"], color = (string)all["color"], buildingEntityId,
                    employeeFloorID = employeeFloor, employeeFloorEntityID = store.FloorEntityOf(buildingEntityId, employeeFloor), employeeFloor = store.FloorNameOf(buildingEntityId, employeeFloor),
                    isEmployeeFloor = (user.BuildingId == buildingEntityId && user.FloorNo == employeeFloor).ToString().ToLowerInvariant(),
                    lockerTitle = $"{free} of {total} lockers free"
                },
                lockerCurrentFloorWiseData = floors.Select(g =>
                {
                    var floorEntity = store.FloorEntityOf(buildingEntityId, g.Key);
                    var json = Counts(store, store.FloorNameOf(buildingEntityId, g.Key), floorEntity, g.ToList(), now);
                    json["zonedata"] = new JArray(g.GroupBy(l => l.Zone).OrderBy(z => z.Key).Select((z, i) => Counts(store, "Zone " + z.Key, floorEntity * 100 + i + 1, z.ToList(), now)));
                    return json;
                }).ToList()
            };
        }

        static object Reply(int code, string message, object data) => new { code, message, data };

        public static void Map(WebApplication app, Store store)
        {
            store.LoadBulletin(Path.Combine(AppContext.BaseDirectory, "Bulletin.json"));
            // Home card 18 (my lockers): the user's lockers and the ones shared with the user, with their zone (none: the no-locker card).
            store.CardContent[18] = (user, buildingId) =>
            {
                var (mine, sharedWithMe) = store.LockersOf(user, buildingId, DateTime.Now);
                return JObject.FromObject(new
                {
                    tData = new[] { new
                    {
                        mylocker = mine.Select(l => new { zoneName = "Zone " + l.Zone, lockerTitle = l.Title, lockerNo = l.LockerNo }),
                        sharedbyothers = sharedWithMe.Select(l => new { zoneName = "Zone " + l.Zone, sharedLockerTitle = l.Title, lockerNo = l.LockerNo })
                    } }
                });
            };
            // Home card 19 (free lockers): the building's free lockers now, the user's floor first.
            store.CardContent[19] = (user, buildingId) => FreeLockers(store, user, buildingId, DateTime.Now) is object free ? JObject.FromObject(new { tData = new[] { free } }) : null;

            app.MapGet(Api + "bulletinCategory", (int tenantId = 0) =>
            {
                lock (store.Gate) return Store.Reply(new
                {
                    data = store.BulletinCategories.Where(c => c.TenantId == tenantId).Select(c => new { bulletinCategoryId = c.BulletinCategoryId, c.CategoryName, mobileCategoryName = c.MobileCategoryName, isEnable = c.IsEnable }).ToList()
                });
            });

            app.MapGet(Api + "floorDetails", (HttpRequest request, int buildingId = 0) =>
            {
                var user = store.FindUser(request.Headers["wwid"]);
                lock (store.Gate) return Store.Reply(new
                {
                    data = store.MapFloors.Where(f => f.BuildingId == buildingId).OrderBy(f => f.FloorNo).Select(f => new
                    {
                        floorno = f.FloorNo, floorName = f.FloorName, isRead = false, FloorMapImageURL = f.FloorMapImageURL, floorId = f.FloorId,
                        isDefault = user != null && user.BuildingId == f.BuildingId && user.FloorNo == f.FloorNo
                    }).ToList()
                });
            });

            app.MapGet(Api + "getFloreWiseDisplay", (int buildingId = 0) =>
            {
                lock (store.Gate) return Store.Reply(new { data = new { areaName = store.PublicDisplays.TryGetValue(buildingId, out var areas) ? areas : new List<string>() } });
            });

            // type 0: the building's live posts the user may see (category 0 = all; floor = CSV of floor names, empty = all); 1: the user's active posts; 2: the user's archived or ended posts. offset is the page index.
            app.MapPost(Api + "getMobilePost", async (HttpRequest request, int buildingId = 0) =>
            {
                var body = await Store.Body(request);
                var user = store.FindUser(body.Str("wwid"));
                var now = Now(body.Str("currentTime"));
                int type = body.Int("type"), category = body.Int("category"), limit = Math.Max(1, body.Int("limit")), offset = Math.Max(0, body.Int("offset"));
                var floors = Store.Csv(body.Str("floor"));
                lock (store.Gate)
                {
                    var posts = user == null ? new List<BulletinPost>() : store.BulletinPosts.Where(p => type switch
                    {
                        0 => p.BuildingId == buildingId && Store.IsLive(p, now) && store.CanSee(user, p) && (category == 0 || p.Category == category)
                            && (floors.Count == 0 || Store.Csv(p.Floors).Any(f => floors.Contains(f, StringComparer.OrdinalIgnoreCase))),
                        1 => p.Wwid == user.Wwid && Store.IsActive(p, now),
                        2 => p.Wwid == user.Wwid && Store.IsArchived(p, now),
                        _ => false
                    }).OrderByDescending(p => p.Created).Skip(offset * limit).Take(limit).ToList();
                    body["data"] = JArray.FromObject(posts.Select(p => PostJson(store, p, user, now, BaseUrl(request))), JsonSerializer.Create(Store.ReplySettings));
                    body["count"] = store.ActivePostCount(user, now);
                    body["blockedStatus"] = store.IsBulletinBlocked(user);
                    body["maxPostCount"] = store.BulletinMaxPostCount;
                }
                return Store.Reply(body);
            });

            app.MapPost(Api + "userPostReadAction", async (HttpRequest request) =>
            {
                var body = await Store.Body(request);
                var user = store.FindUser(body.Str("wwid"));
                string message;
                lock (store.Gate)
                {
                    var post = store.BulletinPosts.FirstOrDefault(p => p.PostId == body.Int("postId") && p.Status != "deleted");
                    message = user == null ? "User not found" : post == null || !store.CanSee(user, post) ? "Post not found" : "Success";
                    if (message == "Success" && body.Int("isRead") == 1 && !post.ReadBy.Contains(user.Wwid)) post.ReadBy.Add(user.Wwid);
                }
                body["data"] = new JObject { ["message"] = message };
                return Store.Reply(body);
            });

            // type 2 archives, type 3 deletes the user's own posts; all or none.
            app.MapPost(Api + "userPostAction", async (HttpRequest request) =>
            {
                var body = await Store.Body(request);
                var user = store.FindUser(body.Str("wwid"));
                int type = body.Int("type");
                var ids = body.Field("postId") is JArray array ? array.Select(t => (int)t).ToList() : new List<int>();
                string message;
                lock (store.Gate)
                {
                    var posts = store.BulletinPosts.Where(p => ids.Contains(p.PostId) && p.Status != "deleted" && p.Wwid == user?.Wwid).ToList();
                    message = user == null ? "User not found" : type != 2 && type != 3 ? "Unknown action" : ids.Count == 0 || posts.Count != ids.Distinct().Count() ? "Post not found"
                        : type == 2 && posts.Any(p => p.Status == "archived") ? "Post already archived" : "Success";
                    if (message == "Success") foreach (var p in posts) p.Status = type == 2 ? "archived" : "deleted";
                }
                body["code"] = message == "Success" ? 200 : 400;
                body["message"] = message;
                body["data"] = new JObject { ["message"] = message };
                return Store.Reply(body);
            });

            app.MapGet(Api + "getPostById/{postId:int}", (HttpRequest request, int postId) =>
            {
                lock (store.Gate)
                {
                    var post = store.BulletinPosts.FirstOrDefault(p => p.PostId == postId && p.Status != "deleted");
                    return post == null ? Null() : Store.Reply(PostBodyJson(post, DateTime.Now, BaseUrl(request)));
                }
            });

            // New post (postId 0), edit of an active post, or repost of an archived one; the app reads a null reply as failure.
            app.MapPost(Api + "createOrEditPost", async (HttpRequest request) =>
            {
                var (body, file) = await App.Multipart(request);
                var user = store.FindUser(body.Str("postedBy"));
                var now = Now(body.Str("currentTime"));
                lock (store.Gate)
                {
                    var post = body.Int("postId") == 0 ? null : store.BulletinPosts.FirstOrDefault(p => p.PostId == body.Int("postId") && p.Status != "deleted");
                    if (PostError(store, user, body, post, now) != null) return Null();
                    if (post == null) store.BulletinPosts.Add(post = new BulletinPost { PostId = store.BulletinPosts.Select(p => p.PostId).DefaultIfEmpty().Max() + 1, Wwid = user.Wwid });
                    if (!Store.IsActive(post, now)) post.Created = now;
                    post.BuildingId = body.Int("buildingId");
                    post.Title = body.Str("title").Trim();
                    post.Description = body.Str("description") ?? "";
                    post.Category = body.Int("category");
                    post.IsDisplay = body.Int("isDisplay") == 1 ? 1 : 0;
                    post.Floors = post.IsDisplay == 1 ? string.Join(",", Store.Csv(body.Str("floorId"))) : "";
                    post.Areas = post.IsDisplay == 1 ? string.Join(",", Store.Csv(body.Str("areaId"))) : "";
                    post.GroupIds = string.Join(",", Store.Csv(body.Str("groupId")));
                    post.SharedTo = string.Join(",", store.EatingGroups.Where(g => Store.Csv(post.GroupIds).Contains(g.GroupId.ToString())).Select(g => g.GroupName));
                    (post.Start, post.End) = (ParseDate(body.Str("PostStartDateTime")).Value, ParseDate(body.Str("PostEndDateTime")).Value);
                    (post.Venue, post.EventFrom, post.EventTo) = post.Category == 2 ? (body.Str("eventvenue").Trim(), ParseDate(body.Str("eventFromTime")), ParseDate(body.Str("eventToTime"))) : ("", null, null);
                    post.ImageName = file == null || file.Length == 0 ? "" : store.SaveBulletinImage("post-" + post.PostId, file);
                    post.Status = "active";
                    return Store.Reply(PostBodyJson(post, now, BaseUrl(request)));
                }
            });

            app.MapGet("/iBemsServices/bulletinImages/{name}", (string name) =>
            {
                lock (store.Gate) return store.BulletinImages.TryGetValue(name, out var bytes) ? Results.File(bytes, "image/jpeg") : Results.NotFound();
            });

            // The user's lockers in the building (with whom each is shared) and the lockers others share with the user or the user's groups.
            app.MapGet(Api + "whereIsMyLockerForMultiBuildingId", (HttpRequest request, string wwid = null, int buildingEntityId = 0) =>
            {
                var user = store.FindUser(wwid);
                if (user == null) return Store.Reply(Reply(404, "User not found", null));
                var now = DateTime.Now;
                lock (store.Gate)
                {
                    var (mine, sharedWithMe) = store.LockersOf(user, buildingEntityId, now);
                    return Store.Reply(Reply(200, "Success", new
                    {
                        mylocker = mine.Select(l =>
                        {
                            var json = LockerJson(store, l, now, BaseUrl(request));
                            json.Merge(JObject.FromObject(new { email = user.EmailId, lockerId = l.LockerEntityId.ToString(), userName = user.DisplayName, wwid = user.Wwid, lockerTitle = l.Title, lockerDesc = l.Description }));
                            return json;
                        }).ToList(),
                        sharedbyme = mine.Select(l => new
                        {
                            userArr = l.SharedWith.Select(store.FindUser).Where(u => u != null).Select(u => new
                            {
                                sharedusermail = u.EmailId, sharedTime = Stamp(l.SharedTime), shareduserName = u.DisplayName, shareduserwwid = u.Wwid, shareduserMobilewwid = u.Wwid, lockerEntityId = l.LockerEntityId.ToString()
                            }).ToList(),
                            groupArr = l.SharedGroups, sharedLockerDesc = l.Description, lockerEntityId = l.LockerEntityId.ToString(), sharedLockerTitle = l.Title
                        }).ToList(),
                        sharedbyothers = sharedWithMe.Select(l =>
                        {
                            var owner = store.FindUser(l.OwnerWwid);
                            var json = LockerJson(store, l, now, BaseUrl(request));
                            json.Merge(JObject.FromObject(new { owneremail = owner?.EmailId, ownerwwid = l.OwnerWwid, ownerName = owner?.DisplayName ?? l.OwnerWwid, sharedTime = Stamp(l.SharedTime), sharedLockerTitle = l.Title, sharedLockerDesc = l.Description }));
                            return json;
                        }).ToList()
                    }));
                }
            });

            // Edit (title, description, notification, photo) and share (up to 5 people and 5 groups) the user's own locker.
            app.MapPost(Api + "sharemylockerForMultiBuilding", async (HttpRequest request) =>
            {
                var (body, file) = await App.Multipart(request);
                var user = store.FindUser(body.Str("wwid"));
                List<string> people = Strings(body, "wwidArr"), groups = Strings(body, "groupArr");
                var now = DateTime.Now;
                lock (store.Gate)
                {
                    var locker = store.Lockers.FirstOrDefault(l => l.LockerEntityId == body.Int("lockerEntityId"));
                    string error = user == null ? "User not found"
                        : locker == null || locker.OwnerWwid != user.Wwid || !store.IsLockerTaken(locker, now) ? "This is not your locker"
                        : string.IsNullOrWhiteSpace(body.Str("sharedLockerTitle")) ? "The locker title is empty"
                        : people.Count > 5 || groups.Count > 5 ? "Share with at most 5 people and 5 groups"
                        : people.Any(w => w == user.Wwid || store.FindUser(w) == null) ? "Unknown person to share with"
                        : groups.Any(name => !store.EatingGroups.Any(g => g.GroupName == name)) ? "Unknown group to share with" : null;
                    if (error != null) return Store.Reply(Reply(400, error, new { data = error }));
                    if (!people.OrderBy(w => w).SequenceEqual(locker.SharedWith.OrderBy(w => w)) || !groups.OrderBy(g => g).SequenceEqual(locker.SharedGroups.OrderBy(g => g))) locker.SharedTime = now;
                    (locker.SharedWith, locker.SharedGroups) = (people, groups);
                    (locker.Title, locker.Description) = (body.Str("sharedLockerTitle").Trim(), body.Str("sharedLockerDesc")?.Trim() ?? "");
                    locker.IsNotificationEnabled = body.Str("isNotificationEnabled") == "true" ? "true" : "false";
                    if (file != null && file.Length > 0) locker.ImageName = store.SaveBulletinImage("locker-" + locker.LockerEntityId, file);
                    return Store.Reply(Reply(200, "Success", new { data = people.Count + groups.Count > 0 ? "Your locker is shared" : "Your locker is saved" }));
                }
            });

            // Free lockers now, by floor and zone; the employee's floor (else the first with lockers) comes first in lockerCurrentData.
            app.MapGet(Api + "findfreeLockersForMultiBuilding", (string wwid = null, int buildingEntityId = 0) =>
            {
                var user = store.FindUser(wwid);
                if (user == null) return Store.Reply(Reply(404, "User not found", null));
                var now = DateTime.Now;
                lock (store.Gate)
                {
                    var data = FreeLockers(store, user, buildingEntityId, now);
                    return Store.Reply(data == null ? Reply(404, "No lockers in this building", null) : Reply(200, "Success", data));
                }
            });

            app.MapGet(Api + "lockerFloorListforMobile", (int buildingId = 0) =>
            {
                lock (store.Gate) return Store.Reply(new
                {
                    response = Reply(200, "Success", store.Lockers.Where(l => l.BuildingId == buildingId).Select(l => l.FloorNo).Distinct().OrderBy(n => n)
                        .Select(n => new { floorNo = n, floorEntityId = store.FloorEntityOf(buildingId, n), floorName = store.FloorNameOf(buildingId, n) }).ToList())
                });
            });

            // floorName may name several floors, comma-separated.
            app.MapPost(Api + "lockerGroupListforMobileMultiBuilding", async (HttpRequest request) =>
            {
                var body = await Store.Body(request);
                var floors = Store.Csv(body.Str("floorName"));
                int buildingId = body.Int("buildingId");
                lock (store.Gate) body["response"] = JObject.FromObject(Reply(200, "Success", store.Lockers
                    .Where(l => l.BuildingId == buildingId && floors.Contains(store.FloorNameOf(buildingId, l.FloorNo), StringComparer.OrdinalIgnoreCase))
                    .Select(l => l.Zone).Distinct().OrderBy(z => z).Select(z => new { zoneNo = z, zoneName = "Zone " + z }).ToList()));
                return Store.Reply(body);
            });

            // Room control: each room keeps its A/C switch, fan speed (0 auto, 2 low, 3 medium, 4 high), set point and light level.
            void MapRoomValue(string route, Func<RoomSetting, object> value) =>
                app.MapGet(Api + route, (string roomName = null, int buildingId = 0) =>
                {
                    lock (store.Gate) return store.RoomSettingOf(buildingId, roomName) is RoomSetting s ? Store.Reply(new { code = 200, message = "Success", value = value(s) }) : Store.Reply(Reply(404, "Room not found", null));
                });
            MapRoomValue("getBMSValueForMultiBuilding", s => s.AcOn);
            MapRoomValue("getRoomFanSpeedStatusForMultiBuilding", s => s.FanSpeed);
            MapRoomValue("getBMSPointValueForMultiBuilding", s => s.SetPoint);
            MapRoomValue("getBMSLightingValueForMultiBuilding", s => s.Lighting);

            // The room's building comes in the buildingId header, as RequestProvider sends it.
            void MapRoomSet(string route, Func<RoomSetting, JObject, string> set) =>
                app.MapPost(Api + route, async (HttpRequest request) =>
                {
                    var body = await Store.Body(request);
                    int.TryParse(request.Headers["buildingId"], out var buildingId);
                    lock (store.Gate)
                    {
                        var setting = store.RoomSettingOf(buildingId, body.Str("roomName"));
                        var error = setting == null ? "Room not found" : set(setting, body);
                        body["code"] = error == null ? 200 : 400;
                        body["message"] = error ?? "Success";
                    }
                    return Store.Reply(body);
                });
            static bool Number(JObject body, out double value) => double.TryParse(body.Str("value"), NumberStyles.Float, Invariant, out value);
            MapRoomSet("setBMSValueForMultiBuilding", (s, body) => body.Str("value") is "0" or "1" ? Set(() => s.AcOn = int.Parse(body.Str("value"))) : "The value must be 0 or 1");
            MapRoomSet("setBMSFanSpeedValueForMultiBuilding", (s, body) => body.Str("value") is "0" or "2" or "3" or "4" ? Set(() => s.FanSpeed = int.Parse(body.Str("value"))) : "Unknown fan speed");
            MapRoomSet("setBMSSetPointValueForMultiBuilding", (s, body) => Number(body, out var v) && v >= store.RoomSetPointRange[0] && v <= store.RoomSetPointRange[1]
                ? Set(() => s.SetPoint = (int)Math.Ceiling(v)) : $"The set point must be {store.RoomSetPointRange[0]}-{store.RoomSetPointRange[1]}");
            MapRoomSet("setBMSLightingValueForMultiBuilding", (s, body) => body.Str("command") == "Off" ? Set(() => s.Lighting = "0")
                : body.Str("command") == "Dim" && Number(body, out var v) && v >= 0 && v <= 100 ? Set(() => s.Lighting = v.ToString(Invariant)) : "The light level must be 0-100");
        }

        static string Set(Action apply) { apply(); return null; }
    }
}
