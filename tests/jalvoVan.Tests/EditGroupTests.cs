// Groups (Core 008): edit a group (rename, photo, remove and add members), delete a group and exit a group; view a group's members; run from the app's start on the console screen against the backend stand-in.
using jalvoVan.Backend;
using Xunit;
using static jalvoVan.Tests.AppRun;

namespace jalvoVan.Tests
{
    [Collection("app")]
    public class EditGroupTests
    {
        [Fact]
        public async Task AGroupRenamedWithAPhotoAndOtherMembersAnotherDeletedAndOneLeftShowInTheListsAndOnTheServer()
        {
            await using var app = await AppRun.StartAsync();
            // Seeds a second group that the test user administers, so it can be deleted later in
            // the same run.
            lock (app.Store.Gate)
                app.Store.EatingGroups.Add(new EatingGroup { GroupId = 90, GroupName = "Old team", GroupAdmin = "10000001", Members = { "10000001", "10000011" } });
            // The session renames the test user's group, gives it a camera photo, removes one
            // member and adds another, then deletes the seeded group and exits a joined group,
            // with a show after the edit, the delete and the exit.
            var output = app.RunWithPhoto(300, 300, LogInAndOnboardTestUser.Concat(GroupsTests.OpenMyGroups).Concat(new[]
            {
                "tap button #2", "wait", "type groupEntry Coffee club", "tap button", "wait",
                "tap selectedImage", "answer From my camera", "wait",
                "tap row Friedman Yael", "tap button in row 1", "tap Proceed", "wait",
                "tap Add members", "wait", "tap row Dana Levi", "tap button", "wait",
                "tap row Lunch groups title", "tap My groups", "wait", "show",
                "tap button #3", "tap Delete", "wait", "show",
                "tap Joined groups", "wait", "tap button #1", "tap Exit", "wait", "show",
            }).ToArray());

            // Each of the six steps must have raised its own toast.
            foreach (var toast in new[] { "Group name updated", "Image uploaded", "Friedman Yael, removed", "Members updated", "Old team deleted", "Exited Floor 3 lunch" })
                Assert.Contains("[toast] " + toast, output);
            // ScreensAfter returns one screen per show, in run order: the first follows the edit,
            // the second the delete.
            var shown = ScreensAfter(output, "show");
            var edited = shown[0];
            Assert.Contains("* Coffee club", edited);
            Assert.Contains("Tester Tal, Levi Dana", edited);
            Assert.Contains("* Old team", edited);
            var deleted = shown[1];
            Assert.Contains("* Coffee club", deleted);
            Assert.DoesNotContain("Old team", deleted);
            var joined = AppRun.LastScreen(output);
            Assert.Contains("=== JoinedGroups: Joined groups ===", joined);
            Assert.DoesNotContain("Floor 3 lunch", joined);
            Assert.DoesNotContain("[error]", output);

            // The edited group is the one with id 3: renamed, its members now the test user and
            // the added colleague, its image stored; the seeded group is gone, and the exited
            // group no longer lists the test user.
            lock (app.Store.Gate)
            {
                var group = app.Store.FindGroup(3);
                Assert.Equal("Coffee club", group.GroupName);
                Assert.Equal(new[] { "10000001", "10000003" }, group.Members.OrderBy(m => m));
                Assert.Contains(group.GroupImage.Split('/').Last(), app.Store.GroupImages.Keys);
                Assert.Null(app.Store.FindGroup(90));
                Assert.DoesNotContain(app.Store.EatingGroups, g => g.GroupName == "Floor 3 lunch" && g.Members.Contains("10000001"));
            }
        }

        // The card's tap reaches TapCommand through Core's GestureEffect, resolved to the Android head's platform effect.
        [Fact]
        public async Task AGroupCardTappedAmongThePostsShareGroupsShowsTheMembersTheServerHolds()
        {
            await using var app = await AppRun.StartAsync();
            // Opens the group card from the create-post group picker rather than from My groups.
            var screen = AppRun.LastScreen(app.Run(LogInAndOnboardTestUser.Concat(new[] { "tap Create post", "wait", "tap groupsButton", "wait", "tap Floor 3 lunch", "wait", "show" }).ToArray()));

            Assert.Contains("=== ViewGroupMembersPage: Floor 3 lunch ===", screen);
            // The admin is listed first with its flag, and the other members follow it.
            Assert.Contains("1) Levi Dana\n     Admin flag\n  2) Tester Tal\n  3) Cohen Noa", screen);
            lock (app.Store.Gate)
            {
                // The server's group must match what the page shows: one group of that name, its
                // admin and its three members.
                var group = Assert.Single(app.Store.EatingGroups, g => g.GroupName == "Floor 3 lunch");
                Assert.Equal("10000003", group.GroupAdmin);
                Assert.Equal(new[] { "10000001", "10000003", "10000011" }, group.Members.OrderBy(m => m));
            }
        }
    }
}
