// Stand-in for Xamarin.Essentials: Preferences, kept in a JSON file (JALVOVAN_PREFERENCES, else ~/.jalvoVan/preferences.json) so a restart restores them.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        static readonly object gate = new object();
        static Dictionary<string, JObject> stores;

        static string FilePath => Environment.GetEnvironmentVariable("JALVOVAN_PREFERENCES") is string path && path.Length > 0
            ? path
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".jalvoVan", "preferences.json");

        // Each shared name is its own store; null or blank means the app's default store, as on Android.
        static JObject Store(string sharedName)
        {
            if (stores == null)
                stores = File.Exists(FilePath)
                    ? JsonConvert.DeserializeObject<Dictionary<string, JObject>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, JObject>()
                    : new Dictionary<string, JObject>();
            var name = string.IsNullOrWhiteSpace(sharedName) ? "" : sharedName;
            if (!stores.TryGetValue(name, out var store))
                stores[name] = store = new JObject();
            return store;
        }

        static void Save()
        {
            var path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllText(path, JsonConvert.SerializeObject(stores, Formatting.Indented));
        }

        static T GetValue<T>(string key, T defaultValue, string sharedName)
        {
            lock (gate)
                return Store(sharedName).TryGetValue(key, out var token) ? token.ToObject<T>() : defaultValue;
        }

        // As on Android, setting null removes the key.
        static void SetValue<T>(string key, T value, string sharedName)
        {
            lock (gate)
            {
                if (value == null) Store(sharedName).Remove(key);
                else Store(sharedName)[key] = JToken.FromObject(value);
                Save();
            }
        }

        /// <summary>
        /// Only the default store is searched here; the library also has ContainsKey(key,
        /// sharedName).
        /// </summary>
        public static bool ContainsKey(string key)
        {
            lock (gate) return Store(null).ContainsKey(key);
        }

        public static void Remove(string key, string sharedName)
        {
            lock (gate)
            {
                Store(sharedName).Remove(key);
                Save();
            }
        }

        /// <summary>
        /// Only the default store is emptied here; the library also has Clear(sharedName).
        /// </summary>
        public static void Clear()
        {
            lock (gate)
            {
                Store(null).RemoveAll();
                Save();
            }
        }

        public static string Get(string key, string defaultValue) => GetValue(key, defaultValue, null);
        public static bool Get(string key, bool defaultValue) => GetValue(key, defaultValue, null);
        public static int Get(string key, int defaultValue) => GetValue(key, defaultValue, null);
        public static void Set(string key, string value) => SetValue(key, value, null);
        public static void Set(string key, bool value) => SetValue(key, value, null);
        public static void Set(string key, int value) => SetValue(key, value, null);
        public static string Get(string key, string defaultValue, string sharedName) => GetValue(key, defaultValue, sharedName);
        public static void Set(string key, string value, string sharedName) => SetValue(key, value, sharedName);
    }
}
