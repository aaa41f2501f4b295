// The hamburger menu: its groups from the server, an item opening its part's page, change building, logout; the blocked employee; the profile picture.
using jalvoVan.Backend;
using Xunit;
using static jalvoVan.Tests.AppRun;

namespace jalvoVan.Tests
{
    [Collection("app")]
    public class MenuTests
    {
        [Fact]
        public async Task TheMenuShowsTheServersGroupsOpensAPartAndLogsOut()
        {
            await using var app = await AppRun.StartAsync();
            var output = app.Run(LogInAndOnboardTestUser
                .Concat(new[] { "menu", "tap Food and dining", "wait" }).ToArray());

            // The slice runs from the start marker up to the end marker, leaving the end marker
            // out. If the start marker is missing, IndexOf returns -1 and Substring throws, which
            // fails the test.
            string menu = output.Substring(output.IndexOf("--- menu ---"), output.IndexOf("--- end of menu ---") - output.IndexOf("--- menu ---"));
            Assert.Contains("Tester Tal", menu);
            // The "user" entry of MenuGroups holds the groups this user sees; each group name and
            // each of its members' names must be printed.
            foreach (var group in app.Store.MenuGroups["user"])
            {
                Assert.Contains("group: " + group.GroupName, menu);
                foreach (var item in group.GroupMember)
                    Assert.Contains("* " + item.Name, menu);
            }
            Assert.Contains("=== FoodAndEntertainmentHomePage", AppRun.LastScreen(output));

            // This run logs in without onboarding and depends on the onboarding done by the first
            // run of the same app.
            var logout = app.Run(LogInTestUser.Concat(new[]
            {
                "menu", "tap Maps and facilities", "wait", "menu", "tap Logout",
            }).ToArray());
            Assert.Contains("=== MapsAndFacilityHomePage", logout);
            var popup = AppRun.LastScreen(logout);
            Assert.Contains("--- popup LogoutPopUp ---", popup);
            Assert.Contains("(Proceed)", popup);
            // While the logout popup is only open, the device registration still has its push
            // token.
            lock (app.Store.Gate) Assert.NotEqual("", app.Store.Devices["10000001"].Str("deviceId"));

            var cancelled = app.Run(LogInTestUser.Concat(new[]
            {
                "menu", "tap Logout", "tap Cancel", "wait", "menu", "tap Logout", "tap Proceed", "wait",
            }).ToArray());
            // Cancel closes the popup without logging out; the second Logout followed by Proceed
            // leads back to the login page.
            Assert.DoesNotContain("--- popup", ScreenAfter(cancelled, "tap Cancel"));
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
        public async Task TheMenuChangesTheBuildingAndHomeShowsTheNewOne()
        {
            await using var app = await AppRun.StartAsync();
            // The building is chosen from the list, confirmed with the check icon, and the popup
            // is answered with Proceed.
            var output = app.Run(LogInAndOnboardTestUser
                .Concat(new[] { "menu", "tap Change building", "wait", "tap row IDC9", "tap Check_Icon.png", "tap Proceed", "wait", "menu" }).ToArray());

            Assert.Contains("Are you sure you want to set IDC9 as your building location?", output);
            var screen = AppRun.LastScreen(output);
            Assert.Contains("Currently in\nIDC9", screen);
            Assert.Contains("=== HomePage: IDC9 Home ===", screen);
            // The store records IDC9 as building 7 for the user.
            Assert.Equal(7, app.Store.FindUser("10000001").BuildingId);
        }

        [Fact]
        public async Task AProfilePictureFromTheGalleryIsUploadedAndShownInTheMenu()
        {
            await using var app = await AppRun.StartAsync();
            // RunWithPhoto runs the script with a 600 by 800 picture ready for the picker, which
            // "From my gallery" takes.
            var output = app.RunWithPhoto(600, 800, LogInAndOnboardTestUser.Concat(new[]
            {
                "menu", "tap Hamburgur_Profile.png", "tap button #2", "answer From my gallery", "wait", "back", "menu",
            }).ToArray());

            Assert.Contains("[toast] Profile pic updated", output);
            var image = app.Store.FindUser("10000001").UserImage;
            // The uploaded avatar is named after the wwid followed by "-1.png".
            Assert.EndsWith("/iBemsServices/avatars/10000001-1.png", image);
            Assert.Contains("* (10000001-1.png)\nTester Tal", AppRun.LastScreen(output));
            // The store keeps the uploaded bytes under that file name.
            lock (app.Store.Gate) Assert.NotEmpty(app.Store.Avatars["10000001-1.png"]);
        }

        [Fact]
        public async Task TheBlockedEmployeeIsToldSoAndTheAppCloses()
        {
            await using var app = await AppRun.StartAsync();
            var output = app.Run(LogInAs("blocked.user@jalvovan.example", "Blocked@123"));
            Assert.Contains("Blocked body\nanswer: Close", AppRun.LastScreen(output));

            // A fresh run repeats the login and answers Close to the blocked message.
            var closed = app.Run(LogInAs("blocked.user@jalvovan.example", "Blocked@123").Append("answer Close").ToArray());
            Assert.Contains("the app is closed", closed);
            // FindUser also accepts an email address.
            Assert.True(app.Store.FindUser("blocked.user@jalvovan.example").Blocked);
        }
    }
}
