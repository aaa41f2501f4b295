// The start of the backend stand-in's tests: the backend on loopback, and a client that speaks for a user (its wwid and access token).
using System.Net.Http.Headers;
using System.Text;
using jalvoVan.Backend;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json.Linq;
using Xunit;

namespace jalvoVan.Tests
{
    /// <summary>
    /// xUnit makes one instance per test, so each test gets its own backend and client, started in
    /// InitializeAsync and disposed in DisposeAsync.
    /// </summary>
    public abstract class BackendTest : IAsyncLifetime
    {
        readonly string wwid;
        protected WebApplication app;
        protected HttpClient client;

        // wwid: the user the client speaks for; null for a client with no user and no token.
        protected BackendTest(string wwid) { this.wwid = wwid; }

        public async Task InitializeAsync()
        {
            // Port 0 lets the system pick a free port, so backends of parallel tests don't clash;
            // BaseAddress reads the bound address back.
            app = Program.Create(new[] { "--port", "0" });
            await app.StartAsync();
            client = new HttpClient { BaseAddress = new Uri(Program.BaseAddress(app)) };
            if (wwid == null)
                return;
            // The wwid header goes on before the token request, so that request already carries
            // it.
            client.DefaultRequestHeaders.Add("wwid", wwid);
            var token = JObject.Parse(await client.GetStringAsync("iBemsServices/OpenAPIs/getNewAccessToken"));
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", (string)token["access_token"]);
        }

        public async Task DisposeAsync() { client.Dispose(); await app.DisposeAsync(); }

        /// <summary>
        /// Serialized through JObject, so anonymous-type property names reach the backend as
        /// written.
        /// </summary>
        protected static StringContent Json(object body) => new(JObject.FromObject(body).ToString(), Encoding.UTF8, "application/json");

        // Sends the request (a GET when it has no content) and reads the JSON answer.
        protected async Task<JToken> Send(HttpRequestMessage request) =>
            JToken.Parse(await (await client.SendAsync(request)).EnsureSuccessStatusCode().Content.ReadAsStringAsync());

        protected Task<JToken> Send(string path, HttpContent content = null) =>
            Send(new HttpRequestMessage(content == null ? HttpMethod.Get : HttpMethod.Post, path) { Content = content });

        /// <summary>
        /// Any non-success status throws in Send, so refusals are checked through client directly.
        /// </summary>
        protected Task<JToken> Post(string path, object body) => Send("iBemsServices/api/" + path, Json(body));
    }
}
