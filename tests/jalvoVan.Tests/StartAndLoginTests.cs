// The start (the Android head), login and onboarding, run from the app's start on the console screen against the backend stand-in.
using Xunit;
using static jalvoVan.Tests.AppRun;

namespace jalvoVan.Tests
{
    [Collection("app")]
    public class StartAndLoginTests
    {
        [Fact]
        public async Task OnboardingChoosesABuildingAndAcceptsTheTermsAndTheNextLoginGoesHome()
        {
            await using var app = await AppRun.StartAsync();
            var output = app.Run(LogInAndOnboardTestUser);

            Assert.StartsWith("=== NewLoginPage", output.Split('\n').First(l => l.StartsWith("===")));
            Assert.Contains("Are you sure you want to set IR4 as your building location?", output);
            Assert.Contains("=== DisclaimerPageForIR4", output);
            Assert.Contains("=== HomePage: IR4 Home ===", AppRun.LastScreen(output));
            var user = app.Store.FindUser("10000001");
            Assert.Equal((4, "YES"), (user.BuildingId, user.TermsAccepted));

            // A test user's session is not kept (the login removes "UserID" for test users): a restart asks again,
            // and the next login goes straight Home, the server keeping the building and the terms, and the app its notification answer.
            Assert.Contains("*** Notifications header ***", output);
            Assert.Contains("=== NewLoginPage", AppRun.LastScreen(app.Run("wait")));
            // Its token expires while it is Home: the next requests get a new one and are sent again.
            app.Store.TokenLifetime = TimeSpan.FromSeconds(5);
            var again = app.Run(LogInTestUser.Concat(new[] { "wait 6", "menu", "tap Services", "wait" }).ToArray());
            Assert.DoesNotContain("CountryListPage", again);
            Assert.DoesNotContain("*** Notifications header ***", again);
            Assert.Contains("=== HomePage: IR4 Home ===", ScreenAfter(again, "wait 6"));
            Assert.Contains("Barber shop", ScreenAfter(again, "tap Services"));
        }

        [Fact]
        public async Task TheTermsAndThePrivacyPagesOpenFromTheDisclaimer()
        {
            await using var app = await AppRun.StartAsync();
            var output = app.Run(LogInTestUser.Concat(new[]
            {
                "tap row Israel", "tap Check_Icon.png", "tap row IR4", "tap Check_Icon.png", "tap Proceed",
                "tap Terms of Service", "wait", "tap Back", "tap Privacy Policy", "wait", "tap Back", "tap button", "tap button #2", "tap I agree", "wait",
            }).ToArray());

            Assert.Contains("=== TermsAndPrivacyPolicyPage: Terms of Service ===\n[web: https://terms.campus.example/SmartCampusTermsAndConditions_IR4_1]", output);
            Assert.Contains("=== TermsAndPrivacyPolicyPage: Privacy Policy ===\n[web: https://terms.campus.example/SmartCampusPrivacyNotes_IR4_1]", output);
            Assert.Contains("=== HomePage: IR4 Home ===", AppRun.LastScreen(output));
            Assert.Equal("YES", app.Store.FindUser("10000001").TermsAccepted);
        }

        [Fact]
        public async Task WrongPasswordShowsTheLoginErrorAndAnEmptyIdIsRefused()
        {
            await using var app = await AppRun.StartAsync();
            var output = app.Run("type user test.user@jalvovan.example", "tap Login", "wait", "type Password nope", "tap Login", "wait");
            Assert.Contains("--- popup LoginError ---", AppRun.LastScreen(output));

            var empty = app.Run("type user   ", "tap Login", "wait");
            var screen = AppRun.LastScreen(empty);
            Assert.Contains("=== NewLoginPage", screen);
            Assert.DoesNotContain("loginEntry", screen);
        }

        [Fact]
        public async Task APushMessageShowsItsNotificationAndTappingItOpensTheApp()
        {
            await using var app = await AppRun.StartAsync();
            var output = app.Run("push 7.1 | Feedback | Your ticket was answered", "notification tap 1",
                "push 8.2 | Ride cancelled | Your ongoing ride was cancelled | id=7 | call=0501234567", "notification tap 2");

            Assert.Contains("[notification 1] Feedback: Your ticket was answered", output);
            Assert.Contains("[notification 2] Ride cancelled: Your ongoing ride was cancelled (Call)", output);
            Assert.DoesNotContain("has no content intent", output);   // a ride-cancelled notification's tap opens the app too
            Assert.Contains("=== NewLoginPage", AppRun.LastScreen(output));
            Assert.DoesNotContain("[error]", output);
        }
    }
}
