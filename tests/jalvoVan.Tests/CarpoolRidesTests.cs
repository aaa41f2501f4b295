// Carpool rides: looking for a carpool and sending a request, accepting and rejecting requests,
// withdrawing a request of mine, starting a ride, picking up, finishing and cancelling rides (a passenger cancelling their seat too), and the manage-rides list of my offers with their days;
// another date picked on the carpool home and the look-for page reloads their lists for that date.
using System.Text.RegularExpressions;
using jalvoVan.Backend;
using Xunit;
using static jalvoVan.Tests.AppRun;
using static jalvoVan.Tests.CarpoolTests;

namespace jalvoVan.Tests
{
    [Collection("app")]
    public class CarpoolRidesTests
    {
        /// <summary>
        /// Taken once when the type is initialized, in the store's travel-date form.
        /// </summary>
        static readonly string Today = DateTime.Today.ToString("yyyy-MM-dd");
        static readonly DateTime Later = DateTime.Today.AddDays(2);
        /// <summary>
        /// Picks Later on the date picker and waits for the reload; appended last, so the last
        /// screen shows Later's lists.
        /// </summary>
        static readonly string[] PickLater = { "tap DatePicker", "date DatePicker " + Later.ToString("yyyy-MM-dd"), "wait 2" };

        // The test user lives at Kfar Saba Center and drives home from the office today, with Guest Gil and Levi Dana.
        static void SeedDriver(AppRun app, Action<Store, string> seed)
        {
            // Gate is held for the whole seeding; seed runs for 10000004 and then for 10000003, so
            // their ids and list order follow that order.
            lock (app.Store.Gate)
            {
                // 102 is the same location id the seeded rides and requests use for drop-off.
                app.Store.CarpoolHomes["10000001"] = 102;
                foreach (var passenger in new[] { "10000004", "10000003" })
                    seed(app.Store, passenger);
            }
        }

        [Fact]
        public async Task MyOfferFindsThePassengersAtMyStopsAndSendsOneARequestAndAnotherDateFindsThemAgain()
        {
            await using var app = await AppRun.StartAsync();
            var output = app.Run(LogInAndOnboardTestUser.Concat(OpenCarpool).Concat(new[] { "tap Proceed", "wait", "tap Kfar Saba Center", "tap Save", "wait" })
                .Concat(Offer("Daily ride")).Concat(OpenCarpool).Concat(new[] { "tap Show more passengers", "wait", "tap Send request", "tap Request ride", "wait" })
                .Concat(PickLater).ToArray());

            Assert.Contains("=== LookForCarpool: Passenger ride offers", output);
            Assert.Contains("Guest Gil", output);
            Assert.Contains("[toast] Request sent successfully", output);
            Assert.Contains("No rides yet", AppRun.ScreenAfter(output, "wait"));
            // Another date: Guest Gil, asked for today only, is offered again.
            var later = AppRun.LastScreen(output);
            Assert.Contains(Later.ToString("dd/MM/yyyy"), later);
            Assert.Contains("Guest Gil", later);
            Assert.DoesNotContain("No rides yet", later);
            lock (app.Store.Gate)
            {
                var request = Assert.Single(app.Store.CarpoolRequests);
                // The only request is the test user's, as driver, to 10000004, and it stays Open.
                Assert.Equal(("10000001", "10000004", "Open"), (request.DriverWwid, request.PassengerWwid, request.Status));
            }
        }

