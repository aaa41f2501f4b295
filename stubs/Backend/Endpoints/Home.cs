// Stand-in for the iBemsServices backend: part 007's onboarding and home endpoints (countries, buildings, terms, notifications, hamburger menu, home screen, card and widget settings).
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace jalvoVan.Backend
{
    public class NotificationModule { public int BuildingMapId, BuildingId, NotificationId, Status = 1; public string Value; }
    public class Widget { public int WidgetId, WidgetMapId, IsDefault, IsEnable; public string WidgetName, Icon, WidgetColor; }
    public class Card { public int TemplateId, TemplateMapId, IsEnable; public string TemplateName, TemplateDescription; }

    public partial class Store
    {
        public List<NotificationModule> Notifications = new();
        public List<Widget> Widgets = new();
        public List<Card> Cards = new();
        // Per user (wwid): map id -> isEnable, as saved by the app.
        [JsonIgnore] public readonly Dictionary<string, Dictionary<int, int>> NotificationPrefs = new(StringComparer.OrdinalIgnoreCase), WidgetPrefs = new(StringComparer.OrdinalIgnoreCase), CardPrefs = new(StringComparer.OrdinalIgnoreCase);
        // Home-screen card content per template id; each part's endpoints add theirs (default: template and title only).
        [JsonIgnore] public readonly Dictionary<int, Func<User, int, JObject>> CardContent = new();

        public int Pref(Dictionary<string, Dictionary<int, int>> prefs, string wwid, int mapId, int fallback) =>
            wwid != null && prefs.TryGetValue(wwid, out var map) && map.TryGetValue(mapId, out var value) ? value : fallback;

        public void SavePrefs(Dictionary<string, Dictionary<int, int>> prefs, string wwid, IEnumerable<(int MapId, int IsEnable)> values)
        {
            if (!prefs.TryGetValue(wwid, out var map)) prefs[wwid] = map = new();
            foreach (var (mapId, isEnable) in values) map[mapId] = isEnable;
        }
    }

    public static class Home
    {
        const string Api = "/iBemsServices/api/";

        static object Status(int code, string message) => new { code, data = new List<string>(), message };

        public static void Map(WebApplication app, Store store)
        {
            // Home card 2 (message board): the latest live posts of the building the user may see.
            store.CardContent[2] = (user, buildingId) =>
            {
                var posts = store.BulletinPosts.Where(p => p.BuildingId == buildingId && Store.IsLive(p, DateTime.Now) && store.CanSee(user, p)).OrderByDescending(p => p.Created).Take(5).ToList();
                return JObject.FromObject(new
                {
                    isPostsAvailabale = posts.Count > 0 ? 1 : 0,
                    tData = posts.Select(p => (Post: p, Author: store.FindUser(p.Wwid)))
                        .Select(x => new { text1 = x.Post.Title, text2 = x.Post.Areas, createdBy = x.Author?.DisplayName ?? x.Post.Wwid, creatorImage = x.Author?.UserImage ?? "", CreatorInitial = Store.Initials(x.Author) })
                });
            };
            // Home card 12 (my appointments): the user's upcoming appointments, soonest first.
            store.CardContent[12] = (user, buildingId) => JObject.FromObject(new
            {
                tData = store.SvcAppointments.Where(a => a.Wwid == user.Wwid && Store.ListOf(a, DateTime.Now) == "upcoming").OrderBy(a => a.Start)
                    .Select(a => (Vendor: store.FindVendor(a.VendorServiceId), Event: store.FindEvent(a.VendorServiceId), a.Start))
                    .Select(x => new { text1 = $"{x.Event?.Name ?? x.Vendor?.Name}, {x.Start:dd/MM HH:mm}", text2 = x.Event?.Location ?? x.Vendor?.ShopLocation })
            });

            app.MapGet(Api + "getCountryList", () => Store.Reply(new { response = new { code = 200, data = store.Countries, message = "Success" } }));

            app.MapGet(Api + "getBuildingListByCountry", (int tenantId = 0, int countryId = 0) => Store.Reply(new
            {
                code = 200, message = "Success",
                data = store.Buildings.Where(b => b.CountryId == countryId && (tenantId == 0 || b.TenantId == tenantId)).Select(store.BuildingJson).ToList()
            }));

            // The user's current building first, then the tenant's other buildings.
            app.MapGet(Api + "getBuildingListByWwid", (int tenantId = 0, string wwid = null) =>
            {
                var user = store.FindUser(wwid);
                if (user == null) return Store.Reply(new { code = 404, data = new List<object>(), message = "User not found" });
                lock (store.Gate) return Store.Reply(new
                {
                    code = 200, message = "Success",
                    data = store.Buildings.Where(b => tenantId == 0 || b.TenantId == tenantId).OrderBy(b => b.BuildingId == user.BuildingId ? 0 : 1).Select(store.BuildingJson).ToList()
                });
            });

            app.MapPost(Api + "updateLastAccessedLocation", async (HttpRequest request) =>
            {
                var body = await Store.Body(request);
                var user = store.FindUser(body.Str("wwid"));
                var building = store.FindBuilding(body.Int("buildingId"));
                if (user == null || building == null)
                    body["response"] = JObject.FromObject(new { code = 404, data = new List<object>(), message = user == null ? "User not found" : "Building not found" });
                else
                {
                    lock (store.Gate) user.BuildingId = building.BuildingId;
                    body["response"] = JObject.FromObject(new { code = 200, data = new[] { store.BuildingJson(building) }, message = "Success" });
                }
                return Store.Reply(body);
            });

            app.MapPost(Api + "termsAndPrivacy", async (HttpRequest request) =>
            {
                var body = await Store.Body(request);
                var user = store.FindUser(body.Str("wwid"));
                var accepted = body.Str("termsAccepted")?.ToUpperInvariant();
                bool valid = user != null && accepted is "YES" or "NO";
                if (valid) lock (store.Gate) user.TermsAccepted = accepted;
                body["data"] = JObject.FromObject(valid ? new { code = 200, message = "Success" } : new { code = 400, message = user == null ? "User not found" : "termsAccepted must be YES or NO" });
                return Store.Reply(body);
            });

            app.MapGet(Api + "notificationDetails", (int buildingId = 0, string wwid = null) =>
            {
                var user = store.FindUser(wwid);
                lock (store.Gate) return Store.Reply(new
                {
                    code = 200, message = "Success",
                    data = store.Notifications.Where(n => n.BuildingId == buildingId).Select(n => new
                    {
                        value = n.Value, status = store.Pref(store.NotificationPrefs, user?.Wwid, n.BuildingMapId, n.Status),
                        buildingMapId = n.BuildingMapId, buildingId = n.BuildingId, notificationId = n.NotificationId
                    }).ToList()
                });
            });

            app.MapPost(Api + "saveUserNotificationMapping", async (HttpRequest request) =>
            {
                var body = await Store.Body(request);
                var user = store.FindUser(body.Str("wwid"));
                if (user != null)
                    lock (store.Gate) store.SavePrefs(store.NotificationPrefs, user.Wwid, (body.Field("notifications") as JArray ?? new JArray()).OfType<JObject>().Select(n => (n.Int("buildingMapId"), n.Int("isEnable"))));
                body["response"] = JObject.FromObject(user != null ? Status(200, "Success") : Status(404, "User not found"));
                return Store.Reply(body);
            });

            // A blocked (or unknown) employee gets employeeStatus 0 and isActiveUser false, which the app answers with the blocked alert and exit.
            app.MapGet(Api + "hembergerMenuData", (string role = null, string wwid = null) =>
            {
                var user = store.FindUser(wwid);
                var groups = store.MenuGroups.GetValueOrDefault(user?.Role ?? role ?? "") ?? new List<MenuGroup>();
                return Store.Reply(new
                {
                    data = user == null ? new List<MenuGroup>() : groups,
                    isActiveUser = user != null && !user.Blocked, employeeType = user?.EmployeeType, employeeStatus = user != null && !user.Blocked ? 1 : 0,
                    androidVersion = store.AppVersions.Android, windowsVersion = store.AppVersions.Windows, iosVersion = store.AppVersions.Ios
                });
            });

            app.MapPost(Api + "mobileHomeScreenInfo", async (HttpRequest request, int buildingId = 0) =>
            {
                var body = await Store.Body(request);
                var user = store.FindUser(body.Str("wwid"));
                var cards = new List<JObject>();
                if (user != null && !user.Blocked)
                    lock (store.Gate)
                        foreach (var card in store.Cards.Where(c => store.Pref(store.CardPrefs, user.Wwid, c.TemplateMapId, c.IsEnable) == 1))
                        {
                            var content = store.CardContent.TryGetValue(card.TemplateId, out var make) ? make(user, buildingId) : new JObject { ["tData"] = new JArray() };
                            if (content == null) continue;
                            content["template"] ??= card.TemplateId.ToString();
                            content["title"] ??= card.TemplateName;
                            cards.Add(content);
                        }
                // The app reads the user's bulletin status (blocked "true"/"false", active and maximum post counts) from the last card.
                if (cards.Count > 0) lock (store.Gate) { cards[^1]["blockedStatus"] = store.IsBulletinBlocked(user) ? "true" : "false"; cards[^1]["activePostCount"] = store.ActivePostCount(user, DateTime.Now).ToString(); cards[^1]["maxPostCount"] = store.BulletinMaxPostCount; }
                body["data"] = JArray.FromObject(cards);
                body["isActiveUser"] = user != null && !user.Blocked;
                body["employeeStatus"] = user != null && !user.Blocked ? 1 : 0;
                body["employeeType"] = user?.EmployeeType;
                lock (store.Gate) body["isvalid"] = store.CanOrderFood(user, buildingId, DateTime.Now);
                body["androidVersion"] = store.AppVersions.Android;
                body["windowsVersion"] = store.AppVersions.Windows;
                body["iosVersion"] = store.AppVersions.Ios;
                return Store.Reply(body);
            });

            app.MapGet(Api + "cardSettings", (string wwid = null) =>
            {
                var user = store.FindUser(wwid);
                lock (store.Gate) return Store.Reply(new
                {
                    code = 200, message = "Success",
                    data = store.Cards.Select(c => new
                    {
                        templateName = c.TemplateName, templateId = c.TemplateId, templateMapId = c.TemplateMapId, templateDescription = c.TemplateDescription,
                        isEnable = store.Pref(store.CardPrefs, user?.Wwid, c.TemplateMapId, c.IsEnable)
                    }).ToList()
                });
            });

            app.MapGet(Api + "widgetSettings", (string wwid = null) =>
            {
                var user = store.FindUser(wwid);
                lock (store.Gate) return Store.Reply(new
                {
                    code = 200, message = "Success",
                    data = store.Widgets.Select(w => new
                    {
                        widgetName = w.WidgetName, icon = w.Icon, widgetColor = w.WidgetColor, isDefault = w.IsDefault, widgetId = w.WidgetId, widgetMapId = w.WidgetMapId,
                        isEnable = w.IsDefault == 1 ? 1 : store.Pref(store.WidgetPrefs, user?.Wwid, w.WidgetMapId, w.IsEnable)
                    }).ToList()
                });
            });

            app.MapPost(Api + "saveCardSettings", async (HttpRequest request) => await SaveSettings(store, request, store.CardPrefs, "cards", "templateMapId"));
            app.MapPost(Api + "saveWidgetSettings", async (HttpRequest request) => await SaveSettings(store, request, store.WidgetPrefs, "widgets", "widgetMapId"));
        }

        static async Task<IResult> SaveSettings(Store store, HttpRequest request, Dictionary<string, Dictionary<int, int>> prefs, string listName, string mapIdName)
        {
            var body = await Store.Body(request);
            var user = store.FindUser(body.Str("wwid"));
            if (user != null)
                lock (store.Gate) store.SavePrefs(prefs, user.Wwid, (body.Field(listName) as JArray ?? new JArray()).OfType<JObject>().Select(x => (x.Int(mapIdName), x.Int("isEnable"))));
            body["response"] = JObject.FromObject(user != null ? Status(200, "Success") : Status(404, "User not found"));
            return Store.Reply(body);
        }
    }
}
