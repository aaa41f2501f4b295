// Commute: the commute home with the home location, today's routes and suggested rides; setting the home location; saved routes created, shown and deleted;
// the departure date and time picked on the commute home and a route's times picked when it is saved, one way with only its leg's time;
// the commute home's routes and suggestions in the first commit's cells, and the suggestions' footer opening the transit app.
using Xunit;

namespace jalvoVan.Tests
{
    [Collection("app")]
    public class CommuteTests
    {
        static readonly string[] OpenCommute = { "menu", "tap Commute", "wait 3" };

        [Fact]
        public async Task TheCommuteHomeShowsMyHomeTodaysRoutesAndSuggestedRidesAndThePickedDepartureDateAndTime()
        {
            await using var app = await AppRun.StartAsync();
            // Today's routes are asked from home before 14:00 and from the office from 14:00 on (CommuteMainViewModel.Init): the leg is read on each side of the run.
            string Leg() => DateTime.Now.TimeOfDay < new TimeSpan(14, 0, 0) ? "fromHomeCommuteTime" : "fromOfficeCommuteTime";
            // The leg is read before the run and again after it, so a run crossing 14:00 accepts
            // either leg's time.
            var legs = new[] { Leg() };
            var later = DateTime.Today.AddDays(2);
            var output = app.Run(MyCarTests.LogInDana.Concat(OpenCommute).Concat(new[]
            {
                "tap DatePicker", "date DatePicker " + later.ToString("yyyy-MM-dd"), "wait 2", "tap TimePicker", "time TimePicker 08:05", "wait 2",
                "tap Find more options",
            }).ToArray());
            // The commute home as first opened, before any date or time is picked.
            var screen = AppRun.ScreenAfter(output, "wait 3");
            // These tests read the home and routes of wwid 10000003.
            lock (app.Store.Gate) Assert.Contains("Home (" + app.Store.CommuteHomes["10000003"].LocationName + ")", screen);
            Assert.Contains(DateTime.Today.ToString("dd/MM/yyyy"), screen);
            Assert.Contains("Bus to work", screen);
            Assert.Contains("Train Kfar Saba - Tel Aviv", screen);
            Assert.Contains("Bike", screen);
            // A route's card tells when to leave on that leg, at the store's route's time; a suggestion's shows its distance and its steps.
            lock (app.Store.Gate)
            {
                var route = app.Store.CommuteSettings.Single(s => (string)s["title"] == "Bus to work");
                // Store times are "hh:mm:ss tt" and cards show "hh:mm tt", e.g. "07:30:00 AM"
                // becomes "07:30 AM".
                var leaveTimes = legs.Append(Leg()).Select(leg => DateTime.ParseExact((string)route[leg], "hh:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture).ToString("hh:mm tt", System.Globalization.CultureInfo.InvariantCulture));
                Assert.Contains(leaveTimes, time => System.Text.RegularExpressions.Regex.IsMatch(screen, @"Leave .+ at " + time + "\n"));
            }
            Assert.Matches(@"\d+\.\d km\n", screen);
            Assert.Contains("* Kfar Saba - Tel Aviv\n", screen);
            // The picked date and time are shown, and the suggested rides leave then.
            var picked = AppRun.LastScreen(output);
            Assert.Contains(later.ToString("dd/MM/yyyy"), picked);
            Assert.Contains("8:05:00 AM", picked);
            // The suggested rides leave at the picked 08:05.
            Assert.Contains("08:05 AM - ", picked);
            Assert.Contains("[store] com.tranzmate is not installed", AppRun.ScreenAfter(output, "tap Find more options"));
        }

        [Fact]
        public async Task TheHomeLocationIsSetFromAPlace()
        {
            await using var app = await AppRun.StartAsync();
            // With no home stored the commute home asks for one, which is what Proceed opens.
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
                "type Route Morning train", "tap MON", "toggle CommuteSwitch", "tap HomeTimePicker", "time HomeTimePicker 07:30",
                "tap Done", "wait 3", "tap button #2", "tap Delete", "wait 3",
            }).ToArray());
            Assert.Contains("[toast] Route saved successfully", output);
            var screen = AppRun.LastScreen(output);
            Assert.Matches(@"1\) Morning train\s+Days:\s+Mon\s", screen);
            Assert.DoesNotContain("Bus to work", screen);
            lock (app.Store.Gate)
            {
                // Single: the seeded route was deleted, leaving only the new one for this user.
                var route = app.Store.CommuteSettings.Single(s => (string)s["wwid"] == "10000003");
                Assert.Equal(("Morning train", "Train", 1, 0), ((string)route["title"], (string)route["commuteModeName"], (int)route["dayMondayActive"], (int)route["daySundayActive"]));
                // One way from home: the office leg's time is an empty string.
                Assert.Equal((0, "07:30:00 AM", ""), ((int)route["isRoundTripOpted"], (string)route["fromHomeCommuteTime"], (string)route["fromOfficeCommuteTime"]));
            }
        }
    }
}