        [Fact]
        public async Task ADriverWithdrawsTheirOwnRequestAcceptsOneRequestAndRejectsAnotherAndAnotherDateShowsItsRequests()
        {
            await using var app = await AppRun.StartAsync();
            SeedDriver(app, (store, passenger) => store.CarpoolRequests.Add(new CarpoolRequest
            {
                Id = store.CarpoolNextId(), RequesterWwid = passenger, DriverWwid = "10000001", PassengerWwid = passenger, PickupLocationId = 11, DropLocationId = 102,
                PickupTime = "05:30:00 PM", CommuteFromLabel = "Office", CommuteToLabel = "Kfar Saba Center", TravelDate = Today
            }));
            // Levi Dana also asks for a ride on a later date, shown when that date is picked on the carpool home;
            // the test user asked Cohen Noa to ride with them today, a request they can only withdraw.
            lock (app.Store.Gate)
            {
                app.Store.CarpoolRequests.Add(new CarpoolRequest
                {
                    Id = app.Store.CarpoolNextId(), RequesterWwid = "10000003", DriverWwid = "10000001", PassengerWwid = "10000003", PickupLocationId = 11, DropLocationId = 102,
                    PickupTime = "06:40:00 PM", CommuteFromLabel = "Office", CommuteToLabel = "Kfar Saba Center", TravelDate = Later.ToString("yyyy-MM-dd")
                });
                app.Store.CarpoolRequests.Add(new CarpoolRequest
                {
                    Id = app.Store.CarpoolNextId(), RequesterWwid = "10000001", DriverWwid = "10000001", PassengerWwid = "10000011", PickupLocationId = 11, DropLocationId = 102,
                    PickupTime = "05:45:00 PM", CommuteFromLabel = "Office", CommuteToLabel = "Kfar Saba Center", TravelDate = Today
                });
            }
            var output = app.Run(LogInAndOnboardTestUser.Concat(OpenCarpool).Concat(new[]
            {
                "tap Cancel", "tap Proceed", "wait", "tap Accept in row 1", "tap Accept ride", "wait", "tap Reject", "tap No car for today", "tap Submit", "tap Proceed", "wait",
            }).Concat(PickLater).ToArray());

            Assert.Contains("Levi Dana", output);
            // My own request offers Cancel (its confirmation shown above the list) in place of Accept and Reject.
            var mine = ScreenAfter(output, "tap Cancel");
            Assert.Matches(@"Cohen Noa\n.*\n.*5:45:00 PM\n\s+\(Cancel\)\n", mine);
            // Only the two requests for today from other users offer Accept: the later-dated one
            // and the test user's own request don't.
            Assert.Equal(2, Regex.Matches(mine, @"\(Accept\)").Count);
            Assert.Contains("Areyousureyouwanttocanceltheride", mine);
            Assert.Contains("[toast] Rideaccepted", output);
            var today = AppRun.ScreenAfter(output, "wait");
            // After the accept, the reject and the withdrawal, today's list holds neither the
            // withdrawn request nor any pending one, and the 6:40 request belongs to Later.
            Assert.DoesNotContain("Cohen Noa", today);
            Assert.DoesNotContain("Reject", today);
            Assert.DoesNotContain("6:40", today);
            var later = AppRun.LastScreen(output);
            Assert.Contains("My requests & offers for " + Later.ToString("dd/MM/yyyy"), later);
            Assert.Contains("6:40", later);
            Assert.Contains("Reject", later);
            lock (app.Store.Gate)
            {
                // Statuses in insertion order: 10000004's today accepted, 10000003's today
                // rejected, 10000003's later one still open, and the test user's own request
                // cancelled.
                Assert.Equal(new[] { "Accepted", "Rejected", "Open", "Cancelled" }, app.Store.CarpoolRequests.Select(r => r.Status));
                Assert.Equal("No car for today", app.Store.CarpoolRequests.Single(r => r.Status == "Rejected").Reason);   // the reason picked goes with the rejection
                // Accepting creates exactly one ride, whose only passenger is the accepted
                // requester.
                Assert.Equal("10000004", Assert.Single(Assert.Single(app.Store.CarpoolRides).Passengers).PassengerWwid);
            }
        }

        [Fact]
        public async Task ADriverStartsAndFinishesOneRideCancelsAnotherAndManagesTheOffers()
        {
            await using var app = await AppRun.StartAsync();
            SeedDriver(app, (store, passenger) => store.CarpoolRides.Add(new CarpoolRide
            {
                Id = store.CarpoolNextId(), DriverWwid = "10000001", TravelDate = Today, CommuteFromLabel = "Office", CommuteToLabel = "Kfar Saba Center",
                StartTime = "12:00:00 AM", Passengers = { new CarpoolPassengerRide { Id = store.CarpoolNextId(), PassengerWwid = passenger, LocationId = 102, PickupTime = "12:00:00 AM" } }
            }));
            // Cohen Noa drives the test user home this evening: as her passenger, the test user cancels the seat with a reason.
            lock (app.Store.Gate)
                app.Store.CarpoolRides.Add(new CarpoolRide
                {
                    Id = app.Store.CarpoolNextId(), DriverWwid = "10000011", TravelDate = Today, CommuteFromLabel = "Office", CommuteToLabel = "Kfar Saba Center", StartTime = "11:30:00 PM",
                    Passengers = { new CarpoolPassengerRide { Id = app.Store.CarpoolNextId(), PassengerWwid = "10000001", LocationId = 102, PickupTime = "11:30:00 PM" } }
                });
            // Start, Pickup and Stop finish the first seeded ride; the first Cancel cancels the
            // second, the next one gives up the test user's seat with Others as the reason.
            var output = app.Run(LogInAndOnboardTestUser.Concat(OpenCarpool).Concat(new[]
            {
                "tap Start in row 1", "wait", "tap Pickup", "wait", "tap Stop", "wait", "tap Cancel", "tap Submit", "tap Proceed", "wait",
                "tap Cancel", "tap Others", "tap Submit", "tap Proceed", "wait", "show",
            }).Concat(Offer("Weekday mornings")).Concat(OpenCarpool).Concat(new[] { "tap CarpoolMenuPopUp #2", "tap Manage rides", "wait" }).ToArray());

            // The second Cancel opens the reason list for the seat in 10000011's ride.
            var reasons = ScreensAfter(output, "tap Cancel")[1];
            Assert.Contains("Cohen Noa", reasons);
            Assert.Contains("(Others)", reasons);
            Assert.DoesNotContain("Cohen Noa", ScreenAfter(output, "show"));
            // Manage rides shows the offer's days once (the app composes them from the day fields).
            Assert.Matches(@"Weekday mornings\n(.*\n)*\s+Pickup days\n\s+" + DateTime.Today.DayOfWeek.ToString().Substring(0, 3) + "\n", AppRun.LastScreen(output));
            lock (app.Store.Gate)
            {
                // Rides in insertion order: the first finished, the second cancelled, and
                // 10000011's ride keeps its default status, as only the seat was cancelled.
                Assert.Equal(new[] { "Finished", "Cancelled", "default" }, app.Store.CarpoolRides.Select(r => r.Status));
                Assert.Equal("Dropped", app.Store.CarpoolRides[0].Passengers[0].Status);
                var seat = app.Store.CarpoolRides[2].Passengers[0];
                Assert.Equal(("Cancelled", "Others"), (seat.Status, seat.Reason));
            }
        }
    }
}
