// Home: widgets and cards from the server with their items (posts, appointments, special offers, the cards by template),
// the order-food widget, card taps, a card tapped after the hardware back from another, and the Home settings (widgets, featured cards) saved on the server.
using jalvoVan.Backend;
using Newtonsoft.Json.Linq;
using Xunit;
using static jalvoVan.Tests.AppRun;

namespace jalvoVan.Tests
{
    [Collection("app")]
    public class HomeTests
    {
        // Goes back Home through the menu (a new Home page).
        static readonly string[] HomeAgain = { "menu", "tap Home #2", "wait" };

        [Fact]
        public async Task HomeShowsTheServersWidgetsAndCardsAndHomeSettingsSaveTheWidgetChoiceOnTheServer()
        {
            await using var app = await AppRun.StartAsync();
            lock (app.Store.Gate)
            {
                // Tal rides with Dana today and commutes by Dana's saved route; IR4 takes food orders all day, every day.
                app.Store.CarpoolRides.Add(new CarpoolRide
                {
                    Id = app.Store.CarpoolNextId(), DriverSettingId = 1, DriverWwid = "10000003", TravelDate = DateTime.Today.ToString("yyyy-MM-dd"), CommuteFromLabel = "Ra'anana Junction",
                    CommuteToLabel = "Office", StartTime = "08:00:00 AM",
                    Passengers = { new CarpoolPassengerRide { Id = app.Store.CarpoolNextId(), PassengerWwid = "10000001", LocationId = 101, PickupTime = "08:10:00 AM" } }
                });
                app.Store.CommuteHomes["10000001"] = app.Store.CommuteHomes["10000003"];
                // DeepClone keeps Dana's own route from changing when the copy gets a new id and
                // Tal's wwid.
                var route = (JObject)app.Store.CommuteSettings.Single(s => (string)s["wwid"] == "10000003").DeepClone();
                (route["id"], route["wwid"]) = (app.Store.ParkAndRide2NextId(), "10000001");
                app.Store.CommuteSettings.Add(route);
                // Until is read as a TimeSpan: "1.00:00" is one day, so the window covers all 24
                // hours. From and Until both "00:00" later gives an empty window.
                app.Store.FoodOrderHours = new FoodOrderHours { From = "00:00", Until = "1.00:00" };
                // No day counts as a weekend, so ordering is open whichever day the test runs.
                app.Store.FindBuilding(4).Weekends.Clear();
            }
            var first = app.Run(LogInAndOnboardTestUser.Concat(new[] { "show", "tap Special food for today", "wait", "back", "back", "wait", "tap Parking level -2 closed", "wait" })
                .Concat(HomeAgain).Concat(new[] { "tap Order food", "wait", "tap Meat", "wait" })
                .Concat(HomeAgain).Concat(new[] { "tap What's new in jalvoVan 1.0", "wait" })
                .Concat(HomeAgain).Concat(new[] { "tap Campus navigation", "wait" })
                .Concat(HomeAgain).Concat(new[] { "tap Parking description", "wait" })
                .Concat(HomeAgain).Concat(new[] { "tap Rides to campus", "wait" })
                .Concat(HomeAgain).Concat(new[] { "tap Order food", "wait", "back", "tap Services", "wait" }).ToArray());

            // The seed's enabled widgets (Carpool is off) and the IR4 cards, each with its content from the store; the food card opens the food home, from which the hardware back
            // (the first closes its popup) returns Home, where a post on the message board's card still opens the message board.
            var home = ScreenAfter(first, "show");
            foreach (var shown in new[]
            {
                "* Service requests", "* Commute", "* Create post", "* Services", "* Food", "* Order food", "* Maps", "Welcome to IR4, Tal", "Message board", "Special food for today",
                "What's new in jalvoVan 1.0", "Version 1.0", "Order food from the home screen", "Campus navigation", "IR4 is the second building on the left", "My car", "Parking description",
                "Rides to campus", "1 ride offer to Petah Tikva campus today", "Your next ride", "With Levi Dana, Ra'anana Junction to Office, today at 08:10:00 AM",
                "Today's commute", "Bus", "47 min to ", "My lockers", "4A-01", "Free lockers", "8 of 13 lockers free", "Floor occupancy", "Traffic by city", "Tel Aviv",
                "Parking availability", "Restaurant occupancy", "Concept",
            })
                Assert.Contains(shown, home);
            // Carpool is off in the seed's widget choice until the settings turn it on.
            Assert.DoesNotContain("* Carpool", home);
            Assert.Contains("=== FoodAndEntertainmentHomePage", ScreenAfter(first, "tap Special food for today"));
            Assert.Contains("=== HomePage: IR4 Home ===", ScreenAfter(first, "back"));
            Assert.Contains("=== AllPostsPage", ScreenAfter(first, "tap Parking level -2 closed"));

            // Order food: within the order hours, the building's restaurants, each opening the order site; each card's tap opens its page with the card's data.
            var order = ScreenAfter(first, "tap Order food");
            Assert.Contains("--- popup FoodOrderPopup ---", order);
            foreach (var restaurant in new[] { "* Dairy", "* Meat", "* Concept" })
                Assert.Contains(restaurant, order);
            Assert.Contains("=== WebDataPage", ScreenAfter(first, "tap Meat"));
            var notes = ScreenAfter(first, "tap What's new in jalvoVan 1.0");
            Assert.Contains("=== VersionFeatureListPage: What's new in jalvoVan 1.0 ===", notes);
            lock (app.Store.Gate)
                foreach (var note in app.Store.ReleaseNotes.Single(n => n.Platform == "android").Notes)
                    Assert.Contains(note, notes);
            Assert.Contains("=== CampusNavigationPage: Campus navigation ===", ScreenAfter(first, "tap Campus navigation"));
            Assert.Contains("=== MyCarHomePage", ScreenAfter(first, "tap Parking description"));
            Assert.Contains("=== CarPoolMainTabbedPage", ScreenAfter(first, "tap Rides to campus"));
            // Services opens only after the order popup was closed without an order.
            Assert.Contains("=== ServicesHomePage", ScreenAfter(first, "tap Services"));   // the order-food popup closed unused gives the widgets back

            // Home settings: Commute off, Carpool on, ✓ saves on the server and goes back Home, which shows the change; outside the order hours, order food is refused,
            // and after the alert Home's widgets open their parts again.
            lock (app.Store.Gate) app.Store.FoodOrderHours = new FoodOrderHours { From = "00:00", Until = "00:00" };
            // Same app and store as the first run, so the user is already onboarded. Commute is
            // switched off and Carpool on.
            var saved = app.Run(LogInTestUser.Concat(new[] { "tap Home settings", "wait", "tap Commute", "tap Carpool", "tap Check_Icon.png", "wait", "tap Order food", "wait", "answer Okay", "tap Services", "wait" }).ToArray());
            Assert.Contains("=== WidgetListPage: Widgets ===", saved);
            Assert.Contains("=== ServicesHomePage", AppRun.LastScreen(saved));
            // [^2] is the Home screen after Order food was refused, before the alert was answered.
            // The last wait is the Services page.
            var screen = ScreensAfter(saved, "wait")[^2];
            Assert.Contains("=== HomePage: IR4 Home ===", screen);
            Assert.Contains("* Carpool", screen);
            Assert.DoesNotContain("* Commute", screen);
            Assert.Contains("*** Food and dining ***\nCannot order food", screen);
            // The choice is kept per user on the server, not only on the phone.
            var prefs = app.Store.WidgetPrefs["10000001"];
            Assert.Equal((0, 1), (prefs[101], prefs[106]));

            // The next login reads the choice back from the server; with no post on the board, the message board's card creates one.
            lock (app.Store.Gate) app.Store.BulletinPosts.RemoveAll(p => p.BuildingId == 4);
            var again = app.Run(LogInTestUser.Concat(new[] { "tap Create post tap action", "wait" }).ToArray());
            var homeAgain = ScreensAfter(again, "wait")[2];
            Assert.Contains("* Carpool", homeAgain);
            Assert.DoesNotContain("* Commute", homeAgain);
            Assert.Contains("=== BulletinCreatePostPage", ScreenAfter(again, "tap Create post tap action"));
        }

