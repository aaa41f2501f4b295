// Issue 10, groups (Core 008), job 5: group chat, a message sent from the input bar, seen as outgoing by its sender and as incoming by another member on the same phone; a carpool ride's chat on the same page; run from the app's start on the console screen against the backend stand-in.
using jalvoVan.Backend;
using Xunit;

namespace jalvoVan.Tests
{
    [Collection("app")]
    public class GroupChatTests
    {
        [Fact]
        public async Task AMessageSentToAGroupOrARideShowsAsOutgoingThenAsIncomingForAnotherMemberAndIsNotifiedByTheServer()
        {
            await using var app = await AppRun.StartAsync();
            lock (app.Store.Gate)
                app.Store.CarpoolRides.Add(new CarpoolRide
                {
                    Id = 500, DriverWwid = "10000003", TravelDate = DateTime.Today.ToString("yyyy-MM-dd"), CommuteFromLabel = "Kfar Saba Center", CommuteToLabel = "IR4", StartTime = "08:00",
                    Passengers = { new CarpoolPassengerRide { Id = 501, LocationId = 1, PassengerWwid = "10000001", PickupTime = "08:10" } },
                });
            var output = app.Run(AppRun.LogInAndOnboardTestUser.Concat(GroupsTests.OpenMyGroups).Concat(new[]
            {
                "tap Joined groups", "wait", "tap Floor 3 lunch", "wait", "tap Members",
                "type chatTextInput Table for three at noon", "tap Send", "wait", "show",
                "menu", "tap Carpool", "wait", "tap Proceed", "wait", "tap Kfar Saba Center", "tap Save", "wait",
                "tap commute_chat", "wait", "tap Riders", "type chatTextInput On my way", "tap Send", "wait", "show",
                "menu", "tap Logout", "tap Proceed", "wait",
            }).Concat(MyCarTests.LogInDana).Concat(new[]
            {
                "menu", "tap Food and dining", "wait", "tap row Lunch groups title", "tap My groups", "wait", "tap Floor 3 lunch", "wait", "show",
            }).ToArray());

            var shown = AppRun.ScreensAfter(output, "show");
            var sent = shown[0];
            Assert.Contains("=== GroupChatPage: Floor 3 lunch ===\n* Members\n(button)\n  1) Levi Dana\n  2) Tester Tal\n  3) Cohen Noa\n  4) * You\n", sent);
            Assert.Contains("Table for three at noon\n[chatTextInput: ]", sent);
            Assert.Contains("=== GroupChatPage: Carpool chat title ===\n* Riders\n(button)\n  1) Levi Dana\n  2) Tester Tal\n  3) * You\n", shown[1]);
            var received = AppRun.LastScreen(output);
            Assert.Contains("=== GroupChatPage: Floor 3 lunch ===\n* Members\n(button)\n  1) * Tester Tal\n", received);
            Assert.Contains("Table for three at noon", received);
            Assert.DoesNotContain("[error]", output);

            lock (app.Store.Gate)
            {
                var notified = app.Store.ChatNotifications.Where(n => n.Message == "Table for three at noon").ToList();
                Assert.Equal(new[] { "10000003", "10000011" }, notified.Select(n => n.To).OrderBy(w => w));
                Assert.All(notified, n => Assert.Equal(("10000001", "Floor 3 lunch"), (n.From, n.GroupName)));
                var ride = Assert.Single(app.Store.ChatNotifications, n => n.Message == "On my way");
                Assert.Equal((500, "10000001", "10000003"), (ride.RideId, ride.From, ride.To));
            }
        }
    }
}
