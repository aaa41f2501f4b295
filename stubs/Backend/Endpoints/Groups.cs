// Stand-in for the iBemsServices backend: part 008's groups and group chat endpoints (group details, create, edit, members, exit, delete, user list, chat and ride chat notifications).
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace jalvoVan.Backend
{
    public class ChatNotification { public int GroupId, RideId; public string GroupName, Message, From, To; public DateTime Sent; }

    public partial class Store
    {
        [JsonIgnore] public readonly List<ChatNotification> ChatNotifications = new();
        [JsonIgnore] public readonly Dictionary<string, byte[]> GroupImages = new(StringComparer.OrdinalIgnoreCase);

        public EatingGroup FindGroup(int id) => EatingGroups.FirstOrDefault(g => g.GroupId == id);

        public static JObject GroupJson(Store store, EatingGroup g) => JObject.FromObject(new
        {
            groupName = g.GroupName, groupAdmin = g.GroupAdmin, groupId = g.GroupId, groupImage = g.GroupImage,
            memberList = g.Members.Select(m => store.FindUser(m)).Where(u => u != null).Select(u => new { wwid = u.Wwid, name = u.DisplayName, memberImg = u.UserImage ?? "" })
        });

        // A carpool ride's chat: its driver and the passengers who haven't cancelled.
        public List<string> RidersOf(CarpoolRide ride) => ride.Passengers.Where(p => p.Status != "Cancelled").Select(p => p.PassengerWwid).Prepend(ride.DriverWwid).ToList();

        // Who may be added to a chat group: active employees (no guests, no blocked users).
        public bool CanChat(User u) => u != null && !u.Blocked && !IsGuestUser(u);
    }

    public static class Groups
    {
        const string Api = "/iBemsServices/api/";

        static JObject Status(int code, string message, object data = null) => JObject.FromObject(new { code, message, data = data ?? new List<string>() });

        static IResult Answer(JObject body, int code, string message, object data = null)
        {
            body["response"] = Status(code, message, data);
            return Store.Reply(body);
        }

        static string Caller(HttpRequest request) => request.Headers["wwid"].ToString();

        static string SaveImage(Store store, HttpRequest request, int groupId, byte[] file)
        {
            var name = $"group{groupId}-{store.GroupImages.Count + 1}.png";
            store.GroupImages[name] = file;
            return $"{request.Scheme}://{request.Host}/iBemsServices/groupImages/{name}";
        }

        static List<string> Wwids(JObject body) => (body.Field("memberList") as JArray ?? new JArray()).OfType<JObject>().Select(m => m.Str("wwid")).Where(w => w != null).ToList();

        public static void Map(WebApplication app, Store store)
        {
            app.MapGet("/iBemsServices/groupImages/{name}", (string name) =>
            {
                lock (store.Gate) return store.GroupImages.TryGetValue(name, out var bytes) ? Results.File(bytes, "image/png") : Results.NotFound();
            });

            app.MapGet(Api + "getGroupDetailsById", (int groupId = 0) =>
            {
                lock (store.Gate)
                {
                    var g = store.FindGroup(groupId);
                    return Store.Reply(new { response = g == null ? Status(404, "Group not found") : Status(200, "Success", new[] { Store.GroupJson(store, g) }) });
                }
            });

            // The colleagues of the building the app names; the app passes the page number as offset (0, 1, 2, ...); a page past the end answers 204 so the app stops asking.
            app.MapGet(Api + "GetMasterUserList", (int limit = 50, int offset = 0, string search = null, int buildingId = 0) =>
            {
                lock (store.Gate)
                {
                    var users = store.Users.Where(store.CanChat).Where(u => u.BuildingId == buildingId).Where(u => string.IsNullOrWhiteSpace(search) || new[] { u.DisplayName, $"{u.FirstName} {u.LastName}", u.EmailId, u.Wwid }
                        .Any(s => s != null && s.Contains(search.Trim(), StringComparison.OrdinalIgnoreCase))).OrderBy(u => u.FirstName).ThenBy(u => u.LastName);
                    var page = users.Skip(Math.Max(0, offset) * Math.Max(1, limit)).Take(Math.Max(1, limit))
                        .Select(u => new { wwid = u.Wwid, name = $"{u.FirstName} {u.LastName}", displayName = u.DisplayName, imgUrl = u.UserImage ?? "" }).ToList();
                    return Store.Reply(new { response = page.Count == 0 ? Status(204, "No data available") : Status(200, "Success", page) });
                }
            });

            app.MapPost(Api + "createGroup", async (HttpRequest request) =>
            {
                var (body, file) = await App.Multipart(request);
                var owner = store.FindUser(body.Str("ownerId"));
                var name = body.Str("groupName")?.Trim();
                lock (store.Gate)
                {
                    var members = Wwids(body).Append(owner?.Wwid).Where(w => w != null).Select(store.FindUser).ToList();
                    if (owner == null || owner.Wwid != Caller(request)) return Answer(body, 403, "Only the signed-in user can create a group for themselves");
                    if (string.IsNullOrEmpty(name) || name.Length > 25) return Answer(body, 400, "The group name must have 1 to 25 characters");
                    if (members.Any(u => !store.CanChat(u))) return Answer(body, 400, "Unknown or unavailable member");
                    var wwids = members.Select(u => u.Wwid).Distinct().ToList();
                    if (wwids.Count < 2) return Answer(body, 400, "Add at least one colleague");
                    var group = new EatingGroup { GroupId = store.EatingGroups.Select(g => g.GroupId).DefaultIfEmpty(0).Max() + 1, GroupName = name, GroupAdmin = owner.Wwid, Members = wwids };
                    if (file?.Length > 0) group.GroupImage = SaveImage(store, request, group.GroupId, file);
                    store.EatingGroups.Add(group);
                    return Answer(body, 200, "Group created", new[] { group.GroupId.ToString() });
                }
            });

            // imgExists false: rename only; imgExists with onlyImageUpdate: the photo only; imgExists alone: both. Only the admin edits.
            app.MapPost(Api + "editGroup", async (HttpRequest request) =>
            {
                var (body, file) = await App.Multipart(request);
                bool image = (bool?)body.Field("imgExists") == true, onlyImage = image && (bool?)body.Field("onlyImageUpdate") == true;
                var name = body.Str("groupName")?.Trim();
                lock (store.Gate)
                {
                    var group = store.FindGroup(body.Int("groupId"));
                    if (group == null) return Answer(body, 404, "Group not found");
                    if (group.GroupAdmin != Caller(request)) return Answer(body, 403, "Only the group admin can edit the group");
                    if (!onlyImage && (string.IsNullOrEmpty(name) || name.Length > 25)) return Answer(body, 400, "The group name must have 1 to 25 characters");
                    if (image && !(file?.Length > 0)) return Answer(body, 400, "No image");
                    if (!onlyImage) group.GroupName = name;
                    if (image) group.GroupImage = SaveImage(store, request, group.GroupId, file);
                    return Answer(body, 200, "Group updated");
                }
            });

            app.MapPost(Api + "addMember", async (HttpRequest request) =>
            {
                var body = await Store.Body(request);
                lock (store.Gate)
                {
                    var group = store.FindGroup(body.Int("groupId"));
                    if (group == null) return Answer(body, 404, "Group not found");
                    if (group.GroupAdmin != Caller(request)) return Answer(body, 403, "Only the group admin can add members");
                    var users = Wwids(body).Select(store.FindUser).ToList();
                    if (users.Count == 0 || users.Any(u => !store.CanChat(u))) return Answer(body, 400, "Unknown or unavailable member");
                    var added = users.Select(u => u.Wwid).Distinct().Where(w => !group.Members.Contains(w)).ToList();
                    if (added.Count == 0) return Answer(body, 400, "Already in the group");
                    group.Members.AddRange(added);
                    return Answer(body, 200, "Members added");
                }
            });

            // isExitGroup: the caller leaves (the admin can't: the admin deletes the group); otherwise the admin removes the listed members.
            app.MapPost(Api + "deleteMember", async (HttpRequest request) =>
            {
                var body = await Store.Body(request);
                var caller = Caller(request);
                bool exit = (bool?)body.Field("isExitGroup") == true;
                lock (store.Gate)
                {
                    var group = store.FindGroup(body.Int("groupId"));
                    var wwids = Wwids(body);
                    if (group == null) return Answer(body, 404, "Group not found");
                    if (exit && (wwids.Count != 1 || wwids[0] != caller)) return Answer(body, 403, "Only the member can leave the group");
                    if (!exit && group.GroupAdmin != caller) return Answer(body, 403, "Only the group admin can remove members");
                    if (wwids.Contains(group.GroupAdmin)) return Answer(body, 400, "The admin can't leave the group; delete it instead");
                    if (wwids.Count == 0 || wwids.Any(w => !group.Members.Contains(w))) return Answer(body, 400, "Not a member of the group");
                    group.Members.RemoveAll(wwids.Contains);
                    return Answer(body, 200, exit ? "You left the group" : "Member removed");
                }
            });

            app.MapPost(Api + "deleteGroup", async (HttpRequest request, int groupid = 0) =>
            {
                var body = await Store.Body(request);
                lock (store.Gate)
                {
                    var group = store.FindGroup(groupid);
                    if (group == null) return Answer(body, 404, "Group not found");
                    if (group.GroupAdmin != Caller(request)) return Answer(body, 403, "Only the group admin can delete the group");
                    store.EatingGroups.Remove(group);
                    return Answer(body, 200, "Group deleted");
                }
            });

            // A chat message: one notification for each other member.
            app.MapPost(Api + "groupChatNotification", async (HttpRequest request) =>
            {
                var body = await Store.Body(request);
                var from = body.Str("userWwid");
                lock (store.Gate)
                {
                    var group = store.FindGroup(body.Int("groupId"));
                    if (group == null) return Answer(body, 404, "Group not found");
                    if (!group.Members.Contains(from)) return Answer(body, 403, "Not a member of the group");
                    if (string.IsNullOrWhiteSpace(body.Str("message"))) return Answer(body, 400, "Empty message");
                    store.ChatNotifications.AddRange(group.Members.Where(m => m != from).Select(m => new ChatNotification
                    { GroupId = group.GroupId, GroupName = group.GroupName, Message = body.Str("message"), From = from, To = m, Sent = DateTime.UtcNow }));
                    return Answer(body, 200, "Success");
                }
            });

            app.MapPost(Api + "getRideParticipantsForChat", async (HttpRequest request) =>
            {
                var body = await Store.Body(request);
                lock (store.Gate)
                {
                    var ride = store.CarpoolRides.FirstOrDefault(r => r.Id == body.Int("id"));
                    if (ride == null) return Store.Reply(new { code = 404, message = "Ride not found", data = new object[0], id = body.Int("id") });
                    object Row(string wwid, CarpoolPassengerRide p) => new
                    {
                        rideAsDriver = p == null ? 1 : 0, userImage = store.FindUser(wwid)?.UserImage ?? "", name = store.NameOf(wwid), wwid,
                        driverRideId = ride.Id, driverRideStatus = ride.Status, PassengerRideId = p?.Id ?? 0, passengerRideStatus = p?.Status ?? ""
                    };
                    var rows = ride.Passengers.Where(p => p.Status != "Cancelled").Select(p => Row(p.PassengerWwid, p)).Prepend(Row(ride.DriverWwid, null)).ToList();
                    return Store.Reply(new { code = 200, message = "Success", data = rows, id = ride.Id });
                }
            });

            app.MapPost(Api + "sendNotificationForRideChat", async (HttpRequest request) =>
            {
                var body = await Store.Body(request);
                var from = body.Str("wwid");
                lock (store.Gate)
                {
                    var ride = store.CarpoolRides.FirstOrDefault(r => r.Id == body.Int("id"));
                    var riders = ride == null ? new List<string>() : store.RidersOf(ride);
                    string error = ride == null ? "Ride not found" : !riders.Contains(from) ? "Not in the ride" : string.IsNullOrWhiteSpace(body.Str("message")) ? "Empty message" : null;
                    body["code"] = ride == null ? 404 : error == null ? 200 : 400;
                    if (error != null) body["message"] = error;
                    else store.ChatNotifications.AddRange(riders.Where(w => w != from).Select(w => new ChatNotification { RideId = ride.Id, Message = body.Str("message"), From = from, To = w, Sent = DateTime.UtcNow }));
                    body["data"] = new JArray();
                    return Store.Reply(body);
                }
            });
        }
    }
}
