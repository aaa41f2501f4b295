// Stand-in for the iBemsServices backend: part 007's profile picture and app feedback endpoints (uploadAvatar, saveAppfeedback, getFeedbackType, getAppFeature) and the welcome and what's-new cards.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace jalvoVan.Backend
{
    public class FeedbackValue { public int ValueId; public string Value; }
    public class AppFeedback { public string Wwid, Comments; public int BuildingId, TenantId, AppFeature, FeedbackType; public byte[] Image; public DateTime Received; }
    public class ReleaseNote { public string Platform, AppVersion, WelcomeMsg; public List<string> Notes = new(); }

    public partial class Store
    {
        public List<FeedbackValue> FeedbackTypes = new(), AppFeatures = new();
        public List<ReleaseNote> ReleaseNotes = new();
        [JsonIgnore] public readonly List<AppFeedback> Feedback = new();
        // Uploaded profile pictures by file name, served back at /iBemsServices/avatars/{name}.
        [JsonIgnore] public readonly Dictionary<string, byte[]> Avatars = new(StringComparer.OrdinalIgnoreCase);
    }

    public static class App
    {
        const string Api = "/iBemsServices/api/";

        // The app posts multipart form data: "data" (its JSON model) and, when a photo was taken or picked, "file".
        internal static async Task<(JObject Data, byte[] File)> Multipart(HttpRequest request)
        {
            var form = await request.ReadFormAsync();
            var data = string.IsNullOrWhiteSpace(form["data"]) ? new JObject() : JObject.Parse(form["data"]);
            byte[] file = null;
            if (form.Files["file"] is IFormFile upload)
            {
                using var stream = new MemoryStream();
                await upload.CopyToAsync(stream);
                file = stream.ToArray();
            }
            return (data, file);
        }

        public static void Map(WebApplication app, Store store)
        {
            // Home card 14 (welcome): the user's building and campus.
            store.CardContent[14] = (user, buildingId) => store.FindBuilding(buildingId) is Building b
                ? JObject.FromObject(new { tData = new[] { new { text = $"Welcome to {b.BuildingName}, {user.FirstName}", text1 = b.TenantName } } })
                : null;
            // Home card 17 (what's new): per platform, the release notes of the version the store publishes (the one installed after the update check).
            store.CardContent[17] = (user, buildingId) =>
            {
                ReleaseNote Note(string platform, string listing) => store.ReleaseNotes.FirstOrDefault(n => n.Platform == platform && n.AppVersion == listing?.Split('|')[0].Trim());
                JObject Json(ReleaseNote n) => JObject.FromObject(new { notes = n.Notes, welcomeMsg = n.WelcomeMsg });
                var (android, ios, windows) = (Note("android", store.AppVersions.Android), Note("ios", store.AppVersions.Ios), Note("windows", store.AppVersions.Windows));
                return android == null || ios == null || windows == null ? null : new JObject
                {
                    ["text1"] = $"Version {android.AppVersion}",
                    ["tData"] = new JArray(new JObject { ["Android"] = Json(android), ["ios"] = Json(ios), ["Windows"] = Json(windows) })
                };
            };

            app.MapPost(Api + "uploadAvatar", async (HttpRequest request) =>
            {
                var (body, file) = await Multipart(request);
                var user = store.FindUser(body.Str("wwid"));
                if (user == null || file == null || file.Length == 0)
                    return Store.Reply(new { code = 400, message = user == null ? "User not found" : "No image", data = new List<object>() });
                string url;
                lock (store.Gate)
                {
                    var name = $"{user.Wwid}-{store.Avatars.Count + 1}.png";
                    store.Avatars[name] = file;
                    url = $"{request.Scheme}://{request.Host}/iBemsServices/avatars/{name}";
                    user.UserImage = url;
                }
                return Store.Reply(new { code = 200, message = "Success", data = new[] { new { profileImage = url } } });
            });

            app.MapGet("/iBemsServices/avatars/{name}", (string name) =>
            {
                lock (store.Gate) return store.Avatars.TryGetValue(name, out var bytes) ? Results.File(bytes, "image/png") : Results.NotFound();
            });

            app.MapGet(Api + "getFeedbackType", () => FeedbackValues(store, store.FeedbackTypes));
            app.MapGet(Api + "getAppFeature", () => FeedbackValues(store, store.AppFeatures));

            app.MapPost(Api + "saveAppfeedback", async (HttpRequest request) =>
            {
                var (body, file) = await Multipart(request);
                var user = store.FindUser(body.Str("wwid"));
                string error = user == null ? "User not found"
                    : string.IsNullOrWhiteSpace(body.Str("comments")) ? "Comments must not be empty"
                    : !store.FeedbackTypes.Any(t => t.ValueId == body.Int("feedbackType")) ? "Unknown feedback type" : null;
                if (error == null)
                    lock (store.Gate) store.Feedback.Add(new AppFeedback
                    {
                        Wwid = user.Wwid, Comments = body.Str("comments"), BuildingId = body.Int("buildingId"), TenantId = body.Int("tenantId"),
                        AppFeature = body.Int("appFeature"), FeedbackType = body.Int("feedbackType"), Image = file, Received = DateTime.UtcNow
                    });
                body["response"] = JObject.FromObject(new { code = error == null ? 200 : 400, message = error ?? "Success", data = new List<object>() });
                return Store.Reply(body);
            });
        }

        static IResult FeedbackValues(Store store, List<FeedbackValue> values)
        {
            lock (store.Gate) return Store.Reply(new { response = new { code = 200, message = "Success", data = values.Select(v => new { valueID = v.ValueId, value = v.Value }).ToList() } });
        }
    }
}
