/*
 * Shows a map centred on the office and marks it with a pin labelled with the building name. The
 * platform decides which of two map controls is visible and filled in. The office position is read
 * from a "latitude,longitude" string in SmartAppData and falls back to 0,0 when that string is
 * empty. Any exception during setup goes to analytics instead of stopping the view from being
 * built.
 */
using System;
using System.Text;
using jalvoVan.Core.CustomException;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace jalvoVan.Views.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MapView : ContentView
    {
        public MapView()
        {
            InitializeComponent();

            try
            {
                // UWP uses the Xamarin.Forms.Maps control and other platforms use the GoogleMaps
                // one; the same test below picks which control to position, so both tests must
                // stay in step.
                if (Device.RuntimePlatform == Device.UWP)
                {
                    nativeMap.IsVisible = true;
                    googleMap.IsVisible = false;
                }
                else
                {
                    nativeMap.IsVisible = false;
                    googleMap.IsVisible = true;
                }

                double lat = 0, lng = 0;

                if (SmartAppData.OfficeCoordinated != "")
                {
                    var items = SmartAppData.OfficeCoordinated.Split(new char[] { ',' });
                    if (items.Length != 0)
                    {
                        lat = Convert.ToDouble(items[0]);
                        lng = Convert.ToDouble(items[1]);
                    }
                }

                if (Device.RuntimePlatform == Device.UWP)
                {
                    var position = new Xamarin.Forms.Maps.Position(lat, lng);
                    nativeMap.MoveToRegion(Xamarin.Forms.Maps.MapSpan.FromCenterAndRadius(position, Xamarin.Forms.Maps.Distance.FromKilometers(0.1)));

                    var pin = new Xamarin.Forms.Maps.Pin
                    {
                        Type = Xamarin.Forms.Maps.PinType.Generic,
                        Label = jalvoVan.Core.CoreAppData.BuildingName,
                        Address = "Israel",
                        Position = position,
                    };

                    nativeMap.Pins.Add(pin);
                }
                else
                {
                    var position = new Xamarin.Forms.GoogleMaps.Position(lat, lng);
                    // This view spans 0.8 km, wider than the 0.1 km UWP view, and the false
                    // argument moves it without animation.
                    googleMap.MoveToRegion(Xamarin.Forms.GoogleMaps.MapSpan.FromCenterAndRadius(position, Xamarin.Forms.GoogleMaps.Distance.FromKilometers(0.8)), false);

                    // The tag is id_<BuildingName>_<BuildingId>, so name A and id 7 give "id_A_7".
                    var tag = new StringBuilder();
                    tag.Append("id_");
                    tag.Append(jalvoVan.Core.CoreAppData.BuildingName);
                    tag.Append("_");
                    tag.Append(jalvoVan.Core.CoreAppData.BuildingId);

                    var pin = new Xamarin.Forms.GoogleMaps.Pin
                    {
                        Type = Xamarin.Forms.GoogleMaps.PinType.Place,
                        Label = jalvoVan.Core.CoreAppData.BuildingName,
                        Address = "Israel",
                        Position = position,
                        Tag = tag.ToString()
                    };

                    googleMap.Pins.Add(pin);
                }


            }
            catch (Exception e)
            {
                // The error is logged and not rethrown, so the view still appears with the map in
                // whatever state setup had reached.
                AnalyticsSingleton.GetInstance.Analyze(e);
            }

    }

        
    }
}
