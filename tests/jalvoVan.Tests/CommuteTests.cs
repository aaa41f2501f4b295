// Commute (issue 18, jobs 1-3): the commute home with the home location, today's routes and suggested rides; setting the home location; saved routes created, shown and deleted.
using Xunit;

namespace jalvoVan.Tests
{
    [Collection("app")]
    public class CommuteTests
    {
        static readonly string[] OpenCommute = { "menu", "tap Commute", "wait 3" };

        [Fact]
        public async Task TheCommuteHomeShowsMyHomeTodaysRoutesAndSuggestedRides()
        {
            await using var app = await AppRun.StartAsync();
            var screen = AppRun.LastScreen(app.Run(MyCarTests.LogInDana.Concat(OpenCommute).ToArray()));
            lock (app.Store.Gate) Assert.Contains("Home (" + app.Store.CommuteHomes["10000003"].LocationName + ")", screen);
            Assert.Contains("Bus to work", screen);
            Assert.Contains("Train Kfar Saba - Tel Aviv", screen);
            Assert.Contains("Bike", screen);
        }

        [Fact]
        public async Task TheHomeLocationIsSetFromAPlace()
        {
            await using var app = await AppRun.StartAsync();
            lock (app.Store.Gate) app.Store.CommuteHomes.Remove("10000003");
            var output = app.Run(MyCarTests.LogInDana.Concat(OpenCommute).Concat(new[]
            {
                "tap Proceed", "wait", "type addressEntry Weizmann", "wait 2", "tap row 1", "tap Check_Icon.png", "wait 3",
            }).ToArray());
            Assert.Contains("Home (Weizmann St 60, Kfar Saba, Israel)", AppRun.LastScreen(output));
            lock (app.Store.Gate)
            {
                var home = app.Store.CommuteHomes["10000003"];
                Assert.Equal(("Weizmann St 60, Kfar Saba, Israel", "Israel"), (home.LocationName, home.Country));
            }
        }

        [Fact]
        public async Task ASavedRouteIsCreatedAndShownAndAnotherIsDeleted()
        {
            await using var app = await AppRun.StartAsync();
            var output = app.Run(MyCarTests.LogInDana.Concat(OpenCommute).Concat(new[]
            {
                "tap Commute Route", "tap Saved routes", "wait 3", "tap button #4", "tap button #3", "wait 2",
                "type Route Morning train", "tap MON", "tap Done", "wait 3", "tap button #2", "tap Delete", "wait 3",
            }).ToArray());
            Assert.Contains("[toast] Route saved successfully", output);
            var screen = AppRun.LastScreen(output);
            Assert.Matches(@"1\) Morning train\s+Days:\s+Mon\s", screen);
            Assert.DoesNotContain("Bus to work", screen);
            lock (app.Store.Gate)
            {
                var route = app.Store.CommuteSettings.Single(s => (string)s["wwid"] == "10000003");
                Assert.Equal(("Morning train", "Train", 1, 0), ((string)route["title"], (string)route["commuteModeName"], (int)route["dayMondayActive"], (int)route["daySundayActive"]));
            }
        }
    }
}
