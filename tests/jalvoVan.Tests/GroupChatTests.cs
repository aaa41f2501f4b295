// Groups (Core 008): group chat, a message sent from the input bar, seen as outgoing by its sender and as incoming by another member
// on another phone (two app processes, the PubNub stand-in over the backend stand-in); a carpool ride's chat on the same page; run from the app's start on the console screen against the backend stand-in.
using jalvoVan.Backend;
using Xunit;

namespace jalvoVan.Tests
{
    /// <summary>
    /// Tests in the same xUnit collection never run in parallel.
    /// </summary>
    [Collection("app")]
    public class GroupChatTests
    {
        [Fact]
        public async Task AMessageSentToAGroupOrARideShowsAsOutgoingThenAsIncomingOnAnotherMembersPhoneAndIsNotifiedByTheServer()
        {
            await using var app = await AppRun.StartAsync();
            // The store is shared with the running backend, so the ride is added under its gate.
            // It is dated today, driven by Dana and carries Tal, so both phones list it.
            lock (app.Store.Gate)
                app.Store.CarpoolRides.Add(new CarpoolRide
                {
                    Id = 500, DriverWwid = "10000003", TravelDate = DateTime.Today.ToString("yyyy-MM-dd"), CommuteFromLabel = "Kfar Saba Center", CommuteToLabel = "IR4", StartTime = "08:00",
                    Passengers = { new CarpoolPassengerRide { Id = 501, LocationId = 1, PassengerWwid = "10000001", PickupTime = "08:10" } },
                });
            // Tal and Dana each on a phone of their own: Tal's message is in the group's history when Dana opens its chat, and Dana's reply reaches Tal's open chat.
            using var tal = app.StartPhone();
            using var dana = app.StartPhone();
            tal.Type(AppRun.LogInAndOnboardTestUser.Concat(GroupsTests.OpenMyGroups).Concat(new[]
            {
                "tap Joined groups", "wait", "tap Floor 3 lunch", "wait", "tap Members",
                "type chatTextInput Table for three at noon", "tap Send", "wait 3", "show",
            }).ToArray());
            dana.Type(MyCarTests.LogInDana.Concat(new[]
            {
                "menu", "tap Food and dining", "wait", "tap row Lunch groups title", "tap My groups", "wait", "tap Floor 3 lunch", "wait", "show",
                "type chatTextInput Count me in", "tap Send", "wait",
            }).ToArray());
            // Tal's group chat is still open, so Dana's reply must appear here without reopening
            // it.
            tal.Type("wait 3", "show");
            // The ride's chat, open on both phones: Tal's message reaches Dana (the driver), and her reply reaches Tal.
            dana.Type("menu", "tap Carpool", "wait", "tap commute_chat", "wait");
            tal.Type("menu", "tap Carpool", "wait", "tap Proceed", "wait", "tap Kfar Saba Center", "tap Save", "wait",
                "tap commute_chat", "wait", "tap Riders", "type chatTextInput On my way", "tap Send", "wait 3", "show");
            dana.Type("wait 3", "show", "type chatTextInput See you at 8:00", "tap Send", "wait");
            tal.Type("wait 3", "show");
            var talOutput = tal.Quit();
            var danaOutput = dana.Quit();

            // One screen per "show". Tal's are the group chat, then the chat after Dana's reply,
            // then the ride chat, then the ride chat after Dana's reply. Dana's are the group chat
            // and the ride chat.
            var talShown = AppRun.ScreensAfter(talOutput, "show");
            Assert.Contains("=== GroupChatPage: Floor 3 lunch ===\n* Members\n(button)\n  1) Levi Dana\n  2) Tester Tal\n  3) Cohen Noa\n  4) * You\n", talShown[0]);
            Assert.Contains("Table for three at noon\n[chatTextInput: ]", talShown[0]);
            var danaShown = AppRun.ScreensAfter(danaOutput, "show");
            Assert.Contains("=== GroupChatPage: Floor 3 lunch ===\n* Members\n(button)\n  1) * Tester Tal\n", danaShown[0]);
            Assert.Contains("Table for three at noon", danaShown[0]);
            // Dana's message is numbered above Tal's own, which shows as "You".
            Assert.Matches(@"  4\) \* Levi Dana\n.*\n     Count me in\n  5\) You\n.*\n     Table for three at noon\n", talShown[1]);
            Assert.Contains("=== GroupChatPage: Carpool chat title ===\n* Riders\n(button)\n  1) Levi Dana\n  2) Tester Tal\n  3) * You\n", talShown[2]);
            Assert.Contains("=== GroupChatPage: Carpool chat title ===", danaShown[1]);
            Assert.Matches(@"  1\) \* Tester Tal\n.*\n     On my way\n", danaShown[1]);
            Assert.Matches(@"  3\) \* Levi Dana\n.*\n     See you at 8:00\n  4\) You\n.*\n     On my way\n", talShown[3]);
            Assert.DoesNotContain("[error]", talOutput + danaOutput);

            lock (app.Store.Gate)
            {
                var notified = app.Store.ChatNotifications.Where(n => n.Message == "Table for three at noon").ToList();
                // Other members are notified but the sender is not. Both wwids are sorted first,
                // so the order the server stored them in does not matter.
                Assert.Equal(new[] { "10000003", "10000011" }, notified.Select(n => n.To).OrderBy(w => w));
                Assert.All(notified, n => Assert.Equal(("10000001", "Floor 3 lunch"), (n.From, n.GroupName)));
                // Single means the ride message made exactly one notification: the driver is the
                // only other rider.
                var ride = Assert.Single(app.Store.ChatNotifications, n => n.Message == "On my way");
                Assert.Equal((500, "10000001", "10000003"), (ride.RideId, ride.From, ride.To));
            }
        }
    }
}
