// The Android head's IForceUpdate: the installed version against the store's latest, which the backend publishes as androidVersion ("latest|force", read into CoreAppData by the home and menu screens).
using System;
using System.Threading.Tasks;
using jalvoVan.Core;
using jalvoVan.Interfaces;
using Xamarin.Forms;

[assembly: Dependency(typeof(jalvoVan.Droid.ForceUpdate))]

namespace jalvoVan.Droid
{
    public class ForceUpdate : IForceUpdate
    {
        // Item1: the installed version is the latest; Item2: the update is forced.
        public Tuple<bool, bool> IsUsingLatestVersion()
        {
            var listing = CoreAppData.androidVersion
                ?? throw new InvalidOperationException("the store's latest version is not known: the backend's androidVersion has not been read");
            var fields = listing.Split('|');
            CoreAppData.LatestVersion = fields[0].Trim();
            var installed = ParseVersion(CoreAppData.BuildVersion);
            var latest = ParseVersion(CoreAppData.LatestVersion);
            var forced = fields.Length > 1 && (fields[1].Trim() == "1" || fields[1].Trim().Equals("true", StringComparison.OrdinalIgnoreCase));
            return Tuple.Create(installed >= latest, forced);
        }

        static Version ParseVersion(string text) =>
            Version.TryParse(text?.Contains('.') == true ? text : text + ".0", out var version) ? version : throw new FormatException("not a version: \"" + text + "\"");

        public Task OpenAppInStore() => OpenAppInStore(MainActivity.PackageName);

        public Task OpenAppInStore(string appName)
        {
            PlatformScreen.Print("[store] opens market://details?id=" + appName);
            return Task.CompletedTask;
        }

        public void Closeapp() => MainActivity.Current?.FinishAffinity();
    }
}
