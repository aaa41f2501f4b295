/*
 * Keeps the shared state of the maps and facility screens: most values are static properties that
 * any code reads or writes directly, with no instance needed. Only LocationCollection lives on an
 * object, reached through Instance, which creates that single object on first use.
 */
using System;
using System.Collections.ObjectModel;
using jalvoVan.MapsAndFacility.Models;
using Xamarin.Forms;

namespace jalvoVan.MapsAndFacility
{
    public sealed class MapsAndFacilityAppData
    {
        private static readonly object padlock = new object();

        /// <summary>
        /// Private, so Instance is the only way to obtain an object of this class.
        /// </summary>
        private MapsAndFacilityAppData()
        {
        }

        public static WebView webView { get; set; }
        public static ObservableCollection<PWRouteInstructionsList> RouteInstructionList { get; set; }

        public static string FloorImage { get; set; }

        /// <summary>
        /// Starts at -111 rather than 0, while Type starts at "all" and both floor values at 0.
        /// </summary>
        public static int Capacity { get; set; } = -111;

        public static string Type { get; set; } = "all";

        public static int Floor { get; set; } = 0;

        public static int FloorMapFloor { get; set; } = 0;

        public static int MeetingsBuildingId { get; set; }
        public static string MeetingsBuildingName { get; set; }
        public static int FloorId { get; set; }
        public static int FloorMapFloorId { get; set; }

        private static MapsAndFacilityAppData instance;
        public ObservableCollection<Locin> LocationCollection { get; set; }

        public static MapsAndFacilityAppData Instance
        {
            get
            {
                // The lock makes the null check and the creation one step, so threads racing on
                // first access all get the same instance.
                lock (padlock)
                {
                    if (instance == null)
                    {
                        instance = new MapsAndFacilityAppData();
                    }
                    return instance;
                }
            }
        }
    }
}
