// Tests of the backend stand-in (iBemsServices): the test-user login flow and its error paths.
using System.Net;
using System.Net.Http.Headers;
using System.Text;
using Newtonsoft.Json.Linq;
using Xunit;

namespace jalvoVan.Tests
{
    public class BackendLoginTests : BackendTest
    {
        /// <summary>
        /// Passing null leaves the client with no wwid header and no bearer token, so
        /// InitializeAsync returns before fetching a token, and each test here must get its own.
        /// </summary>
        public BackendLoginTests() : base(null) { }

        /// <summary>
        /// Hides the base Post, which prefixes "iBemsServices/api/", so that the login calls go
        /// under OpenAPIs instead. Send turns a body into a POST and throws on any non-success
        /// status, so refusals here must come back as 200 with a false flag.
        /// </summary>
        new Task<JToken> Post(string path, object body) => Send("iBemsServices/OpenAPIs/" + path, Json(body));

        /// <summary>
        /// The password goes over the wire as Base64 of its UTF-8 bytes, not as plain text.
        /// </summary>
        static string Base64(string text) => Convert.ToBase64String(Encoding.UTF8.GetBytes(text));

        [Fact]
        public async Task TestUserLogsInAndTheTokenOpensTheApi()
        {
            var exists = await Post("isUserExist", new { emailId = "test.user@jalvovan.example" });
            Assert.Equal("true", (string)exists["userExist"]);
            Assert.Equal(1, (int)exists["isTestUser"]);

            var user = await Post("authenticateTestUser", new { emailId = "test.user@jalvovan.example", password = Base64("Test@123") });
            Assert.True((bool)user["isValidUser"]);
            Assert.Equal("10000001", (string)user["wwid"]);

            // A plain GET on a client with no default headers: the token comes after
            // authenticateTestUser, without the wwid header that BackendTest adds.
            var token = JObject.Parse(await client.GetStringAsync("iBemsServices/OpenAPIs/getNewAccessToken"));
            var accessToken = (string)token["access_token"];
            Assert.False(string.IsNullOrEmpty(accessToken));
            // expires_on is read as Unix seconds, so it must be later than the current epoch
            // second.
            Assert.True((long)token["expires_on"] > DateTimeOffset.UtcNow.ToUnixTimeSeconds());

            var request = new HttpRequestMessage(HttpMethod.Get, "iBemsServices/api/getCountryList?currentTime=2024-01-01 10:00:00");
            // The token is set on this one request only, because the client's default headers
            // carry none.
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
            var countries = await client.SendAsync(request);
            Assert.Equal(HttpStatusCode.OK, countries.StatusCode);
            Assert.Equal(200, (int)JObject.Parse(await countries.Content.ReadAsStringAsync())["response"]["code"]);

            // The same call without a header must be refused, which shows that the token is what
            // opened it. GetAsync is used because Send would throw on the 401.
            var withoutToken = await client.GetAsync("iBemsServices/api/getCountryList?currentTime=2024-01-01 10:00:00");
            Assert.Equal(HttpStatusCode.Unauthorized, withoutToken.StatusCode);
        }

        [Fact]
        public async Task WrongPasswordUnknownUserAndForeignTokenAreRefused()
        {
            // This password differs from the accepted one only in the case of its first letter, so
            // the check must be case-sensitive.
            var wrong = await Post("authenticateTestUser", new { emailId = "test.user@jalvovan.example", password = Base64("test@123") });
            Assert.False((bool)wrong["isValidUser"]);
            var unknown = await Post("isUserExist", new { emailId = "nobody@jalvovan.example" });
            Assert.Equal("false", (string)unknown["userExist"]);

            var request = new HttpRequestMessage(HttpMethod.Get, "iBemsServices/dispApi/anything");
            // A token string never returned by getNewAccessToken is refused, here on the dispApi
            // path.
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", "not-issued-here");
            Assert.Equal(HttpStatusCode.Unauthorized, (await client.SendAsync(request)).StatusCode);
        }
    }
}
