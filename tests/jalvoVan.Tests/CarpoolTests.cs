// Carpool (issue 17, jobs 1 and 2): the carpool home with my home location, today's direction and the offers and requests
// around it; offering a ride (create driver) and requesting one (create passenger).
using jalvoVan.Backend;
using Xunit;
using static jalvoVan.Tests.AppRun;

namespace jalvoVan.Tests
{
    [Collection("app")]
    public class CarpoolTests
    {
        internal static readonly string[] OpenCarpool = { "menu", "tap Carpool", "wait" };

        internal static string[] Offer(string title) => new[] { "tap Create ride", "tap button #2", "wait", "type Give " + title, "tap Done", "wait" };

        [Fact]
        public async Task TheCarpoolHomeShowsMyLocationAndTheRidesAroundItAndAnOfferAndARequestAreStored()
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

            var offer = app.Run(LogInTestUser.Concat(OpenCarpool).Concat(Offer("Evening ride home")).ToArray());
            Assert.DoesNotContain("Tester Tal!", offer);
            Assert.Contains("[toast] Ride offer created", offer);
            Assert.Contains("Evening ride home", AppRun.LastScreen(offer));

            var request = app.Run(LogInTestUser.Concat(OpenCarpool).Concat(new[]
            {
                "tap Create ride", "tap button", "wait", "type Title Morning ride in", "tap Done", "wait",
            }).ToArray());
            Assert.Contains("[toast] Ride request created", request);
            Assert.Contains("Morning ride in", AppRun.LastScreen(request));
            Assert.DoesNotContain("[error]", offer + request);

            lock (app.Store.Gate)
            {
                var driver = Assert.Single(app.Store.DriverSettings, s => s.Str("wwid") == "10000001");
                Assert.Equal(("Evening ride home", 102, 11, 2), (driver.Str("title"), driver.Int("homeLocationId"), driver.Int("officeLocationId"), driver.Int("availableSeats")));
                var passenger = Assert.Single(app.Store.PassengerSettings, s => s.Str("wwid") == "10000001");
                Assert.Equal(("Morning ride in", 102, 11), (passenger.Str("title"), passenger.Int("homeLocationId"), passenger.Int("officeLocationId")));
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
