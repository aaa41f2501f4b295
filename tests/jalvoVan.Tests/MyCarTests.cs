// My car: my cars with their parking, registering a car with a photo from the gallery, deleting a car; a plate already registered is refused.
using SkiaSharp;
using Xunit;

namespace jalvoVan.Tests
{
    [Collection("app")]
    public class MyCarTests
    {
        /// <summary>
        /// Dana's wwid is 10000003, as the asserts below show; "answer Allow" answers the
        /// permission prompt that follows sign-in.
        /// </summary>
        internal static readonly string[] LogInDana =
        {
            "type user dana.levi@intel.com", "tap Login", "wait", "type account dana.levi@intel.com", "tap Sign in", "wait", "answer Allow", "wait",
        };

        static readonly string[] OpenMyCar = { "menu", "tap My car", "wait" };

        /// <summary>
        /// The three arguments go into the three plate boxes, so "765", "43", "21" register plate
        /// 7654321.
        /// </summary>
        static string[] Register(string a, string b, string c) => new[]
        {
            "tap button", "wait", "tap Choose from gallery", "wait", "type EntryBox1 " + a, "type EntryBox2 " + b, "type EntryBox3 " + c, "toggle switch", "tap Done", "wait",
        };

        [Fact]
        public async Task MyCarListsMyCarsWithTheirParkingAndRegistersACarWithItsPhoto()
        {
            await using var app = await AppRun.StartAsync();
            var listed = AppRun.LastScreen(app.Run(LogInDana.Concat(OpenMyCar).ToArray()));
            Assert.Contains("=== MyCarHomePage: My car ===", listed);
            Assert.Contains("12-345-67", listed);
            // Dana's existing car is parked on floor -2, slot 214.
            Assert.Contains("     -2\n     214", listed);

            // The gallery hands over the photo; the new seven-digit car is then opened for editing and saved unchanged.
            var output = app.RunWithPhoto(600, 800, OpenMyCar.Concat(Register("765", "43", "21")).Concat(OpenMyCar).Concat(new[] { "tap EditButtonControl #2", "wait", "tap Done", "wait" }).ToArray());

            Assert.Contains("[gallery] picked", output);
            Assert.Contains("[toast] Car information 7654321 Add successfully period", output);
            // The second edit button belongs to the new car, and its form is filled from what was
            // saved: the first box shows 765.
            Assert.Contains("[EntryBox1: 765]", AppRun.ScreenAfter(output, "tap EditButtonControl #2"));
            Assert.Contains("[toast] Car information edited", output);
            Assert.DoesNotContain("[error]", output);
            // Opened again, the list shows the new car parked on floor -1, slot 35.
            var again = AppRun.LastScreen(output);
            Assert.Contains("12-345-67", again);
            Assert.Contains("7654321\n     Car location\n     -1\n     35", again);
            lock (app.Store.Gate)
            {
                var car = app.Store.Cars.Single(c => c.LprNo == "7654321");
                Assert.Equal(("10000003", 1, "lease"), (car.Wwid, car.NotifyStatus, car.CarType));
                // SKBitmap.Decode returns null for bytes it cannot decode, so a broken photo makes
                // the next line throw and the test fail.
                using var stored = SKBitmap.Decode(app.Store.CarPhotos[car.Photo]);
                Assert.True(stored.Width > 0 && stored.Height > 0);
            }
        }

        [Fact]
        public async Task ADeletedCarLeavesTheList()
        {
            await using var app = await AppRun.StartAsync();
            // RemoveButtonControl opens a confirmation that Delete accepts.
            var output = app.Run(LogInDana.Concat(OpenMyCar).Concat(new[] { "tap RemoveButtonControl", "tap Delete", "wait" }).ToArray());
            Assert.Contains("[toast] Car information removed", output);
            Assert.DoesNotContain("12-345-67", AppRun.LastScreen(output));
            // Dana had only the one car, so none of hers remain.
            lock (app.Store.Gate) Assert.DoesNotContain(app.Store.Cars, c => c.Wwid == "10000003");
        }

        [Fact]
        public async Task APlateAlreadyRegisteredIsRefusedWithLprExists()
        {
            await using var app = await AppRun.StartAsync();
            // The digits 123, 45 and 67 give 1234567, the same plate as Dana's 12-345-67.
            var output = app.Run(LogInDana.Concat(OpenMyCar).Concat(Register("123", "45", "67")).ToArray());
            Assert.Contains("Lpr exists", AppRun.LastScreen(output));
            Assert.Contains("=== RegisterCarPage", AppRun.LastScreen(output));
            // The refusal leaves Dana with exactly her one original car.
            lock (app.Store.Gate) Assert.Single(app.Store.Cars, c => c.Wwid == "10000003");
        }
    }
}
