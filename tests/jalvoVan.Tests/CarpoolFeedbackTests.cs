// Carpool feedback: on completed rides, a passenger likes and comments the ride and blocks the driver, a driver blocks a passenger.
using jalvoVan.Backend;
using Xunit;
using static jalvoVan.Tests.AppRun;
using static jalvoVan.Tests.CarpoolTests;

namespace jalvoVan.Tests
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel, so the classes marked "app" do not
    /// overlap.
    /// </summary>
    [Collection("app")]
    public class CarpoolFeedbackTests
    {
        [Fact]
        public async Task ACompletedRideIsLikedAndCommentedAndTheCoRidersAreBlocked()
        {
            // await using disposes the app when the test ends.
            await using var app = await AppRun.StartAsync();
            // Levi Dana drove the test user home today, and the test user drove Guest Gil.
            lock (app.Store.Gate)
                foreach (var (driver, passenger) in new[] { ("10000003", "10000001"), ("10000001", "10000004") })
                    app.Store.CarpoolRides.Add(new CarpoolRide
                    {
                        Id = app.Store.CarpoolNextId(), DriverWwid = driver, TravelDate = DateTime.Today.ToString("yyyy-MM-dd"), CommuteFromLabel = "Office",
                        CommuteToLabel = "Kfar Saba Center", StartTime = "05:30:00 PM", Status = "Finished",
                        Passengers = { new CarpoolPassengerRide { Id = app.Store.CarpoolNextId(), PassengerWwid = passenger, LocationId = 102, PickupTime = "05:30:00 PM", Status = "Dropped" } }
                    });
            // Previous lists past rides. Tapping Okay closes each block confirmation before the
            // next tap.
            var output = app.Run(LogInAndOnboardTestUser.Concat(OpenCarpool).Concat(new[]
            {
                "tap Previous", "wait", "tap like.png", "wait", "tap comment.png", "type entry Smooth ride", "tap Proceed", "wait",
                "tap Block driver", "wait", "tap Okay", "tap Block passenger", "wait", "tap Okay",
            }).ToArray());

            // Filled icons and the Unblock labels on the final screen show that the like, the
            // comment and both blocks took effect.
            var screen = AppRun.LastScreen(output);
            foreach (var shown in new[] { "like_filled.png", "comment_filled.png", "Unblock driver", "Unblock passenger" })
                Assert.Contains(shown, screen);
            // The store is read under the same Gate lock used for seeding it.
            lock (app.Store.Gate)
            {
                // Ride 0 is the first one seeded, where the test user rides with 10000003, so the
                // like and comment land on that passenger row.
                var ride = app.Store.CarpoolRides[0].Passengers[0];
                Assert.Equal((1, "Smooth ride"), (ride.Like, ride.Comment));
                // Both blocks were made by the test user: one against its driver 10000003 and one
                // against its passenger 10000004.
                Assert.True(app.Store.Blocked("10000001", "10000003") && app.Store.Blocked("10000001", "10000004"));
            }
        }
    }
}
