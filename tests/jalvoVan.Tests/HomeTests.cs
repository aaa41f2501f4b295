// Home (issue 12, jobs 6 and 7): widgets and cards from the server, a card tap, and the Home settings (widgets, featured cards) saved on the server.
using Xunit;

namespace jalvoVan.Tests
{
    [Collection("app")]
    public class HomeTests
    {
        static readonly string[] LogInTestUser =
        {
            "type user test.user@jalvovan.example", "tap Login", "wait", "type Password Test@123", "tap Login", "wait", "answer Allow", "wait",
        };

        [Fact]
        public async Task HomeShowsTheServersWidgetsAndCardsAndHomeSettingsSaveTheWidgetChoiceOnTheServer()
        {
            await using var app = await AppRun.StartAsync();
            var first = app.Run(LogInTestUser.Concat(new[]
            {
                "tap row Israel", "tap Check_Icon.png", "tap row IR4", "tap Check_Icon.png", "tap Proceed",
                "tap button", "tap button #2", "tap I agree", "wait", "tap Message board", "wait",
            }).ToArray());

            // The seed's enabled widgets (Carpool is off) and the IR4 cards; the empty message board's card opens the new post page.
            var home = first.Substring(first.LastIndexOf("=== HomePage: IR4 Home ===", StringComparison.Ordinal));
            foreach (var shown in new[] { "* Service requests", "* Commute", "* Create post", "* Services", "* Food", "* Maps", "Welcome to IR4, Tal", "Message board", "Special food for today" })
                Assert.Contains(shown, home);
            Assert.DoesNotContain("* Carpool", home);
            Assert.Contains("=== BulletinCreatePostPage", AppRun.LastScreen(first));

            // Home settings: Commute off, Carpool on, ✓ saves on the server and goes back Home, which shows the change.
            var saved = app.Run(LogInTestUser.Concat(new[] { "tap Home settings", "wait", "tap Commute", "tap Carpool", "tap Check_Icon.png", "wait" }).ToArray());
            Assert.Contains("=== WidgetListPage: Widgets ===", saved);
            var screen = AppRun.LastScreen(saved);
            Assert.Contains("=== HomePage: IR4 Home ===", screen);
            Assert.Contains("* Carpool", screen);
            Assert.DoesNotContain("* Commute", screen);
            var prefs = app.Store.WidgetPrefs["10000001"];
            Assert.Equal((0, 1), (prefs[101], prefs[106]));

            // The next login reads the choice back from the server.
            var again = AppRun.LastScreen(app.Run(LogInTestUser));
            Assert.Contains("* Carpool", again);
            Assert.DoesNotContain("* Commute", again);
        }

        [Fact]
        public async Task HomeSettingsSwitchAFeaturedCardOffAndHomeNoLongerShowsIt()
        {
            await using var app = await AppRun.StartAsync();
            var output = app.Run(LogInTestUser.Concat(new[]
            {
                "tap row Israel", "tap Check_Icon.png", "tap row IR4", "tap Check_Icon.png", "tap Proceed",
                "tap button", "tap button #2", "tap I agree", "wait", "tap Home settings", "wait", "tap Featured info", "wait", "toggle switch #2", "tap Check_Icon.png", "wait",
            }).ToArray());

            Assert.Contains("=== FeaturedCardPage: Featured info ===", output);
            var screen = AppRun.LastScreen(output);
            Assert.Contains("Welcome to IR4, Tal", screen);
            Assert.DoesNotContain("Message board", screen);
            lock (app.Store.Gate) Assert.Equal(0, app.Store.CardPrefs["10000001"][202]);
        }
    }
}
