// The message board (001: posts by category, a post marked read, load more), run from the app's start on the console screen against the backend stand-in.
using Xunit;
using static jalvoVan.Tests.AppRun;

namespace jalvoVan.Tests
{
    [Collection("app")]
    public class MessageBoardTests
    {
        [Fact]
        public async Task TheMenuOpensAllPostsByCategoryAndOpeningAPostMarksItRead()
        {
            // The test user's wwid is 10000001.
            await using var app = await AppRun.StartAsync();
            var output = app.Run(LogInAndOnboardTestUser.Concat(new[]
            {
                "menu", "tap Bulletin", "wait", "show", "tap row General", "wait", "tap row Lunch moves to 12:30", "wait",
            }).ToArray());

            var all = ScreenAfter(output, "show");
            Assert.Contains("=== AllPostsPage: Message board ===", all);
            Assert.Contains("Blood drive", all);                 // an event, on the "all" tab
            Assert.DoesNotContain("Bike for sale", all);         // the 11th post: the list pages by 10

            var general = AppRun.LastScreen(output);
            Assert.Contains("Lunch moves to 12:30", general);
            Assert.DoesNotContain("Blood drive", general);       // the General tab shows General posts only
            Assert.Contains("Starting this week we meet at 12:30.", general);

            var post = app.Store.BulletinPosts.Single(p => p.Title == "Lunch moves to 12:30");
            // Opening the post records the reader's wwid in ReadBy on the server.
            Assert.Contains("10000001", post.ReadBy);
            // Only the opened post is marked, not everything shown on the tab.
            Assert.DoesNotContain("10000001", app.Store.BulletinPosts.Single(p => p.Title == "Blood drive").ReadBy);
        }

        [Fact]
        public async Task ScrollingToTheLastPostLoadsTheNextPage()
        {
            await using var app = await AppRun.StartAsync();
            // rows 7 to 16 are the first 10 posts of the "all" tab
            var output = app.Run(LogInAndOnboardTestUser.Concat(new[] { "menu", "tap Bulletin", "wait", "scroll row 16", "wait" }).ToArray());

            var screen = AppRun.LastScreen(output);
            Assert.Contains("Bike for sale", screen);
            Assert.Contains("Quiet hours on Thursdays", screen); // the 13th and last post the user may see
            lock (app.Store.Gate)
            {
                var user = app.Store.FindUser("10000001");
                // 13 posts are live in building 4 and visible to this user: 10 on the first page,
                // 3 more after the scroll.
                Assert.Equal(13, app.Store.BulletinPosts.Count(p => p.BuildingId == 4 && Backend.Store.IsLive(p, DateTime.Now) && app.Store.CanSee(user, p)));
            }
        }
    }
}
