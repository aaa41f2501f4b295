// Stand-in for Mono.Android (Android.App): the application context, activities, services and their manifest attributes.
using System;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) => Actions = actions;
        public string[] Actions { get; }
    }

    public class Application : Context
    {
        static Application context;
        public static Context Context => context ??= new Application();
    }

    public abstract class Service : Context { }

    public class Activity : Context
    {
        public virtual Intent Intent { get; set; }

        /// <summary>
        /// Empty here; on Android, an override that skips base.OnCreate gets
        /// SuperNotCalledException.
        /// </summary>
        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnNewIntent(Intent intent) { }

        /// <summary>
        /// Here the activity is removed at once, without the OnPause, OnStop and OnDestroy calls
        /// Android makes.
        /// </summary>
        public virtual void Finish() => AndroidDevice.Finished(this);

        // Finishes this activity and the ones below it in its task (all of the app's activities share one affinity).
        public virtual void FinishAffinity()
        {
            foreach (var activity in AndroidDevice.Task.Take(AndroidDevice.Task.IndexOf(this) + 1).Reverse().ToArray()) activity.Finish();
        }

        internal void Create(Intent intent) { Intent = intent; OnCreate(null); }
        internal void NewIntent(Intent intent) => OnNewIntent(intent);
    }
}
