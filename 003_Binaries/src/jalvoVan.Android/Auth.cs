// The Android head's IAuth: Azure AD sign-in with ADAL; Azure AD can't be reached here, so the sign-in stand-in (stubs/SignIn) answers ADAL in its place.
using System;
using System.Threading.Tasks;
using AzureAD.SignIn;
using jalvoVan.Core;
using jalvoVan.Core.Authentication;
using Microsoft.IdentityModel.Clients.ActiveDirectory;
using Xamarin.Essentials;
using Xamarin.Forms;

[assembly: Dependency(typeof(jalvoVan.Droid.Auth))]

namespace jalvoVan.Droid
{
    public class Auth : IAuth
    {
        const string Authority = "https://login.microsoftonline.com/jalvovan.onmicrosoft.com";
        const string ClientId = "jalvoVan.Android";
        static readonly Uri RedirectUri = new Uri("msauth://" + MainActivity.PackageName + "/callback");
        static AzureADSignIn signIn;
        static Uri signInBackend;

        // The sign-in stand-in for the backend the app talks to (its users are the directory).
        static AzureADSignIn SignIn
        {
            get
            {
                var backend = new Uri(GlobalSettings.Instance.BaseEndpoint);
                if (signIn == null || signInBackend != backend)
                {
                    signIn = new AzureADSignIn(new Uri(backend, GlobalSettings.Instance.GlobalURIPathOpen), new Uri(backend, GlobalSettings.Instance.GlobalURIPath));
                    signInBackend = backend;
                }
                return signIn;
            }
        }

        // Managed (Intune) sign-in went through the broker app; no broker is installed here, so both sign in the same way.
        public Task<AuthenticationResult> AuthenticationCall() => Acquire();

        public Task<AuthenticationResult> UnManagedAuthenticationCall() => Acquire();

        public void RemoveCookies() => SignIn.RemoveCookies();

        // From the token cache when it holds a token (refreshed if it expires soon), else through the sign-in page.
        static async Task<AuthenticationResult> Acquire()
        {
            try
            {
                var context = new AuthenticationContext(Authority, false, TokenCache.DefaultShared, SignIn);
                var result = await context.AcquireTokenAsync(GlobalSettings.Instance.BaseEndpoint, ClientId, RedirectUri, new PlatformParameters(PromptBehavior.Auto, SignIn.WebUi));
                CoreAppData.GivenName = result.UserInfo.GivenName;
                CoreAppData.FamilyName = result.UserInfo.FamilyName;
                CoreAppData.EmailId = result.UserInfo.DisplayableId;
                CoreAppData.AccessToken = result.AccessToken;
                GlobalSettings.Instance.AuthAccessToken = result.AccessToken;
                Preferences.Set("AccessAuthToken", result.AccessToken);
                AzureAuthentication.GetInstance.SSOErrorLog = string.Empty;
                return result;
            }
            catch (Exception e)
            {
                AzureAuthentication.GetInstance.SSOErrorLog = e.Message;
                return null;
            }
        }
    }
}
