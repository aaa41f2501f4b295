// Carpool: the carpool home with my home location, today's direction and the offers and requests
// around it; offering a ride (create driver) and requesting one (create passenger) at the times picked on the screen,
// one way, on the days of the dates picked, and my requests edited and deleted from Requested by me.
using jalvoVan.Backend;
using Newtonsoft.Json.Linq;
using Xunit;
using static jalvoVan.Tests.AppRun;

namespace jalvoVan.Tests
{
    [Collection("app")]
    public class CarpoolTests
    {
        /// <summary>
        /// Shared with the other carpool test classes through using static.
        /// </summary>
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

            // A one-way offer from home: a start after the end takes the end along; an end two days later makes the offer recurring on its three days.
            DateTime start = DateTime.Today.AddDays(4), end = start.AddDays(2);
            // This run logs in without onboarding, so the greeting of the first run must not
            // appear.
            var offer = app.Run(LogInTestUser.Concat(OpenCarpool).Concat(Offer("Evening ride home", "toggle CommuteSwitch",
                "tap startDatePicker", "date startDatePicker " + start.ToString("yyyy-MM-dd"), "toggle switch", "tap EndDatePicker", "date EndDatePicker " + end.ToString("yyyy-MM-dd"),
                "tap HomeTimePicker", "time HomeTimePicker 07:45")).ToArray());
            Assert.DoesNotContain("Tester Tal!", offer);
            Assert.Contains(start.ToString("dd/MM/yyyy") + "\n[EndDatePicker", AppRun.ScreenAfter(offer, "toggle switch"));
            // A one-way trip from home leaves no office time to pick.
            Assert.DoesNotContain("OfficeTimePicker", AppRun.ScreenAfter(offer, "time HomeTimePicker 07:45"));
            Assert.Contains("[toast] Ride offer created", offer);
            Assert.Contains("Evening ride home", AppRun.LastScreen(offer));

            // An older request of mine waits in Requested by me: the new request (one way from home, today only: tomorrow can't be tapped) lands there
            // after it, the older one is deleted (its row's first button) and the new one edited (its row's second button) to leave from the office.
            lock (app.Store.Gate)
                app.Store.PassengerSettings.Add(JObject.FromObject(new
                {
                    id = app.Store.CarpoolNextId(), title = "Old request", wwid = "10000001", homeLocationId = 102, officeLocationId = 11, commuteFromLabel = "Kfar Saba Center",
                    commuteToLabel = "Office", isRoundTripOpted = 1, fromHomeCommuteTime = "09:00:00 AM", fromOfficeCommuteTime = "06:00:00 PM", startDate = "2024-01-01", endDate = "2099-12-31",
                }));
            // The day buttons are labelled with upper-case three-letter day names.
            var tomorrow = DateTime.Today.AddDays(1).DayOfWeek.ToString()[..3].ToUpper();
            var request = app.Run(LogInTestUser.Concat(OpenCarpool).Concat(new[]
            {
                "tap Create ride", "tap button", "wait", "type Title Morning ride in", "tap " + tomorrow, "toggle CommuteSwitch", "tap HomeTimePicker", "time HomeTimePicker 07:10", "tap Done", "wait",
                "tap button", "tap Proceed", "wait", "tap button #2", "wait", "tap Switch", "tap OfficeTimePicker", "time OfficeTimePicker 17:50", "tap Done", "wait",
            }).ToArray());
            // The request form takes today only; tapping tomorrow's day is refused.
            Assert.Contains($"'{tomorrow}' is disabled", request);
            Assert.Contains("[toast] Ride request created", request);
            Assert.Contains("=== RideRequestsPage: Requested by me", request);
            Assert.Contains("Old request", request);
            Assert.Contains("[toast] Ride request edited", request);
            var edited = AppRun.LastScreen(request);
            Assert.DoesNotContain("Old request", edited);
            Assert.Contains("Morning ride in", edited);
            // 17:50 picked on the screen is listed as 5:50:00 PM.
            Assert.Contains("5:50:00 PM", edited);
            Assert.DoesNotContain("[error]", offer + request);

            lock (app.Store.Gate)
            {
                var driver = Assert.Single(app.Store.DriverSettings, s => s.Str("wwid") == "10000001");
                // The seat count and the office location were never picked on the screen.
                Assert.Equal(("Evening ride home", 102, 11, 2), (driver.Str("title"), driver.Int("homeLocationId"), driver.Int("officeLocationId"), driver.Int("availableSeats")));
                // One way from home keeps only the home leg's time, in "hh:mm:ss tt" form; the
                // office leg is an empty string.
                Assert.Equal((0, "07:45:00 AM", ""), (driver.Int("isRoundTripOpted"), driver.Str("fromHomeCommuteTime"), driver.Str("fromOfficeCommuteTime")));
                Assert.Equal((start.ToString("yyyy-MM-dd"), end.ToString("yyyy-MM-dd")), (driver.Str("startDate"), driver.Str("endDate")));
                // start, start+1 and end are three consecutive days, so exactly three weekdays are
                // active and all others are 0.
                var days = new[] { start, start.AddDays(1), end }.Select(d => d.DayOfWeek).ToList();
                Assert.All(Enum.GetValues<DayOfWeek>(), day => Assert.Equal(days.Contains(day) ? 1 : 0, driver.Int("day" + day + "Active")));
                // Single: the old request was deleted, leaving only the new one.
                var passenger = Assert.Single(app.Store.PassengerSettings, s => s.Str("wwid") == "10000001");
                Assert.Equal(("Morning ride in", 102, 11), (passenger.Str("title"), passenger.Int("homeLocationId"), passenger.Int("officeLocationId")));
                // After the edit the request leaves from the office, so the home time is cleared.
                Assert.Equal((0, "", "05:50:00 PM"), (passenger.Int("isRoundTripOpted"), passenger.Str("fromHomeCommuteTime"), passenger.Str("fromOfficeCommuteTime")));
                Assert.Equal((1, 0), (passenger.Int("day" + DateTime.Today.DayOfWeek + "Active"), passenger.Int("day" + DateTime.Today.AddDays(1).DayOfWeek + "Active")));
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
