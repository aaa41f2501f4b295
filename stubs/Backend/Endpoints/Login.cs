// Stand-in for the iBemsServices backend: login endpoints (OpenAPIs isUserExist, authenticateTestUser, getNewAccessToken; api registerUser, getUserInfo, registerUserDeviceInfo).
using System.Text;
using Newtonsoft.Json.Linq;

namespace jalvoVan.Backend
{
    public partial class Store
    {
        [Newtonsoft.Json.JsonIgnore] public readonly Dictionary<string, JObject> Devices = new(StringComparer.OrdinalIgnoreCase);
    }

    public static class Login
    {
        const string Open = "/iBemsServices/OpenAPIs/", Api = "/iBemsServices/api/";

        public static void Map(WebApplication app, Store store)
        {
            app.MapPost(Open + "isUserExist", async (HttpRequest request) =>
            {
                var body = await Store.Body(request);
                var user = store.FindUser(body.Str("emailId"));
                return Store.Reply(new { emailId = body.Str("emailId"), isTestUser = user?.IsTestUser == true ? 1 : 0, userExist = user != null ? "true" : "false" });
            });

            app.MapPost(Open + "authenticateTestUser", async (HttpRequest request) =>
            {
                var body = await Store.Body(request);
                var user = store.FindUser(body.Str("emailId"));
                string password = null;
                try { password = Encoding.UTF8.GetString(Convert.FromBase64String(body.Str("password") ?? "")); } catch (FormatException) { }
                if (user == null || !user.IsTestUser || password == null || password != user.Password)
                    return Store.Reply(new { emailId = body.Str("emailId"), isValidUser = false });
                var reply = store.UserDetails(user);
                reply.Merge(JObject.FromObject(new { emailId = user.EmailId, isValidUser = true, isTestUser = 1, userActive = user.Blocked ? 0 : 1 }));
                return Store.Reply(reply);
            });

            // The app calls this without a body; the user (when known) comes in its "wwid" header, as RequestProvider sends it.
            app.MapGet(Open + "getNewAccessToken", (HttpRequest request) =>
            {
                var (token, expiresOn) = store.IssueToken(store.FindUser(request.Headers["wwid"])?.Wwid);
                return Store.Reply(new { access_token = token, expires_on = expiresOn });
            });

            app.MapGet(Api + "getUserInfo/{wwid}", (string wwid) =>
            {
                var user = store.FindUser(wwid);
                lock (store.Gate) return Store.Reply(new { data = user == null ? new JObject { ["wwid"] = wwid, ["userExist"] = "false" } : store.UserDetails(user) });
            });

            // Company (Azure AD) accounts: the e-mail the sign-in gave names the user; the reply carries its wwid.
            app.MapPost(Api + "registerUser", async (HttpRequest request) =>
            {
                var body = await Store.Body(request);
                var user = store.FindUser(body.Str("emailId"));
                lock (store.Gate) body["data"] = user == null ? new JObject { ["wwid"] = "", ["userExist"] = "false" } : store.UserDetails(user);
                return Store.Reply(body);
            });

            app.MapPost(Api + "registerUserDeviceInfo", async (HttpRequest request) =>
            {
                var body = await Store.Body(request);
                var user = store.FindUser(body.Str("wwid"));
                if (user != null) lock (store.Gate) store.Devices[user.Wwid] = (JObject)body.DeepClone();
                body["message"] = user != null ? "Success" : "User not found";
                return Store.Reply(body);
            });
        }
    }
}
