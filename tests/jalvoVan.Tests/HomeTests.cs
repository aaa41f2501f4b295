// Home (issue 12, jobs 6 and 7; issues 12/13/14, cards; issue 22, back): widgets and cards from the server with their items (posts, appointments), a card tap, a card tapped after the hardware back from another, and the Home settings (widgets, featured cards) saved on the server.
using jalvoVan.Backend;
using Xunit;
using static jalvoVan.Tests.AppRun;

namespace jalvoVan.Tests
{
    [Collection("app")]
    public class HomeTests
    {
        [Fact]
        public async Task HomeShowsTheServersWidgetsAndCardsAndHomeSettingsSaveTheWidgetChoiceOnTheServer()
        {
            await using var app = await AppRun.StartAsync();
            var first = app.Run(LogInAndOnboardTestUser.Concat(new[]
            {
                "tap Special food for today", "wait", "back", "back", "wait", "tap Parking level -2 closed", "wait",
            }).ToArray());

            // The seed's enabled widgets (Carpool is off) and the IR4 cards; the food card opens the food home, from which the hardware back
            // (the first closes its popup) returns Home, where a post on the message board's card still opens the message board.
            var home = first.Substring(first.LastIndexOf("=== HomePage: IR4 Home ===", StringComparison.Ordinal));
            foreach (var shown in new[] { "* Service requests", "* Commute", "* Create post", "* Services", "* Food", "* Maps", "Welcome to IR4, Tal", "Message board", "Special food for today" })
                Assert.Contains(shown, home);
            Assert.DoesNotContain("* Carpool", home);
            Assert.Contains("=== FoodAndEntertainmentHomePage", ScreenAfter(first, "tap Special food for today"));
            Assert.Contains("=== HomePage: IR4 Home ===", ScreenAfter(first, "back"));
            Assert.Contains("=== AllPostsPage", AppRun.LastScreen(first));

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
            var output = app.Run(LogInAndOnboardTestUser.Concat(new[]
            {
                "tap Home settings", "wait", "tap Featured info", "wait", "toggle switch #2", "tap Check_Icon.png", "wait",
            }).ToArray());

            Assert.Contains("=== FeaturedCardPage: Featured info ===", output);
            var screen = AppRun.LastScreen(output);
            Assert.Contains("Welcome to IR4, Tal", screen);
            Assert.DoesNotContain("Message board", screen);
            lock (app.Store.Gate) Assert.Equal(0, app.Store.CardPrefs["10000001"][202]);
        }

        [Fact]
        public async Task HomeCardsShowTheLatestPostsAndMyUpcomingAppointmentsAndTheAppointmentsCardOpensThem()
        {
            await using var app = await AppRun.StartAsync();
            var output = app.Run(MyCarTests.LogInDana.Concat(new[] { "tap My appointments", "wait" }).ToArray());

            // The message board card: live posts Dana may see (her group's included, not one starting tomorrow); the appointments card: her upcoming ones with their place.
            var home = output.Substring(output.LastIndexOf("=== HomePage: IR4 Home ===", StringComparison.Ordinal));
            home = home.Substring(0, home.IndexOf("> tap My appointments", StringComparison.Ordinal));
            foreach (var shown in new[] { "Parking level -2 closed", "Who is in on Thursday?", "Location - IR4, ground floor, next to the gym" })
                Assert.Contains(shown, home);
            Assert.DoesNotContain("Floor 3 fire drill", home);
            lock (app.Store.Gate)
                foreach (var appointment in app.Store.SvcAppointments.Where(a => a.Wwid == "10000003" && Store.ListOf(a, DateTime.Now) == "upcoming"))
                    Assert.Contains(app.Store.FindVendor(appointment.VendorServiceId).Name + ", ", home);
            Assert.Contains("=== MyAppointmentsListPage: My appointments ===", AppRun.LastScreen(output));
        }
    }
}
