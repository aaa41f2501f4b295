// Stands in for Azure AD's sign-in web page: a page shown modally on the screen where the user types the account, giving ADAL the redirect with a code.
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Microsoft.IdentityModel.Clients.ActiveDirectory.Extensibility;
using Xamarin.Forms;

namespace AzureAD.SignIn
{
    sealed class SignInWebUi : ICustomWebUi
    {
        readonly AzureADSignIn signIn;

        public SignInWebUi(AzureADSignIn signIn) => this.signIn = signIn;

        public Task<Uri> AcquireAuthorizationCodeAsync(Uri authorizationUri, Uri redirectUri)
        {
            var done = new TaskCompletionSource<Uri>(TaskCreationOptions.RunContinuationsAsynchronously);
            var query = authorizationUri.Query.TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=', 2))
                .ToDictionary(p => WebUtility.UrlDecode(p[0]), p => p.Length > 1 ? WebUtility.UrlDecode(p[1]) : "");
            // Only state and login_hint are read; Azure AD also checks client_id and redirect_uri
            // and honours prompt, which this page ignores.
            query.TryGetValue("state", out var state);
            query.TryGetValue("login_hint", out var hint);
            Device.BeginInvokeOnMainThread(async () =>
            {
                try { await Application.Current.MainPage.Navigation.PushModalAsync(new SignInPage(signIn, redirectUri, state, hint, done)); }
                catch (Exception e) { done.TrySetException(e); }
            });
            return done.Task;
        }
    }

    sealed class SignInPage : ContentPage
    {
        readonly AzureADSignIn signIn;
        readonly Uri redirectUri;
        readonly string state;
        readonly TaskCompletionSource<Uri> done;
        readonly Entry account;
        readonly Label error = new Label { IsVisible = false };

        public SignInPage(AzureADSignIn signIn, Uri redirectUri, string state, string hint, TaskCompletionSource<Uri> done)
        {
            this.signIn = signIn;
            this.redirectUri = redirectUri;
            this.state = state;
            this.done = done;
            Title = "Sign in to your account";
            account = new Entry { Placeholder = "Account", StyleId = "account", Text = string.IsNullOrEmpty(hint) ? signIn.RememberedAccount : hint, Keyboard = Keyboard.Email };
            var signInButton = new Button { Text = "Sign in" };
            signInButton.Clicked += async (s, e) => await SignIn();
            var cancel = new Button { Text = "Cancel" };
            cancel.Clicked += async (s, e) => await Cancel();
            Content = new StackLayout { Children = { new Label { Text = "Microsoft: sign in with your work account" }, account, error, signInButton, cancel } };
        }

        async Task SignIn()
        {
            var name = account.Text?.Trim();
            string problem = null;
            try
            {
                // Unlike Azure AD's page, no password is asked: any account the directory reports
                // as existing is signed in at once.
                if (string.IsNullOrEmpty(name)) problem = "Enter a valid email address, phone number, or Skype name.";
                else if (!await signIn.Directory.Exists(name)) problem = "We couldn't find an account with that username.";
            }
            catch (Exception e) { problem = "The sign-in service can't be reached: " + e.Message; }
            if (problem != null) { error.Text = problem; error.IsVisible = true; return; }
            signIn.RememberedAccount = name;
            await Navigation.PopModalAsync();
            var code = "code=" + Uri.EscapeDataString(signIn.IssueCode(name)) + (state == null ? "" : "&state=" + Uri.EscapeDataString(state));
            // Azure AD's redirect also carries session_state; this one has only code and state.
            done.TrySetResult(new Uri(redirectUri.GetLeftPart(UriPartial.Path) + "?" + code));
        }

        // ADAL reports a cancelled web UI as "User canceled authentication".
        async Task Cancel()
        {
            await Navigation.PopModalAsync();
            done.TrySetCanceled();
        }

        protected override bool OnBackButtonPressed()
        {
            _ = Cancel();
            return true;
        }
    }
}
