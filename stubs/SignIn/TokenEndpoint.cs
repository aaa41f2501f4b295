// Stands in for Azure AD's endpoints that ADAL calls (instance discovery, /oauth2/token), answered in-process.
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace AzureAD.SignIn
{
    sealed class TokenEndpoint : HttpMessageHandler
    {
        readonly AzureADSignIn signIn;

        public TokenEndpoint(AzureADSignIn signIn) => this.signIn = signIn;

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var uri = request.RequestUri;
            // Azure AD puts the tenant's GUID in tid and iss; here the path's first segment is
            // used as is, so .../common/oauth2/token gives common.
            var tenant = uri.Segments.Length > 1 ? uri.Segments[1].TrimEnd('/') : "common";
            // Azure AD lists several aliases per cloud; here any host is answered, with itself as
            // its only alias.
            if (request.Method == HttpMethod.Get && uri.AbsolutePath.EndsWith("/discovery/instance"))
                return Reply(HttpStatusCode.OK, new JObject
                {
                    ["tenant_discovery_endpoint"] = $"https://{uri.Authority}/{tenant}/.well-known/openid-configuration",
                    ["metadata"] = new JArray(new JObject { ["preferred_network"] = uri.Authority, ["preferred_cache"] = uri.Authority, ["aliases"] = new JArray(uri.Authority) }),
                });
            if (request.Method != HttpMethod.Post || !uri.AbsolutePath.EndsWith("/oauth2/token"))
                return Error(HttpStatusCode.NotFound, "invalid_request", "AADSTS90002: no such endpoint: " + uri.AbsolutePath);

            var form = (await request.Content.ReadAsStringAsync()).Split('&', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=', 2))
                .ToDictionary(p => WebUtility.UrlDecode(p[0]), p => p.Length > 1 ? WebUtility.UrlDecode(p[1]) : "");
            string Field(string name) => form.TryGetValue(name, out var value) ? value : null;
            // Azure AD also requires the client_id and redirect_uri a code was issued for; here
            // only the code or token is looked up.
            var account = Field("grant_type") switch
            {
                "authorization_code" => signIn.RedeemCode(Field("code")),
                "refresh_token" => signIn.RedeemRefreshToken(Field("refresh_token")),
                _ => null,
            };
            if (account == null) return Error(HttpStatusCode.BadRequest, "invalid_grant", "AADSTS70008: the grant is unsupported, or its code or refresh token is invalid or was already used");
            var user = await signIn.Directory.SignIn(account);
            if (user == null) return Error(HttpStatusCode.BadRequest, "invalid_grant", $"AADSTS50034: the user account {account} does not exist in the directory");

            var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            var idToken = new JObject
            {
                ["aud"] = Field("client_id"), ["iss"] = $"https://sts.windows.net/{tenant}/", ["iat"] = now, ["nbf"] = now, ["exp"] = user.ExpiresOn,
                ["tid"] = tenant, ["oid"] = user.Wwid, ["sub"] = user.Wwid, ["upn"] = user.Account, ["unique_name"] = user.Account,
                ["given_name"] = user.GivenName, ["family_name"] = user.FamilyName, ["name"] = user.Name, ["ver"] = "1.0",
            };
            return Reply(HttpStatusCode.OK, new JObject
            {
                ["token_type"] = "Bearer", ["resource"] = Field("resource"), ["expires_in"] = user.ExpiresOn - now, ["expires_on"] = user.ExpiresOn, ["not_before"] = now,
                ["access_token"] = user.AccessToken, ["refresh_token"] = signIn.IssueRefreshToken(account),
                // An unsigned JWT: ADAL reads the user's names from it and checks no signature.
                ["id_token"] = Base64Url(new JObject { ["typ"] = "JWT", ["alg"] = "none" }) + "." + Base64Url(idToken) + ".",
            });
        }

        static string Base64Url(JObject json) =>
            Convert.ToBase64String(Encoding.UTF8.GetBytes(json.ToString(Newtonsoft.Json.Formatting.None))).TrimEnd('=').Replace('+', '-').Replace('/', '_');

        static HttpResponseMessage Error(HttpStatusCode status, string error, string description) =>
            Reply(status, new JObject { ["error"] = error, ["error_description"] = description });

        static HttpResponseMessage Reply(HttpStatusCode status, JObject body) =>
            new HttpResponseMessage(status) { Content = new StringContent(body.ToString(Newtonsoft.Json.Formatting.None), Encoding.UTF8, "application/json") };
    }
}
