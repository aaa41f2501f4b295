// Share my locker with a person from the member picker and a group.
using Xunit;

namespace jalvoVan.Tests
{
    [Collection("app")]
    public class EditLockerTests
    {
        /// <summary>
        /// One run goes from login to the locker dashboard and is checked afterwards on the screens
        /// and in the store.
        /// </summary>
        [Fact]
        public async Task MyLockerIsSharedWithAPickedPersonAndGroup()
        {
            await using var app = await AppRun.StartAsync();
            // Picks one person in the member picker and the second group's Edit, shows the edit
            // page, then taps its done button.
            var output = app.Run(AppRun.LogInAndOnboardTestUser.Concat(new[]
            {
                // the edit page's buttons: back, then done
                "menu", "tap Lockers", "wait", "tap shareButton", "wait", "tap Select people", "wait", "tap row Dana Levi", "wait", "tap Done", "wait",
                "tap Select groups", "wait", "tap button in row 2", "tap Edit", "wait", "show", "tap button #2", "wait",
            }).ToArray());

            // The edit page shown before done must already name both the picked person and the
            // group.
            var edit = AppRun.ScreenAfter(output, "show");
            Assert.Contains("=== EditLockerPage: Share locker title - My locker ===", edit);
            Assert.Contains("Dana Levi", edit);
            Assert.Contains("Coffee corner", edit);
            Assert.Contains("[toast] Your locker is shared", output);
            Assert.Contains("=== LockerDashboardPage", AppRun.LastScreen(output));
            lock (app.Store.Gate)
            {
                // Locker 4A-01 must be shared with just that person's wwid and just that group's
                // name.
                var locker = app.Store.Lockers.Single(l => l.LockerNo == "4A-01");
                Assert.Equal(new[] { "10000003" }, locker.SharedWith);
                Assert.Equal(new[] { "Coffee corner" }, locker.SharedGroups);
            }
        }
    }
}
