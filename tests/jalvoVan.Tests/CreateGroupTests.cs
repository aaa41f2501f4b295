// Create a group (Core 008): a name and a photo on CreateGroupPage, a colleague of the building found on AddMembersPage, run from the app's start on the console screen against the backend stand-in.
using Xunit;
using static jalvoVan.Tests.AppRun;

namespace jalvoVan.Tests
{
    /// <summary>
    /// Every test class in the "app" collection shares it, so xUnit runs them one at a time rather
    /// than in parallel.
    /// </summary>
    [Collection("app")]
    public class CreateGroupTests
    {
        // The name is typed in two keystrokes: the page counts the name on TextChanged and shows "Add members" once it has one.
        static readonly string[] OnboardTestUserAndNameAGroup = LogInAndOnboardTestUser.Concat(GroupsTests.OpenMyGroups).Concat(new[]
        {
            "tap button #3", "type groupEntry Team lunc", "type groupEntry Team lunch", "tap Add members", "wait",
        }).ToArray();

        /// <summary>
        /// Runs one session from login to My groups, then checks the output, the screens and the
        /// store in turn.
        /// </summary>
        [Fact]
        public async Task AGroupWithAPhotoAndAColleagueFoundBySearchAppearsInMyGroupsAndOnTheServer()
        {
            await using var app = await AppRun.StartAsync();
            var commands = OnboardTestUserAndNameAGroup.ToList();
            // The photo step is spliced in just ahead of the first name keystroke, so the camera
            // answer is given on CreateGroupPage before the name makes "Add members" appear.
            commands.InsertRange(commands.IndexOf("type groupEntry Team lunc"), new[] { "tap button", "answer From my camera", "wait" });
            var output = app.RunWithPhoto(300, 300, commands.Concat(new[]
            {
                "tap Search", "type discovery Dana", "enter discovery", "wait", "tap row Dana Levi", "tap button", "wait",
                "tap row Lunch groups title", "tap My groups", "wait", "show",
            }).ToArray());

            Assert.Contains("=== CreateGroupPage: Create group title ===", output);
            Assert.Contains("[camera] took", output);
            // The screen after the search is entered must list the searched colleague and leave
            // out another colleague of the building.
            var found = ScreenAfter(output, "enter discovery");
            Assert.Contains("=== AddMembersPage: List of members ===", found);
            Assert.Contains("Dana Levi", found);
            Assert.DoesNotContain("Yael Friedman", found);
            Assert.Contains("[toast] Team lunch created", output);
            var screen = AppRun.LastScreen(output);
            Assert.Contains("=== DashboardPage: My groups ===", screen);
            Assert.Contains("* Team lunch", screen);
            // Members are listed surname first: the searched colleague, then the creating user.
            Assert.Contains("Levi Dana, Tester Tal", screen);
            Assert.DoesNotContain("[error]", output);

            // Gate is locked while the store is read, because the running app also changes it; the
            // group's admin must be the creating user, its members both users, and its image's
            // file name a key of the stored images.
            lock (app.Store.Gate)
            {
                var group = Assert.Single(app.Store.EatingGroups, g => g.GroupName == "Team lunch");
                Assert.Equal("10000001", group.GroupAdmin);
                Assert.Equal(new[] { "10000001", "10000003" }, group.Members.OrderBy(m => m));
                Assert.Contains(group.GroupImage.Split('/').Last(), app.Store.GroupImages.Keys);
            }
        }

        [Fact]
        public async Task AGroupWithNoColleagueIsRefusedAndNotStored()
        {
            await using var app = await AppRun.StartAsync();
            int before;
            // The count taken before the run shows that the refused group added nothing.
            lock (app.Store.Gate) before = app.Store.EatingGroups.Count;
            var output = app.Run(OnboardTestUserAndNameAGroup.Concat(new[] { "tap button", "wait" }).ToArray());

            Assert.Contains("[toast] Add one colleague", output);
            var members = AppRun.LastScreen(output);
            Assert.Contains("=== AddMembersPage: List of members ===", members);
            lock (app.Store.Gate)
            {
                // Add members offers the colleagues of the user's building (IR4) only.
                foreach (var user in app.Store.Users.Where(u => app.Store.CanChat(u) && u.Wwid != "10000001"))
                {
                    // Each chat-able user other than the creator is checked: shown when in
                    // building 4, absent otherwise.
                    if (user.BuildingId == 4) Assert.Contains($"{user.FirstName} {user.LastName}", members);
                    else Assert.DoesNotContain($"{user.FirstName} {user.LastName}", members);
                }
                // Without a chat-able user outside building 4, the absence checks above would
                // check nothing.
                Assert.Contains(app.Store.Users, u => app.Store.CanChat(u) && u.BuildingId != 4);
                Assert.Equal(before, app.Store.EatingGroups.Count);
                Assert.DoesNotContain(app.Store.EatingGroups, g => g.GroupName == "Team lunch");
            }
        }
    }
}
