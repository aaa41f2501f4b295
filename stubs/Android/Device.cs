// Stand-in for the Android system around the app (activity task, notification tray, Firebase delivery) and its screen commands.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Firebase.Messaging;
using Xamarin.Forms.Platform.ConsoleRenderer;

namespace Android.App
{
    static class AndroidDevice
    {
        const string MessagingEvent = "com.google.firebase.MESSAGING_EVENT";
        internal static readonly List<Activity> Task = new();
        internal static readonly Dictionary<string, ISharedPreferences> SharedPreferences = new();
        internal static readonly NotificationManager NotificationManager = new();
        static readonly object gate = new();
        static Assembly package;
        static FirebaseMessagingService messagingService;
        static string firebaseToken;

        // One token per install (here: per run of the app).
        internal static string FirebaseToken { get { lock (gate) return firebaseToken ??= "fcm-" + Guid.NewGuid().ToString("N"); } }

        internal static void Print(string line)
        {
            if (ConsoleScreen.Current != null) ConsoleScreen.Current.Print(line);
            else Console.WriteLine(line);
        }

        // What the activity manager does with an explicit intent: reuse the activity in the task as its launch mode and flags say, or create it.
        internal static void StartActivity(Intent intent)
        {
            var type = intent.Component;
            var attribute = type?.GetCustomAttribute<ActivityAttribute>();
            if (attribute == null || !typeof(Activity).IsAssignableFrom(type))
                throw new InvalidOperationException($"Unable to find explicit activity class {type}; have you declared this activity in your AndroidManifest.xml?");
            var singleTop = attribute.LaunchMode != LaunchMode.Multiple || (intent.Flags & ActivityFlags.SingleTop) != 0;
            var existing = Task.LastOrDefault(a => a.GetType() == type);
            Activity replaced = null;
            // One list stands for every task here, so NewTask never starts a separate task. On
            // Android it does so for an activity whose affinity has no task yet.
            if (existing != null && ((intent.Flags & ActivityFlags.ClearTop) != 0 || attribute.LaunchMode >= LaunchMode.SingleTask))
            {
                foreach (var above in Task.Skip(Task.IndexOf(existing) + 1).Reverse().ToArray()) above.Finish();
                if (singleTop) { existing.NewIntent(intent); return; }
                replaced = existing;
            }
            else if (existing != null && existing == Task.Last() && singleTop) { existing.NewIntent(intent); return; }
            var first = package == null;
            package ??= type.Assembly;
            var activity = (Activity)Activator.CreateInstance(type);
            Task.Add(activity);
            replaced?.Finish();
            activity.Create(intent);
            // Here OnNewToken is called once per run, just after the first activity is created.
            // Firebase calls it whenever it issues a new token, whether or not an activity exists.
            if (first) MessagingService()?.OnNewToken(FirebaseToken);
        }

        internal static void Finished(Activity activity)
        {
            if (Task.Remove(activity) && Task.Count == 0) Print("[android] the app's last activity finished: the app is closed");
        }

        // The app's service declared for Firebase messages ([Service] with an intent filter for MESSAGING_EVENT), created once.
        static FirebaseMessagingService MessagingService()
        {
            if (messagingService != null || package == null) return messagingService;
            var type = package.GetTypes().FirstOrDefault(t => !t.IsAbstract && typeof(FirebaseMessagingService).IsAssignableFrom(t)
                && t.GetCustomAttribute<ServiceAttribute>() != null
                && t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(MessagingEvent)));
            return messagingService = type == null ? null : (FirebaseMessagingService)Activator.CreateInstance(type);
        }

        internal static void Attach(ConsoleScreen screen)
        {
            screen.ExtraCommands["push"] = Push;
            screen.ExtraCommands["notification"] = TapNotification;
            screen.ExtraCommands["notifications"] = _ => ListNotifications();
        }

        // push <tag> | <title> | <body> [| key=value ...]: a Firebase data message for the app.
        static void Push(string arg)
        {
            var parts = arg.Split('|').Select(p => p.Trim()).ToArray();
            if (parts.Length < 3) throw new ArgumentException("usage: push <tag> | <title> | <body> [| key=value ...]");
            var data = new Bundle();
            data.PutString("tag", parts[0]);
            data.PutString("title", parts[1]);
            data.PutString("body", parts[2]);
            foreach (var pair in parts.Skip(3))
            {
                var equals = pair.IndexOf('=');
                if (equals <= 0) throw new ArgumentException("push: expected key=value, got \"" + pair + "\"");
                data.PutString(pair.Substring(0, equals).Trim(), pair.Substring(equals + 1).Trim());
            }
            var service = MessagingService();
            if (service == null) { Print("[push] no app with a Firebase messaging service is installed: the message is dropped"); return; }
            // Here the message is handled at once on the calling thread, whereas Firebase calls
            // OnMessageReceived on a background thread.
            service.OnMessageReceived(new RemoteMessage(data));
        }

        // notification tap <n> [action]: taps the shown notification numbered n, or its action button.
        static void TapNotification(string arg)
        {
            var words = arg.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length < 2 || !words[0].Equals("tap", StringComparison.OrdinalIgnoreCase) || !int.TryParse(words[1], out var number))
                throw new ArgumentException("usage: notification tap <n> [action]");
            NotificationManager.Tap(number, words.Length > 2 ? words[2] : null);
        }

        static void ListNotifications()
        {
            List<NotificationManager.Posted> shown;
            lock (NotificationManager.Tray) shown = NotificationManager.Tray.ToList();
            if (shown.Count == 0) Print("[notification] none shown");
            foreach (var posted in shown) Print(NotificationManager.Describe(posted));
        }
    }
}
