// Tests of the backend stand-in (iBemsServices): part 007's home cards, computed from the store for the user and the building (my car, next ride, parking by floor).
using jalvoVan.Backend;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Xunit;

namespace jalvoVan.Tests
{
    public class HomeBackendTests : BackendTest
    {
        /// <summary>
        /// Every request in these tests is Dana's.
        /// </summary>
        public HomeBackendTests() : base("10000003") { }

        Store Store => app.Services.GetRequiredService<Store>();

        /// <summary>
        /// SingleOrDefault gives null when the building sends no card of that template, and throws
        /// if it sends two.
        /// </summary>
        async Task<JToken> Card(int template, int buildingId = 4) =>
            ((JArray)(await Post($"mobileHomeScreenInfo?buildingId={buildingId}", new { wwid = "10000003" }))["data"]).SingleOrDefault(c => (string)c["template"] == template.ToString())?["tData"];

        [Fact]
        public async Task CardsFollowTheUsersCarAndRidesAndTheBuildingsParking()
        {
            var car = (await Card(7))[0];
            Assert.Equal((1, "12-345-67", "-2", "214", "Blue"), ((int)car["locationValue"], (string)car["lprNo"], (string)car["floorName"], (string)car["spotName"], (string)car["zoneName"]));
            var floors = (await Card(11)).Select(f => ((string)f["floorName"], (int)f["percentageAvail"], (string)f["availableColor"], (int)f["totalSlot"]));
            Assert.Equal(new[] { ("-1", 65, "#7AB800", 120), ("-2", 26, "#FDB813", 150), ("-3", 8, "#C4262E", 150) }, floors);
            // Building 21 gets no parking-by-floor card.
            Assert.Null(await Card(11, 21));
            // No ride card until Dana has a ride today.
            Assert.Null(await Card(8));

            // A ride Dana drives with Tal today is her next ride, until she cancels it; once her car is deleted, the card says she has none.
            int rideId;
            // Two CarpoolNextId calls give the ride and its passenger distinct ids.
            lock (Store.Gate)
                Store.CarpoolRides.Add(new CarpoolRide
                {
                    Id = rideId = Store.CarpoolNextId(), DriverSettingId = 1, DriverWwid = "10000003", TravelDate = DateTime.Today.ToString("yyyy-MM-dd"), CommuteFromLabel = "Office",
                    CommuteToLabel = "Ra'anana Junction", StartTime = "05:30:00 PM",
                    Passengers = { new CarpoolPassengerRide { Id = Store.CarpoolNextId(), PassengerWwid = "10000001", LocationId = 101, PickupTime = "05:30:00 PM" } }
                });
            var ride = (await Card(8))[0];
            // The time is not part of text; it comes separately in rideAt.
            Assert.Equal(("With Tester Tal, Office to Ra'anana Junction, today ", "05:30:00 PM"), ((string)ride["text"], (string)ride["rideAt"]));
            Assert.Equal(200, (int)(await Post("updateCarpoolDailyRideStatus", new { id = rideId, wwid = "10000003", status = "Cancelled", reason = "Car in service" }))["code"]);
            Assert.Null(await Card(8));
            await Post("deleteRegisteredVehicle", new { userParkingId = 1 });
            // With the car deleted, the card stays but locationValue drops to -1.
            Assert.Equal(-1, (int)(await Card(7))[0]["locationValue"]);
        }
    }
}
