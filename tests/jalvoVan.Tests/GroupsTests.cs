// Groups (Core 008): My groups and Joined groups, run from the app's start on the console screen against the backend stand-in.
using Xunit;
using static jalvoVan.Tests.AppRun;

namespace jalvoVan.Tests
{
    [Collection("app")]
    public class GroupsTests
    {
        /// <summary>
        /// GroupChatTests reuses these steps after its own login, so changing them changes that
        /// test too.
        /// </summary>
        internal static readonly string[] OpenMyGroups =
        {
            "menu", "tap Food and dining", "wait", "tap Remind me later", "tap row Lunch groups title", "tap My groups", "wait",
        };

        /// <summary>
        /// Static fields are set in the order they are written, so OpenMyGroups has to stay above
        /// this line or this would concatenate a null.
        /// </summary>
        static readonly string[] OnboardTestUserAndOpenMyGroups = LogInAndOnboardTestUser.Concat(OpenMyGroups).ToArray();

        [Fact]
        public async Task MyGroupsListsTheGroupsTheUserRunsAndJoinedGroupsTheOthers()
        {
            await using var app = await AppRun.StartAsync();
            // "show" records the My groups tab before Joined groups is tapped, and the run ends on
            // the Joined groups screen.
            var output = app.Run(OnboardTestUserAndOpenMyGroups.Concat(new[] { "show", "tap Joined groups", "wait" }).ToArray());

            var dashboard = ScreenAfter(output, "show");
            Assert.Contains("tabs: [My groups] | Joined groups", dashboard);
            Assert.Contains("=== DashboardPage: My groups ===", dashboard);
            Assert.Contains("* Coffee corner", dashboard);
            Assert.Contains("Tester Tal, Friedman Yael", dashboard);
            Assert.DoesNotContain("Floor 3 lunch", dashboard);

            var joined = AppRun.LastScreen(output);
            Assert.Contains("tabs: My groups | [Joined groups]", joined);
            Assert.Contains("=== JoinedGroups: Joined groups ===", joined);
            Assert.Contains("* Floor 3 lunch", joined);
            Assert.Contains("Levi Dana, Tester Tal", joined);
            // Floor 3 lunch has more members than the names shown on its row, so the rest are
            // summed up as a count.
            Assert.Contains("+1 more", joined);
            Assert.DoesNotContain("Coffee corner", joined);

            // What the server holds: the test user runs Coffee corner and is a member of Floor 3 lunch.
            var mine = app.Store.EatingGroups.Where(g => g.Members.Contains("10000001")).ToList();
            // Which tab a group lands on depends on whether the user is its GroupAdmin.
            Assert.Equal(new[] { "Coffee corner" }, mine.Where(g => g.GroupAdmin == "10000001").Select(g => g.GroupName));
            Assert.Equal(new[] { "Floor 3 lunch" }, mine.Where(g => g.GroupAdmin != "10000001").Select(g => g.GroupName));
        }

        [Fact]
        public async Task AUserTheServerHoldsNoGroupsForSeesTheEmptyDashboard()
        {
            await using var app = await AppRun.StartAsync();
            // Each group with the test user is removed before the app runs, so the server has
            // nothing to send back.
            app.Store.EatingGroups.RemoveAll(g => g.Members.Contains("10000001"));
            var screen = AppRun.LastScreen(app.Run(OnboardTestUserAndOpenMyGroups.Append("show").ToArray()));

            Assert.Contains("=== DashboardPage: My groups ===", screen);
            // A numbered row would mean a group was listed.
            Assert.DoesNotContain("1) ", screen);
            Assert.DoesNotContain("Coffee corner", screen);
        }
    }
}
