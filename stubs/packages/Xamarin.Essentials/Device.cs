// Stand-in for Xamarin.Essentials: Connectivity, Geolocation and Location, Launcher, PhoneDialer and the exceptions the app catches; a device call prints what was asked on standard output (the console screen).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum NetworkAccess { None = 1, Internet = 4 }

    public enum ConnectionProfile { Unknown = 0, Bluetooth = 1, Cellular = 2, Ethernet = 3, WiFi = 4 }

    // Online unless JALVOVAN_OFFLINE=1; read on every call so the setting can change while the app runs.
    public static class Connectivity
    {
        static bool Offline => Environment.GetEnvironmentVariable("JALVOVAN_OFFLINE") == "1";

        public static NetworkAccess NetworkAccess => Offline ? NetworkAccess.None : NetworkAccess.Internet;

        public static IEnumerable<ConnectionProfile> ConnectionProfiles => Offline ? new ConnectionProfile[0] : new[] { ConnectionProfile.Ethernet };
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    // The device's last fix is the position JALVOVAN_LOCATION="lat,lon"; without it the device has none (null), as a phone that never had a fix.
    public static class Geolocation
    {
        public static Task<Location> GetLastKnownLocationAsync()
        {
            var setting = Environment.GetEnvironmentVariable("JALVOVAN_LOCATION");
            if (string.IsNullOrWhiteSpace(setting))
                return Task.FromResult<Location>(null);
            var parts = setting.Split(',');
            return Task.FromResult(new Location(double.Parse(parts[0], CultureInfo.InvariantCulture), double.Parse(parts[1], CultureInfo.InvariantCulture)));
        }
    }

    public static class Launcher
    {
        public static Task OpenAsync(Uri uri)
        {
            Console.WriteLine("[launcher] open " + uri);
            return Task.CompletedTask;
        }
    }

    public static class PhoneDialer
    {
        public static void Open(string number) => Console.WriteLine("[dialer] " + number);
    }

    public class FeatureNotSupportedException : NotSupportedException { }

    public class FeatureNotEnabledException : InvalidOperationException { }

    public class PermissionException : UnauthorizedAccessException { }
}
