// Services (issue 14, jobs 1 to 3): the home's categories and offers from the server, a category and an offer opened, the time slots with a taken one left out, the booking form.
using jalvoVan.Backend;
using Xunit;

namespace jalvoVan.Tests
{
    [Collection("app")]
    public class ServicesTests
    {
        static readonly string[] LogInAndOpenServices =
        {
            "type user test.user@jalvovan.example", "tap Login", "wait", "type Password Test@123", "tap Login", "wait", "answer Allow",
            "tap row Israel", "tap Check_Icon.png", "tap row IR4", "tap Check_Icon.png", "tap Proceed",
            "tap button", "tap button #2", "tap I agree", "wait", "menu", "tap Services", "wait",
        };

        static string Screen(string output, string command)
        {
            int start = output.LastIndexOf("\n> " + command + "\n", StringComparison.Ordinal);
            int end = output.IndexOf("\n> ", start + 1, StringComparison.Ordinal);
            return output.Substring(start + 1, end - start - 1);
        }

        [Fact]
        public async Task ServicesShowTheServersCategoriesAndOffersAndATakenSlotIsNotOffered()
        {
            await using var app = await AppRun.StartAsync();
            // Another employee has taken the barber's first free slot on the first open day of the coming week.
            DateTime day = default, taken = default, free = default;
            lock (app.Store.Gate)
            {
                for (int offset = 1; offset < 7 && taken == default; offset++)
                {
                    var slots = app.Store.SlotsOf("11_1", DateTime.Today.AddDays(offset)).Where(s => app.Store.Bookings("11_1", s.Start) == 0).ToList();
                    if (slots.Count < 2) continue;
                    (day, taken, free) = (DateTime.Today.AddDays(offset), slots[0].Start, slots[1].Start);
                    app.Store.SvcAppointments.Add(new SvcAppointment { AppointmentId = 9001, Wwid = "10000003", VendorServiceId = "11_1", OfferId = 1001, SlotNumber = slots[0].Number, Start = taken, End = slots[0].End });
                }
            }
            int row = (day - DateTime.Today).Days + 1, stored = app.Store.SvcAppointments.Count;
            string at(DateTime t) => t.ToString("hh:mm tt", System.Globalization.CultureInfo.InvariantCulture);

            var output = app.Run(LogInAndOpenServices.Concat(new[]
            {
                "tap row Barber shop", "wait", "back", "tap Men's haircut", "wait", "tap Show times", "wait",
                $"tap {at(free)} in row {row}", "wait", "tap Check_Icon.png",
            }).ToArray());

            var home = Screen(output, "tap Services");
            Assert.Contains("=== ServicesHomePage: Workplace services ===", home);
            foreach (var vendor in app.Store.SvcVendors.Where(v => v.BuildingId == 4 && !v.IsEventHost))
                Assert.Contains(vendor.Name, home);
            Assert.DoesNotContain("Massage", home);
            Assert.Contains("* Men's haircut", home);
            Assert.Contains("* Full wash", home);

            var detail = output.Substring(output.IndexOf("> tap row Barber shop"), output.IndexOf("> back") - output.IndexOf("> tap row Barber shop"));
            Assert.Contains("=== CategorieDetailPage: Barber shop ===", detail);
            Assert.Contains("Haircuts and beard trims on the ground floor.", detail);

            var offer = Screen(output, "tap Men's haircut");
            Assert.Contains("=== SpecialOfferDetailPage ===", offer);
            Assert.Contains("Cut, wash and style.", offer);

            var slotsScreen = Screen(output, "tap Show times");
            Assert.Contains("=== DateAndTimeSlotPage: Time slots ===", slotsScreen);
            int dayAt = slotsScreen.IndexOf($"{row}) {day:dd/MM/yyyy}");
            int nextDay = slotsScreen.IndexOf($"  {row + 1}) ", dayAt);
            var daySlots = slotsScreen.Substring(dayAt, (nextDay < 0 ? slotsScreen.Length : nextDay) - dayAt);
            Assert.DoesNotContain($"({at(taken)})", daySlots);
            Assert.Contains($"({at(free)})", daySlots);

            var form = Screen(output, $"tap {at(free)} in row {row}");
            Assert.Contains("=== BookAppointmentPage: Request appointment ===", form);
            Assert.Contains($"{day:dd/MM/yyyy}, {at(free)}", form);
            Assert.Contains("₪40", form);

            // Confirming without a mobile number is refused on the phone; nothing reaches the server.
            Assert.Contains("[toast] Please enter valid mobile number", Screen(output, "tap Check_Icon.png"));
            lock (app.Store.Gate) Assert.Equal(stored, app.Store.SvcAppointments.Count);
            Assert.DoesNotContain("[error]", output);
        }
    }
}
