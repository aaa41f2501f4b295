// Desk control, run from the app's start on the console screen: the menu's desk-control item, the A/C and light levels
// of the user's desk (kept by the server), another desk chosen by floor, workspace and desk, its light and A/C set and made a favourite, the default desk, removing it;
// another desk's light colour preset going to the extended desks chosen on its picker.
using jalvoVan.Backend;
using Xunit;
using static jalvoVan.Tests.AppRun;

namespace jalvoVan.Tests
{
    /// <summary>
    /// Runs in the "app" collection, one test at a time with its other members.
    /// </summary>
    [Collection("app")]
    public class DeskControlTests
    {
        static readonly string[] OpenDeskControl = { "menu", "tap Desk control", "wait 3" };

        /// <summary>
        /// Chooses desk 3-222 through the Floor, Workspace and Desk pickers in that order, each
        /// followed by a wait for the next list to load.
        /// </summary>
        static readonly string[] ChooseDesk3222 =
        {
            "tap button", "wait 2", "tap Floor", "tap row Floor 3", "wait 1", "tap Workspace", "tap row Open space 3", "wait 1", "tap Desk", "tap row 3-222", "wait 1",
        };

        /// <summary>
        /// Both tests choose the desk and then tap Favourite: the first expects it added, the
        /// second expects the server's refusal.
        /// </summary>
        static readonly string[] FavouriteDesk3222 = ChooseDesk3222.Concat(new[] { "tap Favourite", "wait 2" }).ToArray();

        [Fact]
        public async Task LevelsAreKeptAndAnotherDeskBecomesTheDefaultFavouriteAndIsRemoved()
        {
            await using var app = await AppRun.StartAsync();
            // One session sets 4-101's A/C, gives 4-102 a colour preset that also reaches 4-101,
            // sets 3-222's light, then 4-101's light, then makes 3-222 a favourite, sets its A/C
            // and switches the default desk.
            var output = app.Run(LogInAndOnboardTestUser.Concat(OpenDeskControl).Concat(new[]
            {
                "tap 4-101", "slide acSlider 24", "wait 2",
                "tap Lighting", "wait 3",
                // 4-102, in the workspace of 4-101's extended desks: 4-101 chosen on the extended-desk picker goes with its colour preset
                "tap button", "wait 2", "tap Floor", "tap row Floor 4", "wait 1", "tap Workspace", "tap row Open space 4", "wait 1", "tap Desk", "tap row 4-102", "wait 1",
                "tap 4-102", "tap row 4-101", "tap Update", "tap Sunset", "tap Save", "wait 4",
            }).Concat(ChooseDesk3222).Concat(new[]
            {
                "slide lightLevelSlider 40", "tap Save", "wait 4",
                "tap 4-101", "slide lightLevelSlider 80", "wait 2", "tap Air conditioning", "wait 3",
            }).Concat(FavouriteDesk3222).Concat(new[]
            {
                "tap Okay", "slide acSlider 25", "tap Save", "wait 4", "tap Change default", "toggle switch #2", "back", "wait 4",
            }).ToArray());

            Assert.Contains("=== MyDeskControl", output);
            Assert.Contains("[toast] The A/C temperature of 4-101 is set to 24°C", output);
            Assert.Contains("--- popup EwcDeskPicker ---", ScreenAfter(output, "tap 4-102"));
            Assert.Contains("* 4-101, 4-102", ScreenAfter(output, "tap Update"));
            // The desk being set is listed first and its extended desks after it: the colour
            // change names 4-102 before 4-101, while the light change on 4-101 names 4-101 first.
            Assert.Contains("[toast] The light colour of 4-102, 4-101 is set to 3828K", output);
            Assert.Contains("[toast] The light level of 4-101, 4-102 is set to 80%", output);
            Assert.Contains("[toast] The light level of 3-222 is set to 40%", output);
            Assert.Contains("3-222 Added as fav desk", output);
            Assert.Contains("[toast] The A/C temperature of 3-222 is set to 25°C", output);
            Assert.Contains("[toast] Default desk changed", output);
            var screen = AppRun.LastScreen(output);
            Assert.Matches(@"1\) \* 3-222\s+Default\s+2\) \* 4-101", screen);
            // The store must hold what the toasts report: 4-101 keeps both levels, and the preset
            // is the same on 4-101 and on 4-102, which has one extended desk.
            var desk = app.Store.DeskEntities.Single(d => d.EntityName == "4-101");
            Assert.Equal(("24", "80"), (desk.AcLevel, desk.LightLevel));
            var extended = app.Store.DeskEntities.Single(d => d.EntityName == "4-102");
            Assert.Equal(("3828", "3828", 40411), (desk.LightColorLevel, extended.LightColorLevel, extended.ExtendedDeskIds.Single()));
            var other = app.Store.DeskEntities.Single(d => d.EntityName == "3-222");
            Assert.Equal(("25", "40"), (other.AcLevel, other.LightLevel));
            // Only one favourite row remains for the test user, and it is the default.
            var favourite = app.Store.DeskFavourites.Single(f => f.Wwid == "10000001");
            Assert.Equal((40313, true), (favourite.DeskEntityId, favourite.IsDefault));

            // A second run reuses the store the first run changed, so LogInTestUser is enough;
            // deleting 3-222 leaves 4-101 shown as the default and no favourite stored for the
            // user.
            var removed = app.Run(LogInTestUser.Concat(OpenDeskControl).Concat(new[] { "tap 3-222", "tap del", "tap Yes", "wait 4" }).ToArray());
            Assert.Contains("[toast] Removed desk from favorites", removed);
            screen = AppRun.LastScreen(removed);
            Assert.Matches(@"1\) \* 4-101\s+Default", screen);
            Assert.DoesNotContain("3-222", screen);
            Assert.DoesNotContain(app.Store.DeskFavourites, f => f.Wwid == "10000001");
        }

        [Fact]
        public async Task AFourthFavouriteIsRefusedByTheServer()
        {
            await using var app = await AppRun.StartAsync();
            // Setting building 4 and accepted terms lets LogInTestUser reach desk control without
            // the onboarding steps; three favourites are then seeded, with ids taken from
            // ParkAndRide2NextId.
            var user = app.Store.FindUser("10000001");
            (user.BuildingId, user.TermsAccepted) = (4, "YES");
            foreach (var entityId in new[] { 40311, 40312, 40321 })
                app.Store.DeskFavourites.Add(new DeskFavourite { DeskLocationMapId = app.Store.ParkAndRide2NextId(), BuildingId = 4, DeskEntityId = entityId, EmailId = user.EmailId, Wwid = user.Wwid });

            var output = app.Run(LogInTestUser.Concat(OpenDeskControl).Concat(FavouriteDesk3222).ToArray());

            // The fourth favourite is refused with the server's toast, and the store still holds
            // exactly three for the user.
            Assert.Contains("[toast] Already three fav added", output);
            Assert.DoesNotContain("Added as fav desk", output);
            Assert.Equal(3, app.Store.DeskFavourites.Count(f => f.Wwid == "10000001"));
        }
    }
}
