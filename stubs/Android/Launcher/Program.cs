// Stand-in for the Android launcher: what Android does when the app's icon is tapped (start the app's MAIN/LAUNCHER activity), then the screen's loop.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Xamarin.Forms.Platform.ConsoleRenderer;

namespace jalvoVan.Launcher
{
    public static class Program
    {
        public const string DefaultBackend = "http://127.0.0.1:5080/";

        // jalvoVan.Launcher [--backend URL] [--preferences PATH]; also JALVOVAN_BACKEND and JALVOVAN_PREFERENCES.
        public static void Main(string[] args)
        {
            Start(args);
            ConsoleScreen.Current.Run();
        }

        // Starts the app without running the loop: tests drive the screen through ConsoleScreen.Current.Execute.
        public static void Start(string[] args)
        {
            var backend = Environment.GetEnvironmentVariable("JALVOVAN_BACKEND");
            for (var i = 0; i < args.Length; i += 2)
            {
                if (i + 1 >= args.Length) throw new ArgumentException("missing value for " + args[i]);
                if (args[i] == "--backend") backend = args[i + 1];
                else if (args[i] == "--preferences") Environment.SetEnvironmentVariable("JALVOVAN_PREFERENCES", Path.GetFullPath(args[i + 1]));
                else throw new ArgumentException("unknown argument " + args[i] + " (use --backend URL, --preferences PATH)");
            }
            backend = string.IsNullOrWhiteSpace(backend) ? DefaultBackend : backend.Trim();
            Core.GlobalSettings.Instance.BaseEndpoint = backend.EndsWith("/") ? backend : backend + "/";
            // The third-party web APIs (weather, Google places, PubNub) are answered by the same backend stand-in.
            var weather = new Uri(Core.GlobalSettings.Instance.OpenWeatherForecastAPI);
            Core.GlobalSettings.Instance.OpenWeatherForecastAPI = Core.GlobalSettings.Instance.BaseEndpoint + weather.PathAndQuery.TrimStart('/');
            ParkAndRide.ParkAndRideAppData.GetInstance.GoogleMapsBaseAddress = Core.GlobalSettings.Instance.BaseEndpoint;
            Core.GlobalSettings.Instance.PubnubOriginURL = Core.GlobalSettings.Instance.BaseEndpoint;

            var head = Assembly.Load("jalvoVan.Android");
            var launchers = head.GetTypes()
                .Where(t => typeof(Activity).IsAssignableFrom(t) && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true).ToList();
            // Android allows several launcher activities, each with its own icon. This stub
            // requires exactly one.
            if (launchers.Count != 1) throw new InvalidOperationException($"jalvoVan.Android must have one activity with MainLauncher = true; found {launchers.Count}");
            Application.Context.StartActivity(new Intent(Application.Context, launchers[0]).AddFlags(ActivityFlags.NewTask));
            if (ConsoleScreen.Current == null) throw new InvalidOperationException(launchers[0].Name + ".OnCreate did not call Forms.Init");
        }
    }
}
