/*
 * Sets up a map view that shows two place pins, joins them with a light blue line and then pans
 * the camera over the area between them. The constructor loads the XAML layout, adds the pins,
 * starts the camera move without waiting for it, and then builds the line. Any exception thrown
 * while the constructor runs is passed to the analytics singleton instead of propagating to
 * whoever creates the view. The camera move runs as a separate task, so it finishes at its own
 * pace while the constructor returns.
 */
using System;
using System.Threading.Tasks;
using jalvoVan.Core.CustomException;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MapSpan = Xamarin.Forms.GoogleMaps.MapSpan;

namespace jalvoVan.ParkAndRide.Views.Partials
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MapView : ContentView
    {

        public MapView()
        {
            try
            {
                // This must come first because it creates MapMap from the XAML, and every later
                // step adds pins or lines to it.
                InitializeComponent();

                MapMap.Pins.Add(new Xamarin.Forms.GoogleMaps.Pin
                {
                    Type = Xamarin.Forms.GoogleMaps.PinType.Place,
                    Label = "Shlomo Shmeltzer Road/HaShfela",
                    Address = "Petah Tikva, Israel",
                    Position = new Xamarin.Forms.GoogleMaps.Position(32.101259, 34.858284),
                    Tag = "id_petah_tikva"
                });
				
                MapMap.Pins.Add(new Xamarin.Forms.GoogleMaps.Pin
                {
                    Type = Xamarin.Forms.GoogleMaps.PinType.Place,
                    Label = "Court House/Sha'ul HaMelekh Blvd",
                    Address = "Tel Aviv-Yafo, Israel",
                    Position = new Xamarin.Forms.GoogleMaps.Position(32.077446, 34.786898),
                    Tag = "id_tel_aviv_yafo"
                });
				
                // Because this task is not awaited, the constructor goes on to build the line at
                // once, and an exception raised inside MoveMap never reaches the catch below.
                Task.Run(async () => await MoveMap());

                // The 14 positions are drawn in the order added: the first equals the first pin's
                // position and the last equals the second pin's, so the line joins the two pins.
                Xamarin.Forms.GoogleMaps.Polyline TrainLinePolyline = new Xamarin.Forms.GoogleMaps.Polyline();
                TrainLinePolyline.Positions.Add(new Xamarin.Forms.GoogleMaps.Position(32.101259, 34.858284));
                TrainLinePolyline.Positions.Add(new Xamarin.Forms.GoogleMaps.Position(32.101423, 34.859199));
                TrainLinePolyline.Positions.Add(new Xamarin.Forms.GoogleMaps.Position(32.099746, 34.861028));
                TrainLinePolyline.Positions.Add(new Xamarin.Forms.GoogleMaps.Position(32.098883, 34.859847));
                TrainLinePolyline.Positions.Add(new Xamarin.Forms.GoogleMaps.Position(32.101131, 34.857587));
                TrainLinePolyline.Positions.Add(new Xamarin.Forms.GoogleMaps.Position(32.100267, 34.851482));
                TrainLinePolyline.Positions.Add(new Xamarin.Forms.GoogleMaps.Position(32.100340, 34.846729));
                TrainLinePolyline.Positions.Add(new Xamarin.Forms.GoogleMaps.Position(32.100867, 34.837449));
                TrainLinePolyline.Positions.Add(new Xamarin.Forms.GoogleMaps.Position(32.099030, 34.828568));
                TrainLinePolyline.Positions.Add(new Xamarin.Forms.GoogleMaps.Position(32.096976, 34.821583));
                TrainLinePolyline.Positions.Add(new Xamarin.Forms.GoogleMaps.Position(32.091377, 34.813837));
                TrainLinePolyline.Positions.Add(new Xamarin.Forms.GoogleMaps.Position(32.088439, 34.807519));
                TrainLinePolyline.Positions.Add(new Xamarin.Forms.GoogleMaps.Position(32.083176, 34.802873));
                TrainLinePolyline.Positions.Add(new Xamarin.Forms.GoogleMaps.Position(32.077446, 34.786898));

                TrainLinePolyline.IsClickable = true;
                TrainLinePolyline.StrokeColor = Color.LightBlue;
                TrainLinePolyline.StrokeWidth = 3f;
                MapMap.Polylines.Add(TrainLinePolyline);
            }
            catch (Exception ex)
            {
                // The exception is reported and not rethrown, so if a step fails, the view stays
                // as far as it got, for example pins shown without the line.
                AnalyticsSingleton.GetInstance.Analyze(ex);
            }
        }
		
        /// <summary>
        /// Animates the camera to a region with a 5000 m radius around a point that lies between
        /// the two pins in both latitude and longitude, calling MoveToRegion inside Task.Run.
        /// </summary>
        private async Task MoveMap()
        {
            await Task.Run(() =>
            {
                MapMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Xamarin.Forms.GoogleMaps.Position(32.089482, 34.822285), Xamarin.Forms.GoogleMaps.Distance.FromMeters(5000)), true);
            });
        }
    }
}