        [Fact]
        public async Task HomeSettingsSwitchAFeaturedCardOffAndAnotherOnAndHomeFollows()
        {
            await using var app = await AppRun.StartAsync();
            // The switches changed here show up in CardPrefs below as 202 off and 204 on.
            var output = app.Run(LogInAndOnboardTestUser.Concat(new[]
            {
                "tap Home settings", "wait", "tap Featured info", "wait", "show", "toggle switch #2", "toggle switch #16", "tap Check_Icon.png", "wait", "show",
                "tap Special offers", "wait",
            }).ToArray());

            var featured = ScreensAfter(output, "show")[0];
            Assert.Contains("=== FeaturedCardPage: Featured info ===", featured);
            lock (app.Store.Gate)
                foreach (var card in app.Store.Cards)
                    Assert.Contains(card.TemplateName, featured);
            var screen = ScreenAfter(output, "show");
            Assert.Contains("Welcome to IR4, Tal", screen);
            // The message board card is gone once switched off.
            Assert.DoesNotContain("Message board", screen);
            lock (app.Store.Gate) Assert.Equal((0, 1), (app.Store.CardPrefs["10000001"][202], app.Store.CardPrefs["10000001"][204]));

            // The special offers card (shown only with offers) carries IR4's special offers and opens them all.
            Assert.Contains("Special offers", screen);
            var offers = AppRun.LastScreen(output);
            Assert.Contains("=== SpecialOfferViewAllPage", offers);
            lock (app.Store.Gate)
            {
                var specials = app.Store.SpecialOffers(4);
                Assert.NotEmpty(specials);
                foreach (var special in specials)
                    Assert.Contains(special.Offer.Name, offers);
            }
        }

        [Fact]
        public async Task HomeCardsShowTheLatestPostsAndMyUpcomingAppointmentsAndTheAppointmentsCardOpensThem()
        {
            await using var app = await AppRun.StartAsync();
            var output = app.Run(MyCarTests.LogInDana.Concat(new[] { "tap My appointments", "wait" }).ToArray());

            // The message board card: live posts Dana may see (her group's included, not one starting tomorrow); the appointments card: her upcoming ones with their place;
            // the my-car card: her car parked, with its floor and slot.
            var home = output.Substring(output.LastIndexOf("=== HomePage: IR4 Home ===", StringComparison.Ordinal));
            home = home.Substring(0, home.IndexOf("> tap My appointments", StringComparison.Ordinal));
            foreach (var shown in new[] { "Parking level -2 closed", "Who is in on Thursday?", "Location - IR4, ground floor, next to the gym", "12-345-67", "Car location", "214" })
                Assert.Contains(shown, home);
            Assert.DoesNotContain("Floor 3 fire drill", home);
            lock (app.Store.Gate)
                foreach (var appointment in app.Store.SvcAppointments.Where(a => a.Wwid == "10000003" && Store.ListOf(a, DateTime.Now) == "upcoming"))
                    Assert.Contains(app.Store.FindVendor(appointment.VendorServiceId).Name + ", ", home);
            Assert.Contains("=== MyAppointmentsListPage: My appointments ===", AppRun.LastScreen(output));
        }
    }
}
