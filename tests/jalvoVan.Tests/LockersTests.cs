// Lockers and room control, run from the app's start on the console screen against the backend stand-in.
using Xunit;
using static jalvoVan.Tests.AppRun;

namespace jalvoVan.Tests
{
    [Collection("app")]
    public class LockersTests
    {
        [Fact]
        public async Task RoomControlPicksFloorAndRoomAndTheServerKeepsTheAcAndLighting()
        {
            await using var app = await AppRun.StartAsync();
            lock (app.Store.Gate)
            {
                // A set point unlike the page's own gives proof that the slider's 21 came from the
                // server.
                app.Store.RoomSettingOf(4, "Jordan").SetPoint = 21;
                // Leaves floor 4 with no meeting room, to check the picker's empty list.
                app.Store.MapRooms.RemoveAll(r => r.BuildingId == 4 && r.FloorNo == 4);
            }
            var output = app.Run(LogInAndOnboardTestUser.Concat(new[]
            {
                // the floor rows are the floor numbers 2, 3, 4: row 2 is floor 3
                // floor 4 has no meeting room: its room list is empty, not floor 3's
                "menu", "tap Room control", "wait", "tap floorlbl", "tap row 2", "wait", "tap floorlbl", "tap row 3", "wait", "tap roomlbl", "wait", "back",
                "tap floorlbl", "tap row 2", "wait", "tap roomlbl", "wait", "tap row Jordan", "wait", "show",
                "toggle switch", "wait", "tap Medium", "wait", "slide thermoSlider 25", "wait", "tap Lighting", "wait", "tap Dim", "wait", "slide lightColorSlider 95", "wait",
            }).ToArray());

            Assert.Contains("--- popup FloorAndRoomPicker ---", output);
            // This is floor 4's room list. Its rooms were removed, so Jordan, a floor 3 room, must
            // not carry over.
            Assert.DoesNotContain("Jordan", ScreensAfter(output, "tap roomlbl")[0]);
            // The room's set point comes from the server; the fan-speed and brightness presets are buttons.
            Assert.Contains("[thermoSlider: 21]\n* (Auto)\n* (Low)\n* (Medium)\n* (High)", ScreenAfter(output, "show"));
            Assert.Contains("[lightColorSlider: 33.5]\n* (Off)\n* (Dim)\n* (Bright)\n* (Brightest)", ScreenAfter(output, "tap Dim"));
            // Searched in all the output because the later Lighting screens no longer show the
            // thermostat.
            Assert.Contains("[thermoSlider: 25]", output);
            var screen = AppRun.LastScreen(output);
            Assert.Contains("=== LightingRoomControlPage: Lighting ===", screen);
            Assert.Contains("* Jordan", screen);
            Assert.Contains("[lightColorSlider: 95]", screen);
            Assert.DoesNotContain("[error]", output);
            lock (app.Store.Gate)
            {
                var room = app.Store.RoomSettings.Single(s => s.BuildingId == 4 && s.RoomName == "Jordan");
                // The store holds what the taps and slides left: AC on, the fan preset, 25 and 95.
                // Lighting is kept as a string.
                Assert.Equal((1, 3, 25, "95"), (room.AcOn, room.FanSpeed, room.SetPoint, room.Lighting));
            }
        }

        [Fact]
        public async Task TheDashboardShowsMyAndSharedLockersAndFindShowsTheFreeOnesByFloorAndZone()
        {
            await using var app = await AppRun.StartAsync();
            var output = app.Run(LogInAndOnboardTestUser.Concat(new[]
            {
                "menu", "tap Lockers", "wait", "show", "tap button", "wait", "tap Desk control floor", "tap row Floor 3", "wait",
                "tap Zone", "wait", "tap row Zone B", "wait",
            }).ToArray());

            var dashboard = ScreenAfter(output, "show");
            Assert.Contains("=== LockerDashboardPage", dashboard);
            Assert.Contains("My locker", dashboard);          // 4A-01, the user's own
            Assert.Contains("4A-01", dashboard);
            Assert.Contains("Team supplies", dashboard);      // 3A-01, shared with the user by its owner
            Assert.DoesNotContain("Noa's locker", dashboard); // someone else's, not shared
            // Searched in all the output: the floor count shows on the screen before a zone is
            // picked.
            Assert.Contains("3 / 5", output);                 // floor 3: 3A-01 and 3A-02 are taken
            var zone = AppRun.LastScreen(output);
            Assert.Contains("=== FindLockersPage", zone);
            Assert.Contains("Zone B", zone);
            Assert.Contains("2 / 2", zone);
            Assert.DoesNotContain("[error]", output);
            lock (app.Store.Gate)
                Assert.Equal(2, app.Store.Lockers.Count(l => l.BuildingId == 4 && l.FloorNo == 3 && l.Zone == "B" && !app.Store.IsLockerTaken(l, DateTime.Now)));
        }
    }
}
