// Maps & Facility home: floor map, facilities, people and a colleague found on another floor, rooms with their availability, and the filter with another building.
using Xunit;
using static jalvoVan.Tests.AppRun;

namespace jalvoVan.Tests
{
    /// <summary>
    /// xUnit runs test classes that share a collection name one after another, never in parallel,
    /// so the app-driving classes marked "app" never run at the same time.
    /// </summary>
    [Collection("app")]
    public class MapsTests
    {
        // The screen printed by the first run of a command (up to the next command).
        [Fact]
        public async Task TheMapsHomeShowsTheUsersFloorAndTheFilterNarrowsTheRooms()
        {
            // await using disposes the app when the method ends, including when an assertion
            // throws first.
            await using var app = await AppRun.StartAsync();
            // Run plays the whole script in order, with login and onboarding first, and returns
            // everything printed as one string that the asserts below search.
            var output = app.Run(LogInAndOnboardTestUser.Concat(new[]
            {
                "menu", "tap Maps and facilities", "wait", "tap Floor map", "wait", "tap Facilities", "wait", "tap People", "wait", "tap All rooms", "wait",
                "tap Filter", "tap floorDropdown", "wait", "tap row 3", "tap typeDropdown", "wait", "tap row Conference",
                "tap capacityDropdown", "wait", "tap row 3", "tap filterDone", "wait", "tap Meetings now", "wait",
            }).ToArray());

            // The user's floor (IR4, floor 4) by default: its room with its availability, its facility, its people.
            var home = ScreenAfter(output, "tap Maps and facilities");
            Assert.Contains("=== MapsAndFacilityHomePage", home);
            // Each map category held by the store must appear on the home screen in parentheses,
            // the way buttons are printed.
            foreach (var category in app.Store.MapCategories)
                Assert.Contains("(" + category.CategoryName + ")", home);
            // The card prints its labels first and its values after them, so a reordered layout
            // fails this match.
            Assert.Contains("Carmel\n     Building and floor\n     Capacity\n     IR4 / Floor 4\n     10\n     Availability\n     All day", home);
            Assert.Contains("[web: html]", ScreenAfter(output, "tap Floor map"));
            var facilities = ScreenAfter(output, "tap Facilities");
            Assert.Contains("Mother's room", facilities);
            // This holds only while the store has Cafeteria somewhere other than IR4's floor 4,
            // the default floor.
            Assert.DoesNotContain("Cafeteria", facilities);
            var people = ScreenAfter(output, "tap People");
            Assert.Contains("Friedman Yael", people);
            Assert.Contains("Tester Tal", people);
            // Cohen Noa sits on floor 3, as the people test below checks, so she is left out of
            // floor 4's list.
            Assert.DoesNotContain("Cohen Noa", people);

            // The filter's lists come from the server's rooms on the chosen floor; choosing floor 3, Conference, 8 leaves only Jordan.
            Assert.Contains("  4) PhoneBooth", ScreenAfter(output, "tap typeDropdown"));
            // The capacity list is numbered from 1, so "tap row 3" in the script picks 8.
            Assert.Contains("  3) 8\n  4) 12", ScreenAfter(output, "tap capacityDropdown"));
            var filtered = ScreenAfter(output, "tap filterDone");
            // The filter summary prints each chosen value under its label: building, then Floor 3,
            // Type Conference and Capacity 8.
            Assert.Contains("IR4\nFloor\n3\nType\nConference\nCapacity\n8", filtered);
            Assert.Contains("Jordan\n     Building and floor\n     Capacity\n     IR4 / Floor 3\n     8\n     Booked by\n     Booked time\n     Cohen Noa", filtered);
            // No other room may remain, and no popup may stay open once the filter is closed.
            foreach (var other in new[] { "Yarkon", "Kinneret", "Booth 3A", "Focus 3", "Carmel", "--- popup" })
                Assert.DoesNotContain(other, filtered);
            // What the server holds: Jordan is the one such room on IR4's floor 3, booked now by Noa Cohen.
            var matching = app.Store.MapRooms.Where(r => r.BuildingId == 4 && r.FloorNo == 3 && r.RoomType == "Conference" && r.Capacity == 8).ToList();
            // Assert.Single fails unless exactly one room matches, and returns that room.
            Assert.Equal("Jordan", Assert.Single(matching).RoomName);
            // Single fails the test unless exactly one of Jordan's bookings covers this moment,
            // with the start included and the end excluded.
            var booking = app.Store.MapRoomBookings.Single(b => b.RoomId == matching[0].RoomId && b.Start <= DateTime.Now && b.End > DateTime.Now);
            Assert.Equal("Cohen Noa", app.Store.FindUser(booking.Wwid).DisplayName);
            // Formats a time the way the screen shows it: 12-hour clock, invariant AM/PM and no
            // leading zero, so 09:30 gives "9:30 AM" while 10:05 PM stays "10:05 PM".
            string at(DateTime t) => t.ToString("hh:mm tt", System.Globalization.CultureInfo.InvariantCulture).TrimStart('0');
            var now = AppRun.LastScreen(output);
            Assert.Contains($"Jordan\n     Booked by\n     Booked time\n     Cohen Noa\n     {at(booking.Start)} - {at(booking.End)}", now);
            // Meetings now lists only rooms booked at this moment, so an unbooked room such as
            // Yarkon must not appear.
            Assert.DoesNotContain("Yarkon", now);
            Assert.DoesNotContain("[error]", output);
        }

