// My posts' active and archived tabs, archive and delete from their popups, repost from the archive; My posts from the menu.
using Xunit;

namespace jalvoVan.Tests
{
    [Collection("app")]
    public class MyPostsTests
    {
        [Fact]
        public async Task APostIsArchivedAnotherDeletedAndAnArchivedOneReposted()
        {
            await using var app = await AppRun.StartAsync();
            // The new post goes to row 1 of the active tab and is archived there; the post then in
            // row 1 is deleted; row 2 of the archive is reposted.
            var output = app.Run(AppRun.LogInAndOnboardTestUser.Concat(new[]
            {
                // My posts opens after a post is made
                "menu", "tap Bulletin", "wait", "tap button", "wait", "tap Category check", "wait", "tap row General", "wait",
                "type TitleEntry Team lunch", "tap button #2", "wait",
                "tap Archive post in row 1", "wait", "tap Move to archive", "wait", "tap Delete in row 1", "wait", "tap Delete", "wait",
                "tap Archive", "wait", "show", "tap Repost in row 2", "wait", "tap button #2", "wait",
                // and opens again from the menu
                "menu", "tap My posts", "wait",
            }).ToArray());

            var archive = AppRun.ScreenAfter(output, "show");
            Assert.Contains("=== BulletinArchivedPage: Archive ===", archive);
            Assert.Contains("Team lunch", archive);
            Assert.Contains("Board games evening", archive);
            var active = AppRun.LastScreen(output);
            // The tab line puts the selected tab in brackets, so My posts from the menu opens on
            // Active.
            Assert.Contains("=== MyPostsTabbedPage: My posts ===\ntabs: [Active] | Archive", active);
            Assert.Contains("Board games evening", active);
            Assert.DoesNotContain("Team lunch", active);
            Assert.DoesNotContain("Who is in on Thursday?", active);
            lock (app.Store.Gate)
            {
                // Single fails if a title is missing or appears twice.
                string Status(string title) => app.Store.BulletinPosts.Single(p => p.Title == title).Status;
                // Board games evening, which was in the archive, becomes active again after the
                // repost.
                Assert.Equal(("archived", "deleted", "active"), (Status("Team lunch"), Status("Who is in on Thursday?"), Status("Board games evening")));
            }
        }
    }
}
