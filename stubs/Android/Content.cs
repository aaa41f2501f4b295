// Stand-in for Mono.Android (Android.Content): Context, Intent and shared preferences.
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags
    {
        ClearTop = 0x04000000,
        NewTask = 0x10000000,
        SingleTop = 0x20000000,
    }

    public enum FileCreationMode { Private = 0 }

    public abstract class Context
    {
        public const string NotificationService = "notification";

        /// <summary>
        /// Only the notification service exists here, and any other name gives null, whereas
        /// Android returns that system service.
        /// </summary>
        public virtual object GetSystemService(string name) => name == NotificationService ? AndroidDevice.NotificationManager : null;

        /// <summary>
        /// The mode argument is ignored here, and values are never written to storage, so unlike
        /// Android they don't survive a restart.
        /// </summary>
        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            lock (AndroidDevice.SharedPreferences)
            {
                if (!AndroidDevice.SharedPreferences.TryGetValue(name, out var preferences))
                    AndroidDevice.SharedPreferences[name] = preferences = new SharedPreferences();
                return preferences;
            }
        }

        public virtual void StartActivity(Intent intent)
        {
            if (this is not Activity && (intent.Flags & ActivityFlags.NewTask) == 0)
                throw new InvalidOperationException("Calling startActivity() from outside of an Activity context requires the FLAG_ACTIVITY_NEW_TASK flag.");
            AndroidDevice.StartActivity(intent);
        }
    }

    public class Intent
    {
        readonly Bundle extras = new Bundle();

        public Intent(Context packageContext, Type type) => Component = type;

        internal Type Component { get; }
        public ActivityFlags Flags { get; set; }
        public Bundle Extras => extras.KeySet().Count == 0 ? null : new Bundle(extras);

        public Intent PutExtra(string name, string value) { extras.PutString(name, value); return this; }
        public string GetStringExtra(string name) => extras.GetString(name);
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
    }

    public interface ISharedPreferences
    {
        bool Contains(string key);
        string GetString(string key, string defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor Remove(string key);
        bool Commit();
        void Apply();
    }

    // Kept in memory for the life of the process; an editor's changes land together on Commit or Apply.
    sealed class SharedPreferences : ISharedPreferences
    {
        readonly Dictionary<string, string> values = new();

        public bool Contains(string key) { lock (values) return values.ContainsKey(key); }
        public string GetString(string key, string defValue) { lock (values) return values.TryGetValue(key, out var value) ? value : defValue; }
        public ISharedPreferencesEditor Edit() => new Editor(this);

        sealed class Editor : ISharedPreferencesEditor
        {
            readonly SharedPreferences owner;
            readonly List<(string key, string value, bool remove)> changes = new();
            public Editor(SharedPreferences owner) => this.owner = owner;

            public ISharedPreferencesEditor PutString(string key, string value) { changes.Add((key, value, false)); return this; }
            public ISharedPreferencesEditor Remove(string key) { changes.Add((key, null, true)); return this; }
            public void Apply() => Commit();
            public bool Commit()
            {
                lock (owner.values)
                    foreach (var (key, value, remove) in changes)
                        if (remove) owner.values.Remove(key); else owner.values[key] = value;
                changes.Clear();
                return true;
            }
        }
    }
}
