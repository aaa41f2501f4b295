// A company account's login through the Azure AD sign-in stand-in, and the restart that restores its session from Preferences.
using jalvoVan.Backend;
using Xunit;

namespace jalvoVan.Tests
{
    /// <summary>
    /// Sharing the "app" collection keeps xUnit from running these tests in parallel with other
    /// classes in that collection.
    /// </summary>
    [Collection("app")]
    public class CompanyLoginTests
    {
        /// <summary>
        /// Every test here starts with these steps: a company address is typed and Login tapped,
        /// after which the sign-in page opens instead of a password field.
        /// </summary>
        static readonly string[] OpenSignIn = { "type user dana.levi@intel.com", "tap Login", "wait" };

        [Fact]
        public async Task ACompanyAccountSignsInGetsItsWwidGoesHomeAndARestartOpensHome()
        {
            await using var app = await AppRun.StartAsync();
            // Concat puts the account and sign-in steps after OpenSignIn; "answer Allow" replies
            // to the prompt that comes after signing in and before Home.
            var output = app.Run(OpenSignIn.Concat(new[] { "type account dana.levi@intel.com", "tap Sign in", "wait", "answer Allow", "wait" }).ToArray());

            // The first screen header in the whole output must be the login page, so the run began
            // with no saved session.
            Assert.StartsWith("=== NewLoginPage", output.Split('\n').First(l => l.StartsWith("===")));
            Assert.Contains("=== SignInPage: Sign in to your account ===", output);
            // A company account never passes through CountryListPage on its way Home.
            Assert.DoesNotContain("CountryListPage", output);
            var home = AppRun.LastScreen(output);
            Assert.Contains("=== HomePage: IR4 Home ===", home);
            // The home screen shows the account's name with the surname before the first name.
            Assert.Contains(", Levi Dana", home);
            // registerUser's wwid is the one the app then registers its device under.
            Assert.Equal("10000003", app.Store.Devices["10000003"].Str("wwid"));

            // A bare "wait" on the same app acts as the restart, and it must land on Home with no
            // login or sign-in page shown.
            var restart = app.Run("wait");
            Assert.DoesNotContain("NewLoginPage", restart);
            Assert.DoesNotContain("SignInPage", restart);
            Assert.Contains("=== HomePage: IR4 Home ===", AppRun.LastScreen(restart));
        }

        [Fact]
        public async Task CancelOnTheSignInPageShowsUserCanceledAndStaysOnTheLoginPage()
        {
            await using var app = await AppRun.StartAsync();
            // Here Cancel is tapped on the sign-in page itself instead of signing in.
            var output = app.Run(OpenSignIn.Concat(new[] { "tap Cancel", "wait" }).ToArray());
            var screen = AppRun.LastScreen(output);
            Assert.Contains("=== NewLoginPage", screen);
            Assert.Contains("User canceled action", screen);
            // The popup's two answers are printed on one line; the checks below try each of them
            // in a fresh run on the same app.
            Assert.Contains("answer: Cancel | Please try again", screen);

            // "Please try again" opens the sign-in page again; "Cancel" leaves the login page, nobody signed in.
            var again = AppRun.LastScreen(app.Run(OpenSignIn.Concat(new[] { "tap Cancel", "wait", "answer Please try again", "wait" }).ToArray()));
            // Each app.Run starts from the login page again, so the sign-in and its cancel are
            // repeated before each answer.
            Assert.Contains("=== SignInPage", again);
            var left = AppRun.LastScreen(app.Run(OpenSignIn.Concat(new[] { "tap Cancel", "wait", "answer Cancel", "wait" }).ToArray()));
            Assert.Contains("=== NewLoginPage", left);
            Assert.DoesNotContain("User canceled action", left);
            // No device was registered under the account's wwid, so none of the three runs signed
            // anyone in.
            Assert.False(app.Store.Devices.ContainsKey("10000003"));
        }

        [Fact]
        public async Task TryAgainOnASecondFailedRegistrationRegistersAgain()
        {
            await using var app = await AppRun.StartAsync();
            // FindUser hands back the store's own user object, so setting its Wwid below changes
            // what the server finds for this account.
            var dana = app.Store.FindUser("dana.levi@intel.com");
            // registerUser finds no wwid for the account until it is given back
            lock (app.Store.Gate) dana.Wwid = "";
            // Unlike app.Run, a phone stays open between Type calls, so the store can be changed
            // in the middle of one session; Quit returns its output.
            using var phone = app.StartPhone();
            // The first Try again also fails because the wwid is still empty, which makes it the
            // second failed registration.
            phone.Type(OpenSignIn.Concat(new[] { "type account dana.levi@intel.com", "tap Sign in", "wait", "tap Try again", "wait" }).ToArray());
            lock (app.Store.Gate) dana.Wwid = "10000003";
            // With the wwid given back, this Try again registers; Allow answers the prompt that
            // follows, and Home comes after it.
            phone.Type("tap Try again", "wait", "answer Allow", "wait");
            Assert.Contains("=== HomePage: IR4 Home ===", AppRun.LastScreen(phone.Quit()));
        }
    }
}
