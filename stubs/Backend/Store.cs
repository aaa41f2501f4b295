// Stand-in for the iBemsServices backend: the in-memory store, seeded from data.json (each part adds its data in its own partial).
using System.Security.Cryptography;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace jalvoVan.Backend
{
    public class Country { public int CountryId; public string CountryName; public string Pagename; }

    public class Building
    {
        public int BuildingId, CampusId, TenantId, CountryId, CarpoolOfficeLocationId;
        public string BuildingName, TenantName, CarpoolOfficeLocationName, BuildingTimeZone, CurrencySymbol;
        public List<string> Weekends = new();
    }

    public class User
    {
        public string Wwid, FirstName, LastName, DisplayName, EmailId, Password, Status = "active", Role = "user", EmployeeType = "EMP";
        public string UserImage = "", TermsAccepted = "NO", CubicNumber, WorkSpaceName;
        public bool IsTestUser;
        public int BuildingId, FloorNo;
        public bool Blocked => string.Equals(Status, "blocked", StringComparison.OrdinalIgnoreCase);
    }

    public class MenuItem { public string Name, ImageName, NavigationPage; public bool IsEnabled = true; }
    public class MenuGroup { public string GroupName; public bool IsEnabled = true; public List<MenuItem> GroupMember = new(); }
    public class AppVersions { public string Android, Windows, Ios; }

    public partial class Store
    {
        public List<Country> Countries = new();
        public List<Building> Buildings = new();
        public List<User> Users = new();
        public Dictionary<string, List<MenuGroup>> MenuGroups = new(StringComparer.OrdinalIgnoreCase);
        public AppVersions AppVersions = new();

        [JsonIgnore] public readonly object Gate = new();
        [JsonIgnore] public TimeSpan TokenLifetime;
        [JsonIgnore] readonly Dictionary<string, (string Wwid, DateTimeOffset Expires)> tokens = new();

        public static readonly JsonSerializerSettings ReplySettings = new() { ContractResolver = new CamelCasePropertyNamesContractResolver() };

        public static Store Load(string path, TimeSpan tokenLifetime)
        {
            var store = new Store { TokenLifetime = tokenLifetime };
            JsonConvert.PopulateObject(File.ReadAllText(path), store, new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace });
            return store;
        }

        public User FindUser(string idOrEmail) => string.IsNullOrWhiteSpace(idOrEmail) ? null : Users.FirstOrDefault(u =>
            string.Equals(u.Wwid, idOrEmail.Trim(), StringComparison.OrdinalIgnoreCase) || string.Equals(u.EmailId, idOrEmail.Trim(), StringComparison.OrdinalIgnoreCase));

        public Building FindBuilding(int id) => Buildings.FirstOrDefault(b => b.BuildingId == id);

        public (string Token, long ExpiresOn) IssueToken(string wwid)
        {
            var token = Convert.ToBase64String(RandomNumberGenerator.GetBytes(32)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            var expires = DateTimeOffset.UtcNow + TokenLifetime;
            lock (Gate) tokens[token] = (wwid, expires);
            return (token, expires.ToUnixTimeSeconds());
        }

        public bool IsValidToken(string authorization)
        {
            if (!authorization.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase)) return false;
            lock (Gate) return tokens.TryGetValue(authorization.Substring(7).Trim(), out var t) && t.Expires > DateTimeOffset.UtcNow;
        }

        public JObject BuildingJson(Building b)
        {
            var json = JObject.FromObject(b, JsonSerializer.Create(ReplySettings));
            json["countryName"] = Countries.FirstOrDefault(c => c.CountryId == b.CountryId)?.CountryName;
            return json;
        }

        // The app's UserLoginDetails shape (with SsoWwidDetails / AuthenticateTestUserModel extras).
        public JObject UserDetails(User u)
        {
            var b = FindBuilding(u.BuildingId);
            var json = b == null ? new JObject { ["buildingName"] = "" } : BuildingJson(b);
            json.Merge(JObject.FromObject(new
            {
                firstName = u.FirstName, lastName = u.LastName, fullName = u.DisplayName, userImage = u.UserImage,
                userInitial = $"{u.FirstName?.FirstOrDefault()}{u.LastName?.FirstOrDefault()}".ToUpperInvariant(),
                wwid = u.Wwid, userExist = "true", termsAccepted = u.TermsAccepted, isBuildingset = b != null, buildingId = b?.BuildingId ?? 0,
                cubicNumber = u.CubicNumber, floorno = u.FloorNo, workSpaceName = u.WorkSpaceName
            }));
            return json;
        }

        public static IResult Reply(object value) => Results.Content(JsonConvert.SerializeObject(value, ReplySettings), "application/json");

        public static async Task<JObject> Body(HttpRequest request)
        {
            using var reader = new StreamReader(request.Body);
            var text = await reader.ReadToEndAsync();
            return string.IsNullOrWhiteSpace(text) ? new JObject() : JObject.Parse(text);
        }
    }

    public static class JObjectExtensions
    {
        // The app serializes request bodies without a contract resolver: [JsonProperty] names, else the C# names; so look up either case.
        public static JToken Field(this JObject json, string name) => json.GetValue(name, StringComparison.OrdinalIgnoreCase);
        public static string Str(this JObject json, string name) => json.Field(name)?.Type is JTokenType.Null or null ? null : (string)json.Field(name);
        public static int Int(this JObject json, string name) => json.Field(name) is JToken t && t.Type != JTokenType.Null ? (int)t : 0;
    }
}
