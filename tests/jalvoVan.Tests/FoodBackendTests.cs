// Tests of the backend stand-in (iBemsServices): part 005's guest meal voucher rules (today's cutoff, barcode on the day, delete only ahead of the day).
using System.Net.Http.Headers;
using System.Text;
using jalvoVan.Backend;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json.Linq;
using Xunit;

namespace jalvoVan.Tests
{
    public class FoodBackendTests : IAsyncLifetime
    {
        WebApplication app;
        HttpClient client;

        public async Task InitializeAsync()
        {
            app = Program.Create(new[] { "--port", "0" });
            await app.StartAsync();
            client = new HttpClient { BaseAddress = new Uri(Program.BaseAddress(app)) };
            client.DefaultRequestHeaders.Add("wwid", "10000003");
            var token = JObject.Parse(await client.GetStringAsync("iBemsServices/OpenAPIs/getNewAccessToken"));
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", (string)token["access_token"]);
        }

        public async Task DisposeAsync() { client.Dispose(); await app.DisposeAsync(); }

        async Task<JObject> Post(string path, object body)
        {
            var response = await client.PostAsync("iBemsServices/api/" + path, new StringContent(JObject.FromObject(body).ToString(), Encoding.UTF8, "application/json"));
            response.EnsureSuccessStatusCode();
            return JObject.Parse(await response.Content.ReadAsStringAsync());
        }

        static string At(DateTime day, int hour) => day.AddHours(hour).ToString("yyyy-MM-dd HH:mm:ss");

        Task<JObject> Create(string guest, DateTime day, string now) => Post("saveGuestFoodCoupon",
            new { date = At(day, 12), typeOfGuest = "Personal", guestName = guest, guestEmailId = guest.ToLower() + "@guest.example", emailId = "dana.levi@intel.com", currentTime = now });

        Task<JObject> List(string type, string now) => Post("getGuestFoodCoupon", new { couponType = type, emailId = "dana.levi@intel.com", currentTime = now });

        [Fact]
        public async Task VoucherIsMadeListedWithItsBarcodeOnItsDayAndDeletedOnlyAhead()
        {
            var today = DateTime.Today;
            string morning = At(today, 9), afternoon = At(today, 15);

            Assert.Equal(200, (int)(await Create("Ayala", today, morning))["code"]);
            var late = await Create("Boaz", today, afternoon);
            Assert.Equal(400, (int)late["code"]);
            Assert.False((bool)(await List("today", afternoon))["isvalid"]);
            Assert.True((bool)(await List("today", morning))["isvalid"]);

            var ahead = await Create("Carmel", today.AddDays(1), afternoon);
            Assert.Equal(200, (int)ahead["code"]);
            int aheadId = int.Parse((string)ahead["data"][0]);

            var todays = (JArray)(await List("today", afternoon))["data"];
            var ayala = Assert.Single(todays, v => (string)v["guestName"] == "Ayala");
            Assert.Contains("/GV", (string)ayala["guestBarcode"]);
            Assert.DoesNotContain(todays, v => (string)v["guestName"] == "Boaz");
            var upcoming = (JArray)(await List("upcoming", afternoon))["data"];
            Assert.Equal("", (string)Assert.Single(upcoming, v => (int)v["id"] == aheadId)["guestBarcode"]);

            var refused = JObject.Parse(await client.GetStringAsync($"iBemsServices/api/deleteGuest?guestId={(int)ayala["id"]}"));
            Assert.Equal(400, (int)refused["code"]);
            var deleted = JObject.Parse(await client.GetStringAsync($"iBemsServices/api/deleteGuest?guestId={aheadId}"));
            Assert.Equal(200, (int)deleted["code"]);
            Assert.DoesNotContain((JArray)(await List("upcoming", afternoon))["data"], v => (int)v["id"] == aheadId);
        }
    }
}
