// Guest meal vouchers: the guest form makes a voucher on the server, today's shows with its barcode image, an upcoming one is deleted.
using Xunit;
using static jalvoVan.Tests.AppRun;

namespace jalvoVan.Tests
{
    [Collection("app")]
    public class VoucherTests
    {
        /// <summary>
        /// "tap row 1" picks the guest type stored as BusinessMeeting.
        /// </summary>
        static string[] MakeVoucher(string name, string email) => new[]
        {
            "menu", "tap Guest meal voucher", "wait", "tap button", "wait",
            "type guestName " + name, "type guestEmail " + email, "tap guestType", "tap row 1", "tap Create voucher", "wait",
        };

        [Fact]
        public async Task AGuestVoucherIsMadeForTodayWithItsBarcodeAndOneForTomorrowIsDeleted()
        {
            await using var app = await AppRun.StartAsync();
            // Before the cutoff the form offers today; the voucher shows under Today with its barcode.
            app.Store.GuestVoucherCutoff = "23:59:59";
            var output = app.Run(LogInAndOnboardTestUser.Concat(MakeVoucher("Ayala Cohen", "ayala@guest.example")).Concat(new[] { "tap Ayala Cohen", "tap downbloadButton" }).ToArray());

            // The form shows the offered date in brackets as dd/MM/yyyy, for example
            // "(05/03/2025)".
            Assert.Contains("(" + DateTime.Today.ToString("dd/MM/yyyy") + ")", ScreenAfter(output, "tap guestType"));
            var today = ScreenAfter(output, "tap Create voucher");
            Assert.Contains("[toast] Voucher created", today);
            Assert.Contains("=== MyTodayVouchersPage", today);
            Assert.Contains("Ayala Cohen", today);
            var ayala = Assert.Single(app.Store.GuestVouchers, v => v.GuestName == "Ayala Cohen");
            // Only the day is compared, since the stored date may carry a time.
            Assert.Equal(("test.user@jalvovan.example", "ayala@guest.example", "BusinessMeeting", DateTime.Today),
                (ayala.HostEmailId, ayala.GuestEmailId, ayala.GuestType, ayala.Date.Date));
            Assert.Contains("--- popup BarCodeFullView ---\nYour guest Ayala Cohen's barcode:", AppRun.LastScreen(output));
            Assert.False(string.IsNullOrEmpty(ayala.Barcode));
            // The popup's barcode image (the URL its download button shares) is the server's PNG of the voucher's code.
            var shared = ScreenAfter(output, "tap downbloadButton");
            // The 8 skips the length of "[share] ". The URL runs to the end of that line.
            var url = shared.Substring(shared.IndexOf("[share] ") + 8).Split('\n')[0];
            Assert.EndsWith("/iBemsServices/barcodes/" + ayala.Barcode, url);
            using (var http = new HttpClient())
            using (var image = await http.GetAsync(url))
                Assert.Equal((System.Net.HttpStatusCode.OK, "image/png"), (image.StatusCode, image.Content.Headers.ContentType?.MediaType));

            // After the cutoff the form starts on tomorrow: the voucher is upcoming, without a barcode yet, and can be deleted.
            app.Store.GuestVoucherCutoff = "00:00";
            // A cutoff of "00:00" has always passed, so the form starts on tomorrow.
            output = app.Run(LogInTestUser.Concat(MakeVoucher("Boaz Levi", "boaz@guest.example")).Concat(new[] { "tap button in row 1", "tap Delete", "wait" }).ToArray());

            Assert.Contains("(" + DateTime.Today.AddDays(1).ToString("dd/MM/yyyy") + ")", ScreenAfter(output, "tap guestType"));
            var upcoming = ScreenAfter(output, "tap Create voucher");
            Assert.Contains("=== MyUpcomingVouchersPage", upcoming);
            Assert.Contains("Boaz Levi", upcoming);
            Assert.Contains("--- popup DeleteVoucherPopUp ---", ScreenAfter(output, "tap button in row 1"));
            var after = AppRun.LastScreen(output);
            Assert.Contains("Voucher deleted", output);
            Assert.DoesNotContain("Boaz Levi", after);
            Assert.DoesNotContain(app.Store.GuestVouchers, v => v.GuestName == "Boaz Levi");
            // Deleting the upcoming voucher must leave today's voucher in place.
            Assert.Contains(app.Store.GuestVouchers, v => v.Id == ayala.Id);
        }
    }
}
