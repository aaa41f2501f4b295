// Tests of the backend stand-in (iBemsServices): part 005's guest meal voucher rules (today's cutoff, barcode on the day and its image, delete only ahead of the day).
using Newtonsoft.Json.Linq;
using SkiaSharp;
using Xunit;
using ZXing;

namespace jalvoVan.Tests
{
    public class FoodBackendTests : BackendTest
    {
        public FoodBackendTests() : base("10000003") { }

        /// <summary>
        /// Adds whole hours to a midnight day and formats the result, so At(day, 9) is that day at
        /// 09:00:00.
        /// </summary>
        static string At(DateTime day, int hour) => day.AddHours(hour).ToString("yyyy-MM-dd HH:mm:ss");

        /// <summary>
        /// Each voucher is dated at noon of its day; currentTime is the clock the server judges the
        /// request by, and the guest's email is built from the lowercased name.
        /// </summary>
        Task<JToken> Create(string guest, DateTime day, string now) => Post("saveGuestFoodCoupon",
            new { date = At(day, 12), typeOfGuest = "Personal", guestName = guest, guestEmailId = guest.ToLower() + "@guest.example", emailId = "dana.levi@intel.com", currentTime = now });

        Task<JToken> List(string type, string now) => Post("getGuestFoodCoupon", new { couponType = type, emailId = "dana.levi@intel.com", currentTime = now });

        [Fact]
        public async Task VoucherIsMadeListedWithItsBarcodeOnItsDayAndDeletedOnlyAhead()
        {
            var today = DateTime.Today;
            // The same day is judged at 09:00 and at 15:00: today's voucher is accepted in the
            // morning and refused in the afternoon, and today's list is marked valid only in the
            // morning.
            string morning = At(today, 9), afternoon = At(today, 15);

            Assert.Equal(200, (int)(await Create("Ayala", today, morning))["code"]);
            var late = await Create("Boaz", today, afternoon);
            Assert.Equal(400, (int)late["code"]);
            Assert.False((bool)(await List("today", afternoon))["isvalid"]);
            Assert.True((bool)(await List("today", morning))["isvalid"]);

            // A voucher for tomorrow is still accepted in the afternoon; its id comes back as the
            // first item of data.
            var ahead = await Create("Carmel", today.AddDays(1), afternoon);
            Assert.Equal(200, (int)ahead["code"]);
            int aheadId = int.Parse((string)ahead["data"][0]);

            var todays = (JArray)(await List("today", afternoon))["data"];
            var ayala = Assert.Single(todays, v => (string)v["guestName"] == "Ayala");
            Assert.Contains("/GV", (string)ayala["guestBarcode"]);
            // The barcode URL serves a PNG that reads as the voucher's code; a code no voucher has is not found.
            var png = await client.GetByteArrayAsync((string)ayala["guestBarcode"]);
            // The bitmap is copied to Rgba8888 so its bytes match the RGBA32 layout given to the
            // luminance source; read is null when nothing decodes, which fails the comparison.
            using (var bitmap = SKBitmap.Decode(png).Copy(SKColorType.Rgba8888))
            {
                var read = new BarcodeReaderGeneric().Decode(new RGBLuminanceSource(bitmap.Bytes, bitmap.Width, bitmap.Height, RGBLuminanceSource.BitmapFormat.RGBA32));
                Assert.Equal(((string)ayala["guestBarcode"]).Split('/').Last(), read?.Text);
            }
            Assert.Equal(System.Net.HttpStatusCode.NotFound, (await client.GetAsync("iBemsServices/barcodes/GV000000999999")).StatusCode);
            Assert.DoesNotContain(todays, v => (string)v["guestName"] == "Boaz");
            var upcoming = (JArray)(await List("upcoming", afternoon))["data"];
            // An upcoming voucher has no barcode yet.
            Assert.Equal("", (string)Assert.Single(upcoming, v => (int)v["id"] == aheadId)["guestBarcode"]);

            // Deleting is refused for today's voucher and accepted for tomorrow's, which then
            // drops out of the upcoming list.
            var refused = await Send($"iBemsServices/api/deleteGuest?guestId={(int)ayala["id"]}");
            Assert.Equal(400, (int)refused["code"]);
            var deleted = await Send($"iBemsServices/api/deleteGuest?guestId={aheadId}");
            Assert.Equal(200, (int)deleted["code"]);
            Assert.DoesNotContain((JArray)(await List("upcoming", afternoon))["data"], v => (int)v["id"] == aheadId);
        }
    }
}
