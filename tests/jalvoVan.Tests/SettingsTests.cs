// Notification settings and app feedback from the menu, run from the app's start on the console screen against the backend stand-in.
using Xunit;
using static jalvoVan.Tests.AppRun;

namespace jalvoVan.Tests
{
    [Collection("app")]
    public class SettingsTests
    {
        [Fact]
        public async Task NotificationsAreSwitchedOffAndOnAndFeedbackWithAPhotoIsSent()
        {
            await using var app = await AppRun.StartAsync();
            var off = app.Run(LogInAndOnboardTestUser.Concat(new[]
            {
                "menu", "tap Notification settings", "wait", "toggle notificationSwitch", "tap Save preference", "wait",
            }).ToArray());
            Assert.Contains("[toast] Notification save success", off);
            Assert.Contains("[ ] notificationSwitch", AppRun.LastScreen(off));
            // Switching notifications off stores 0 for each of the modules 401, 402 and 403.
            lock (app.Store.Gate) Assert.Equal(new[] { 0, 0, 0 }, new[] { 401, 402, 403 }.Select(id => app.Store.NotificationPrefs["10000001"][id]));

            // The server keeps the choice: the next start shows it off; switching it on again turns every module on.
            var on = app.Run(LogInTestUser.Concat(new[]
            {
                "menu", "tap Notification settings", "wait", "show", "toggle notificationSwitch", "wait", "tap Save preference", "wait",
            }).ToArray());
            // The screen shown before the toggle is loaded again from the server, and it shows the
            // switch off.
            Assert.Contains("[ ] notificationSwitch", ScreenAfter(on, "show"));
            var screen = AppRun.LastScreen(on);
            Assert.Contains("[x] notificationSwitch", screen);
            // Once the switch is on, the module list with Food and dining is shown.
            Assert.Contains("Food and dining", screen);
            lock (app.Store.Gate) Assert.Equal(new[] { 1, 1, 1 }, new[] { 401, 402, 403 }.Select(id => app.Store.NotificationPrefs["10000001"][id]));

            // App feedback: a type, a text and a photo from the camera.
            var sent = app.RunWithPhoto(600, 800, LogInTestUser.Concat(new[]
            {
                "menu", "tap App feedback", "wait", "tap Select feedback type", "tap row Suggestion",
                "type FeedbackEditor", "type FeedbackEditor Please add more parking spots", "tap From my camera", "wait", "tap Submit", "wait",
            }).ToArray());
            // The first type command leaves the box empty, which shows the validation line; typing
            // the text removes it.
            Assert.Contains("[FeedbackEditor: ]\nFeedback cannot empty", ScreenAfter(sent, "type FeedbackEditor"));
            Assert.DoesNotContain("Feedback cannot empty", ScreenAfter(sent, "type FeedbackEditor Please add more parking spots"));
            Assert.Contains("[camera] took", sent);
            Assert.Contains("[toast] Thank you for feedback", sent);
            Assert.Contains("=== HomePage: IR4 Home ===", AppRun.LastScreen(sent));
            lock (app.Store.Gate)
            {
                var feedback = Assert.Single(app.Store.Feedback);
                // Suggestion is stored as feedback type 2 and Bug as 1, as the next test shows;
                // building 4 is IR4.
                Assert.Equal(("10000001", "Please add more parking spots", 4, 2, 1), (feedback.Wwid, feedback.Comments, feedback.BuildingId, feedback.FeedbackType, feedback.AppFeature));
                Assert.NotEmpty(feedback.Image);
            }
        }

        [Fact]
        public async Task FeedbackWithoutATypeIsRefusedAndSentOnceATypeIsPicked()
        {
            await using var app = await AppRun.StartAsync();
            var output = app.Run(LogInAndOnboardTestUser.Concat(new[]
            {
                "menu", "tap App feedback", "wait", "type FeedbackEditor The map is out of date", "tap Submit", "wait",
            }).ToArray());
            // Without a type, the form stays open and nothing reaches the store.
            Assert.Contains("[toast] Select feedback type", output);
            Assert.Contains("=== Feedback", AppRun.LastScreen(output));
            lock (app.Store.Gate) Assert.Empty(app.Store.Feedback);

            // The first Submit is refused again; choosing Bug and submitting a second time sends
            // the feedback.
            var retry = app.Run(LogInTestUser.Concat(new[]
            {
                "menu", "tap App feedback", "wait", "type FeedbackEditor The map is out of date", "tap Submit", "wait",
                "tap Select feedback type", "tap row Bug", "tap Submit", "wait",
            }).ToArray());
            Assert.Contains("[toast] Thank you for feedback", retry);
            Assert.DoesNotContain("[error]", retry);
            // Single also shows that the refused attempts stored nothing.
            lock (app.Store.Gate) Assert.Equal(("The map is out of date", 1), (app.Store.Feedback.Single().Comments, app.Store.Feedback.Single().FeedbackType));
        }
    }
}
