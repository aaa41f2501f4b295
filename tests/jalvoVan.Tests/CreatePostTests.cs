// Create a post for chosen floors and display areas, and one shared with a group picked on the group picker, edit it,
// and the discard popup on leaving an edit.
using Xunit;

namespace jalvoVan.Tests
{
    [Collection("app")]
    public class CreatePostTests
    {
        [Fact]
        public async Task APostSharedWithAGroupIsCreatedEditedAndALeftEditIsDiscarded()
        {
            await using var app = await AppRun.StartAsync();
            // publicSwitch is toggled twice, so it ends as it began. Tapping Floor 4 and three
            // area rows takes them out of the post.
            var output = app.Run(AppRun.LogInAndOnboardTestUser.Concat(new[]
            {
                // the create page's buttons: back, then done; a public post leaves out a floor and three of the building's display areas
                "menu", "tap Bulletin", "wait", "tap button", "wait", "tap Category check", "wait", "back", "tap Category check", "wait", "tap row General", "wait",
                "type TitleEntry Lobby screens", "toggle publicSwitch", "toggle publicSwitch", "tap Floor 4",
                "tap row Kitchenette", "tap row Hallway", "tap row Workspace", "tap button #2", "wait",
                "menu", "tap Bulletin", "wait", "tap button", "wait", "tap Category check", "wait", "tap row General", "wait",
                "type TitleEntry Team lunch", "tap Share with groups", "wait", "tap button in row 1", "tap Edit", "wait", "tap button #2", "wait",
                "tap Edit in row 1", "wait", "type TitleEntry Team lunch at noon", "tap button #2", "wait",
                "tap Edit in row 1", "wait", "type editor Pizza", "tap button", "wait", "tap Discard", "wait",
            }).ToArray());

            Assert.DoesNotContain("--- popup CategorySelectionPopUp ---", AppRun.ScreenAfter(output, "back"));   // the hardware back closes the category popup
            Assert.Contains("[toast] Post successful", output);
            Assert.Contains("(Floor 3 lunch)", output);             // the group picked, shown on the create page
            Assert.Contains("[toast] Edit successful", output);
            Assert.Contains("--- popup DiscardPostPopUp ---", output);
            var screen = AppRun.LastScreen(output);
            Assert.Contains("=== BulletinMyActivePage: Active ===", screen);
            Assert.Contains("Team lunch at noon", screen);
            lock (app.Store.Gate)
            {
                var shown = app.Store.BulletinPosts.Single(p => p.Title == "Lobby screens");
                // Floors and areas are stored joined by commas with no spaces, without Floor 4 and
                // without the three areas tapped.
                Assert.Equal((1, "Floor 2,Floor 3", "Entrance,Common area"), (shown.IsDisplay, shown.Floors, shown.Areas));
                var post = app.Store.BulletinPosts.Single(p => p.Title == "Team lunch at noon");
                // The description is empty: the text typed before Discard never reached the
                // server, and the earlier title edit is kept.
                Assert.Equal(("10000001", "active", ""), (post.Wwid, post.Status, post.Description));
                // GroupIds holds the picked group's id as a string. With one group there is no
                // separator.
                Assert.Equal(app.Store.EatingGroups.Single(g => g.GroupName == "Floor 3 lunch").GroupId.ToString(), post.GroupIds);
            }
        }
    }
}
