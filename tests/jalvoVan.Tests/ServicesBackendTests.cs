// Tests of the backend stand-in (iBemsServices): part 002's time-slot rule (a booked slot is no longer offered nor bookable, a guest is refused, cancelling frees it).
using Newtonsoft.Json.Linq;
using Xunit;

namespace jalvoVan.Tests
{
    /// <summary>
    /// These tests call the server endpoints directly through Send and Post, not through app
    /// screens, on behalf of wwid 10000003.
    /// </summary>
    public class ServicesBackendTests : BackendTest
    {
        public ServicesBackendTests() : base("10000003") { }

        /// <summary>
        /// Every request passes this time, 08:00 today, as currentTime, so the slots the server
        /// offers do not depend on the clock during the run.
        /// </summary>
        readonly string now = DateTime.Today.AddHours(8).ToString("yyyy-MM-dd HH:mm:ss");

        /// <summary>
        /// Hides the base Post so that each call made here also carries the fixed currentTime.
        /// </summary>
        new Task<JToken> Post(string path, object body) => base.Post($"{path}?currentTime={now}", body);

        // The barber's offered slot numbers on each day of the coming two weeks.
        async Task<Dictionary<string, List<int>>> FreeSlots()
        {
            var from = DateTime.Today.AddDays(1).ToString("yyyy-MM-dd");
            var to = DateTime.Today.AddDays(14).ToString("yyyy-MM-dd");
            // Asks for the days from tomorrow through 14 days ahead.
            var json = await Send($"iBemsServices/api/availableSlots?vendorServiceId=11_1&day=x&currentTime={now}&wwid=10000003&fromDate={from}&toDate={to}&eventType=");
            // Keeps only slots with isSlotAvailable equal to 1; ToDictionary throws if the server
            // returns the same date twice.
            return json["data"].ToDictionary(d => (string)d["slotDate"], d => d["timeSlotsList"].Where(s => (int)s["isSlotAvailable"] == 1).Select(s => (int)s["slotNumber"]).ToList());
        }

        object Booking(string wwid, string date, int slot) =>
            new { vendorServiceId = "11_1", slotNumber = slot, categoryId = 101, offerId = 1001, wwid, details = "", date, time = "", contactNumber = "0501234567" };

        [Fact]
        public async Task BookedSlotIsNoLongerOfferedAndCancellingFreesIt()
        {
            // First throws, failing the test, when no day in the range has a free slot.
            var (date, slots) = (await FreeSlots()).First(d => d.Value.Count > 0);
            int slot = slots[0];

            // Wwid 10000004 is refused as a guest before the slot is taken.
            var guest = await Post("saveAppointment", Booking("10000004", date, slot));
            Assert.Equal("Guests can't book appointments", (string)guest["data"]["message"]);

            var booked = await Post("saveAppointment", Booking("10000003", date, slot));
            Assert.Equal("Success", (string)booked["data"]["message"]);
            Assert.DoesNotContain(slot, (await FreeSlots())[date]);
            // Once booked, the slot is refused to another employee.
            var again = await Post("saveAppointment", Booking("10000001", date, slot));
            Assert.Equal("The slot is no longer available", (string)again["data"]["message"]);

            var upcoming = await Send($"iBemsServices/api/getAppointments?wwid=10000003&appointType=upcoming&limit=20&offset=0&currentTime={now}");
            // The booking is found by its date prefix, its slot number (compared as text) and
            // service id "1".
            var mine = upcoming["upcoming"].Single(a => ((string)a["appointmentDate"]).StartsWith(date) && (string)a["slotNumber"] == slot.ToString() && (string)a["serviceId"] == "1");
            var cancelled = await Post("cancelAppointment", new { wwid = "10000003", appointmentId = (int)mine["appointmentId"] });
            // The cancel reply carries its message at the top level, not under "data".
            Assert.Equal("Success", (string)cancelled["message"]);
            Assert.Contains(slot, (await FreeSlots())[date]);
        }
    }
}
