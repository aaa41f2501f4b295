// Stands in for Azure AD's directory: its accounts are the backend's users, looked up through the backend's own calls.
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace AzureAD.SignIn
{
    sealed class Directory
    {
        static readonly HttpClient http = new HttpClient();
        readonly Uri openApis, api;

        public Directory(Uri openApis, Uri api) { this.openApis = openApis; this.api = api; }

        public async Task<bool> Exists(string account)
        {
            var body = new StringContent(new JObject { ["emailId"] = account }.ToString(), Encoding.UTF8, "application/json");
            var reply = await Read(await http.PostAsync(new Uri(openApis, "isUserExist"), body));
            return (string)reply["userExist"] == "true";
        }

        // The account's user: a backend access token issued for it (getNewAccessToken with its wwid header), and its names (getUserInfo).
        public async Task<User> SignIn(string account)
        {
            // Unlike an Azure AD sign-in, no password or consent step runs here: a token is
            // requested for the account by name alone.
            var tokenRequest = new HttpRequestMessage(HttpMethod.Get, new Uri(openApis, "getNewAccessToken"));
            tokenRequest.Headers.Add("wwid", account);
            var token = await Read(await http.SendAsync(tokenRequest));
            var infoRequest = new HttpRequestMessage(HttpMethod.Get, new Uri(api, "getUserInfo/" + Uri.EscapeDataString(account)));
            infoRequest.Headers.Authorization = new AuthenticationHeaderValue("Bearer", (string)token["access_token"]);
            var info = (JObject)(await Read(await http.SendAsync(infoRequest)))["data"];
            if ((string)info?["userExist"] != "true") return null;
            return new User
            {
                Account = account, Wwid = (string)info["wwid"], GivenName = (string)info["firstName"], FamilyName = (string)info["lastName"],
                Name = (string)info["fullName"], AccessToken = (string)token["access_token"], ExpiresOn = (long)token["expires_on"],
            };
        }

        static async Task<JObject> Read(HttpResponseMessage response)
        {
            response.EnsureSuccessStatusCode();
            return JObject.Parse(await response.Content.ReadAsStringAsync());
        }
    }

    sealed class User
    {
        public string Account, Wwid, GivenName, FamilyName, Name, AccessToken;
        public long ExpiresOn;
    }
}