        [Fact]
        public async Task WithNoMeetingGoingOnTheFloorMeetingsNowSaysSo()
        {
            await using var app = await AppRun.StartAsync();
            var screen = AppRun.LastScreen(app.Run(LogInAndOnboardTestUser.Concat(new[] { "menu", "tap Maps and facilities", "wait", "tap Meetings now", "wait" }).ToArray()));

            // With no filter chosen, the screen uses the user's own floor, IR4 floor 4.
            Assert.Contains("IR4\nFloor\n4", screen);
            Assert.Contains("No meetings info", screen);
            Assert.DoesNotContain("Booked by", screen);
            var floor4 = app.Store.MapRooms.Where(r => r.BuildingId == 4 && r.FloorNo == 4).Select(r => r.RoomId).ToList();
            // The floor must have rooms, so the message comes from having no current bookings and
            // not from an empty floor.
            Assert.NotEmpty(floor4);
            Assert.DoesNotContain(app.Store.MapRoomBookings, b => floor4.Contains(b.RoomId) && b.Start <= DateTime.Now && b.End > DateTime.Now);
        }

        [Fact]
        public async Task PeopleOnAnotherFloorAreListed()
        {
            await using var app = await AppRun.StartAsync();
            var screen = AppRun.LastScreen(app.Run(LogInAndOnboardTestUser.Concat(new[]
            {
                "menu", "tap Maps and facilities", "wait", "tap People", "wait", "tap Filter", "tap floorDropdown", "wait", "tap row 3", "tap filterDone", "wait",
            }).ToArray()));

            // Looks the colleague up by wwid; the blocked-user test looks a user up by email.
            var noa = app.Store.FindUser("10000011");
            Assert.Equal((4, 3), (noa.BuildingId, noa.FloorNo));
            Assert.Contains("IR4\nFloor\n3", screen);
            // The ") " before the name and the line break after it match a whole numbered row, not
            // a longer name that contains this one.
            Assert.Contains(") " + noa.DisplayName + "\n", screen);
            Assert.DoesNotContain("Friedman Yael", screen);
        }

        [Fact]
        public async Task AnotherBuildingChosenInTheFilterShowsItsPeopleFacilitiesAndRooms()
        {
            await using var app = await AppRun.StartAsync();
            var output = app.Run(LogInAndOnboardTestUser.Concat(new[]
            {
                "menu", "tap Maps and facilities", "wait", "tap People", "wait", "tap Filter", "tap buildingDropdown", "wait", "tap row IR2", "tap filterDone", "wait",
                "tap Facilities", "wait", "tap All rooms", "wait",
            }).ToArray());

            // IR2 is the second row of the building list.
            Assert.Contains("  2) IR2", ScreenAfter(output, "tap buildingDropdown"));
            var people = ScreenAfter(output, "tap filterDone");
            // When only a building is chosen, the floor stays "All".
            Assert.Contains("IR2\nFloor\nAll", people);
            Assert.Contains("Katz Omer", people);
            Assert.DoesNotContain("Tester Tal", people);
            var facilities = ScreenAfter(output, "tap Facilities");
            foreach (var facility in app.Store.MapFacilities)
                Assert.Equal(facility.BuildingId == 5, facilities.Contains(facility.FacilityName));
            var rooms = AppRun.LastScreen(output);
            foreach (var room in app.Store.MapRooms)
                Assert.Equal(room.BuildingId == 5, rooms.Contains(room.RoomName + "\n"));
            Assert.Contains("Negev\n     Building and floor\n     Capacity\n     IR2 / Floor 1\n     8\n     Booked by\n     Booked time\n     Katz Omer", rooms);
            Assert.DoesNotContain("[error]", output);
        }
    }
}
