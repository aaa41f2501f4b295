// The hamburger menu (issue 12, job 5): its groups from the server, an item opening its part's page, logout; the blocked employee.
using jalvoVan.Backend;
using Xunit;

namespace jalvoVan.Tests
{
    [Collection("app")]
    public class MenuTests
    {
        static string[] LogIn(string user, string password) =>
            new[] { $"type user {user}", "tap Login", "wait", $"type Password {password}", "tap Login", "answer Allow" };

        static readonly string[] Onboard =
        {
            "tap row Israel", "tap Check_Icon.png", "tap row IR4", "tap Check_Icon.png", "tap Proceed",
            "tap button", "tap button #2", "tap I agree", "wait",
        };

        [Fact]
        public async Task TheMenuShowsTheServersGroupsOpensAPartAndLogsOut()
        {
            await using var app = await AppRun.StartAsync();
            var output = app.Run(LogIn("test.user@jalvovan.example", "Test@123").Concat(Onboard)
                .Concat(new[] { "menu", "tap Food and dining", "wait" }).ToArray());

            string menu = output.Substring(output.IndexOf("--- menu ---"), output.IndexOf("--- end of menu ---") - output.IndexOf("--- menu ---"));
            Assert.Contains("Tester Tal", menu);
            foreach (var group in app.Store.MenuGroups["user"])
            {
                Assert.Contains("group: " + group.GroupName, menu);
                foreach (var item in group.GroupMember)
                    Assert.Contains("* " + item.Name, menu);
            }
            Assert.Contains("=== FoodAndEntertainmentHomePage", AppRun.LastScreen(output));

            var logout = app.Run(LogIn("test.user@jalvovan.example", "Test@123").Concat(new[]
            {
                "wait", "menu", "tap Maps and facilities", "wait", "menu", "tap Logout",
            }).ToArray());
            Assert.Contains("=== MapsAndFacilityHomePage", logout);
            var popup = AppRun.LastScreen(logout);
            Assert.Contains("--- popup LogoutPopUp ---", popup);
            Assert.Contains("(Proceed)", popup);
            lock (app.Store.Gate) Assert.NotEqual("", app.Store.Devices["10000001"].Str("deviceId"));

            var cancelled = app.Run(LogIn("test.user@jalvovan.example", "Test@123").Concat(new[]
            {
                "wait", "menu", "tap Logout", "tap Cancel", "wait", "menu", "tap Logout", "tap Proceed", "wait",
            }).ToArray());
            int cancel = cancelled.IndexOf("> tap Cancel");
            Assert.DoesNotContain("--- popup", cancelled.Substring(cancel, cancelled.IndexOf("\n> ", cancel + 1) - cancel));
            Assert.Contains("=== NewLoginPage", AppRun.LastScreen(cancelled));
            Assert.DoesNotContain("[error]", cancelled);
            // The logout registers the device again without its push token, so the server sends it nothing more.
            lock (app.Store.Gate)
            {
                var device = app.Store.Devices["10000001"];
                Assert.Equal("", device.Str("deviceId"));
            }
        }

        [Fact]
        public async Task TheBlockedEmployeeIsToldSoAndTheAppCloses()
        {
            await using var app = await AppRun.StartAsync();
            var output = app.Run(LogIn("blocked.user@jalvovan.example", "Blocked@123").Concat(new[] { "wait" }).ToArray());
            Assert.Contains("Blocked body\nanswer: Close", AppRun.LastScreen(output));

            var closed = app.Run(LogIn("blocked.user@jalvovan.example", "Blocked@123").Concat(new[] { "wait", "answer Close" }).ToArray());
            Assert.Contains("the app is closed", closed);
            Assert.True(app.Store.FindUser("blocked.user@jalvovan.example").Blocked);
        }
    }
}
