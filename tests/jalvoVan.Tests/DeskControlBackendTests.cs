// Tests of the backend stand-in (iBemsServices): part 006's desk control rule (the server keeps a desk's A/C and light levels, an out-of-range
// level is refused, a light change reaches the extended-workspace desks; at most three favourite desks, a removed one leaves the list).
using Newtonsoft.Json.Linq;
using Xunit;

namespace jalvoVan.Tests
{
    public class DeskControlBackendTests : BackendTest
    {
        public DeskControlBackendTests() : base("10000003") { }

        const string Email = "dana.levi@intel.com";

        /// <summary>
        /// The desks are keyed by cubicNumber. ToDictionary throws ArgumentException if a desk is
        /// listed twice, which fails the test.
        /// </summary>
        async Task<Dictionary<string, JObject>> Desks() =>
            ((JArray)(await Send($"iBemsServices/api/getExtendedDeskLocationDetailsForEWC?emailId={Email}&buildingId=4"))["data"])
                .Cast<JObject>().ToDictionary(d => (string)d["cubicNumber"]);

        [Fact]
        public async Task LevelsAreKeptAndFavouritesAreLimited()
        {
            var desk = new { cubicNumber = "3-220", workspaceName = "Open space 3", buildingId = 4, emailId = Email };
            // Level 25 is accepted. The request below, with level 45, is refused with 400 and must
            // leave the stored 25 unchanged.
            Assert.Equal(200, (int)(await Post("v2/changeTemperatureForEWC", new { desk.cubicNumber, desk.workspaceName, desk.buildingId, desk.emailId, ACLevel = "25" }))["code"]);
            Assert.Equal(400, (int)(await Post("v2/changeTemperatureForEWC", new { desk.cubicNumber, desk.buildingId, desk.emailId, ACLevel = "45" }))["code"]);
            var light = await Post("v2/changeLighteLevelForEWC", new
            {
                desk.cubicNumber, desk.buildingId, desk.emailId, LightLevel = "80", isExtendedWorkspaceEnabled = true,
                extendedWorkspaceDeskDetails = new[] { new { DeskId = 40312, DeskName = "3-221" } }
            });
            // The reply's text names the extended desk the light change also reached.
            Assert.Contains("3-221", (string)light["data"]["data"]);

            var desks = await Desks();
            Assert.Equal("25", (string)desks["3-220"]["ACLevel"]);
            Assert.Equal("80", (string)desks["3-220"]["LightLevel"]);
            Assert.Equal("3-221", (string)desks["3-220"]["extendedWorkspaceDeskDetails"][0]["DeskName"]);

            // The seed has one favourite (3-301): two more are accepted, a fourth is refused with 400.
            var added = await Post("saveFavoriteDeskLocation", new { deskLocationMapId = -1, cubicNumber = "3-222", buildingId = 4, emailId = Email, wwid = "10000003" });
            Assert.Equal(200, (int)added["code"]);
            Assert.Equal(200, (int)(await Post("saveFavoriteDeskLocation", new { deskLocationMapId = -1, cubicNumber = "4-101", buildingId = 4, emailId = Email }))["code"]);
            Assert.Equal(400, (int)(await Post("saveFavoriteDeskLocation", new { deskLocationMapId = -1, cubicNumber = "4-102", buildingId = 4, emailId = Email }))["code"]);

            Assert.Equal(200, (int)(await Post("deleteFavoriteDeskLocation", new { deskLocationMapId = (int)added["data"]["deskLocationMapId"] }))["code"]);
            // The list holds the user's own desk 3-220 plus the favourites. The deleted 3-222 and
            // the refused 4-102 are absent.
            Assert.Equal(new[] { "3-220", "3-301", "4-101" }, (await Desks()).Keys.OrderBy(k => k).ToArray());
        }
    }
}
