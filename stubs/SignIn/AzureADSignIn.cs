// Stands in for Azure AD sign-in: the directory it signs users of (the backend's users), the codes and refresh tokens it has issued, and the HttpClient through which ADAL reaches it.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Security.Cryptography;
using Microsoft.IdentityModel.Clients.ActiveDirectory;
using Microsoft.IdentityModel.Clients.ActiveDirectory.Extensibility;

namespace AzureAD.SignIn
{
    public sealed class AzureADSignIn : IHttpClientFactory
    {
        readonly Dictionary<string, string> codes = new(), refreshTokens = new();

        // openApis and api: the backend's OpenAPIs/ and api/ addresses; its users are the directory's accounts.
        public AzureADSignIn(Uri openApis, Uri api)
        {
            Directory = new Directory(openApis, api);
            WebUi = new SignInWebUi(this);
        }

        internal Directory Directory { get; }

        // The sign-in page, for ADAL's PlatformParameters(PromptBehavior, ICustomWebUi).
        public ICustomWebUi WebUi { get; }

        // The sign-in page's cookie: the account signed in last, offered on the page until the cookies are removed.
        public string RememberedAccount { get; internal set; }

        public void RemoveCookies() => RememberedAccount = null;

        // ADAL's requests (instance discovery, token) are answered in-process by the token endpoint.
        public HttpClient GetHttpClient() => new HttpClient(new TokenEndpoint(this));

        internal string IssueCode(string account) => Issue(codes, account);

        // A code or a refresh token is good once (each token response carries a new refresh token).
        internal string RedeemCode(string code) => Redeem(codes, code);
        internal string IssueRefreshToken(string account) => Issue(refreshTokens, account);
        internal string RedeemRefreshToken(string token) => Redeem(refreshTokens, token);

        static string Issue(Dictionary<string, string> issued, string account)
        {
            var value = Convert.ToBase64String(RandomNumberGenerator.GetBytes(24)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            lock (issued) issued[value] = account;
            return value;
        }

        static string Redeem(Dictionary<string, string> issued, string value)
        {
            lock (issued) return value != null && issued.Remove(value, out var account) ? account : null;
        }
    }
}
