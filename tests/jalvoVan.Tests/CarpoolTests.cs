// Carpool (issue 17, jobs 1 and 2): the carpool home with my home location, today's direction and the offers and requests
// around it; offering a ride (create driver) and requesting one (create passenger) at the times picked on the screen (issue 24),
// and my requests edited and deleted from Requested by me.
using jalvoVan.Backend;
using Newtonsoft.Json.Linq;
using Xunit;
using static jalvoVan.Tests.AppRun;

namespace jalvoVan.Tests
{
    [Collection("app")]
    public class CarpoolTests
    {
        internal static readonly string[] OpenCarpool = { "menu", "tap Carpool", "wait" };

        // An offer made from the carpool home; picks (e.g. of its times) come before Done.
        internal static string[] Offer(string title, params string[] picks) =>
            new[] { "tap Create ride", "tap button #2", "wait", "type Give " + title }.Concat(picks).Concat(new[] { "tap Done", "wait" }).ToArray();

        [Fact]
        public async Task TheCarpoolHomeShowsMyLocationAndTheRidesAroundItAndAnOfferAndARequestAreStoredAndMyRequestsEditedAndDeleted()
        {
            await using var app = await AppRun.StartAsync();
            var output = app.Run(LogInAndOnboardTestUser.Concat(OpenCarpool).Concat(new[]
            {
                "tap Proceed", "wait", "tap Kfar Saba Center", "tap Save", "wait",
            }).ToArray());

            Assert.Contains("=== CarpoolMainPage", output);
            Assert.Contains("Tester Tal!", output);
            var home = AppRun.LastScreen(output);
            // Today's direction runs between the building's office and my home; the seeded driver stops at Kfar Saba
            // and the seeded passenger lives there.
            Assert.Contains("IR4Office", home);
            Assert.Contains("Kfar Saba Center", home);
            Assert.Contains("Levi Dana", home);
            Assert.Contains("Guest Gil", home);
            lock (app.Store.Gate) Assert.Equal(102, app.Store.CarpoolHomes["10000001"]);

            var offer = app.Run(LogInTestUser.Concat(OpenCarpool).Concat(Offer("Evening ride home",
                "tap HomeTimePicker", "time HomeTimePicker 07:45", "tap OfficeTimePicker", "time OfficeTimePicker 18:30")).ToArray());
            Assert.DoesNotContain("Tester Tal!", offer);
            Assert.Contains("[toast] Ride offer created", offer);
            Assert.Contains("Evening ride home", AppRun.LastScreen(offer));

            // An older request of mine waits in Requested by me: the new request lands there after it, the older one is deleted
            // (its row's first button) and the new one edited (its row's second button) to leave the office later.
            lock (app.Store.Gate)
                app.Store.PassengerSettings.Add(JObject.FromObject(new
                {
                    id = app.Store.CarpoolNextId(), title = "Old request", wwid = "10000001", homeLocationId = 102, officeLocationId = 11, commuteFromLabel = "Kfar Saba Center",
                    commuteToLabel = "Office", isRoundTripOpted = 1, fromHomeCommuteTime = "09:00:00 AM", fromOfficeCommuteTime = "06:00:00 PM", startDate = "2024-01-01", endDate = "2099-12-31",
                }));
            var request = app.Run(LogInTestUser.Concat(OpenCarpool).Concat(new[]
            {
                "tap Create ride", "tap button", "wait", "type Title Morning ride in", "tap HomeTimePicker", "time HomeTimePicker 07:10", "tap Done", "wait",
                "tap button", "tap Proceed", "wait", "tap button #2", "wait", "tap OfficeTimePicker", "time OfficeTimePicker 17:50", "tap Done", "wait",
            }).ToArray());
            Assert.Contains("[toast] Ride request created", request);
            Assert.Contains("=== RideRequestsPage: Requested by me", request);
            Assert.Contains("Old request", request);
            Assert.Contains("[toast] Ride request edited", request);
            var edited = AppRun.LastScreen(request);
            Assert.DoesNotContain("Old request", edited);
            Assert.Contains("Morning ride in", edited);
            Assert.Contains("5:50:00 PM", edited);
            Assert.DoesNotContain("[error]", offer + request);

            lock (app.Store.Gate)
            {
                var driver = Assert.Single(app.Store.DriverSettings, s => s.Str("wwid") == "10000001");
                Assert.Equal(("Evening ride home", 102, 11, 2), (driver.Str("title"), driver.Int("homeLocationId"), driver.Int("officeLocationId"), driver.Int("availableSeats")));
                Assert.Equal(("07:45:00 AM", "06:30:00 PM"), (driver.Str("fromHomeCommuteTime"), driver.Str("fromOfficeCommuteTime")));
                var passenger = Assert.Single(app.Store.PassengerSettings, s => s.Str("wwid") == "10000001");
                Assert.Equal(("Morning ride in", 102, 11), (passenger.Str("title"), passenger.Int("homeLocationId"), passenger.Int("officeLocationId")));
                Assert.Equal(("07:10:00 AM", "05:50:00 PM"), (passenger.Str("fromHomeCommuteTime"), passenger.Str("fromOfficeCommuteTime")));
            }
        }

        [Fact]
        public async Task AnOfferWithATitleIAlreadyUseIsRefused()
        {
            await using var app = await AppRun.StartAsync();
            var output = app.Run(LogInAndOnboardTestUser.Concat(OpenCarpool).Concat(new[] { "tap Proceed", "wait", "tap Ra'anana Junction", "tap Save", "wait" })
                .Concat(Offer("Daily ride")).Concat(OpenCarpool).Concat(Offer("daily ride")).ToArray());

            var screen = AppRun.LastScreen(output);
            Assert.Contains("=== CreateDriver", screen);
            Assert.Contains("Data already exists", screen);
            lock (app.Store.Gate) Assert.Single(app.Store.DriverSettings, s => s.Str("wwid") == "10000001");
        }
    }
}
