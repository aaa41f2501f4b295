// Stand-in for Mono.Android (Android.App notifications) and AndroidX.Core (AndroidX.Core.App.NotificationCompat, NotificationManagerCompat).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;

namespace Android.App
{
    public enum NotificationImportance { Default = 3 }
    public enum NotificationVisibility { Public = 1 }
    public enum NotificationPriority { High = 1 }

    [Flags]
    public enum PendingIntentFlags
    {
        Immutable = 0x04000000,
        OneShot = 0x40000000,
    }

    public class NotificationChannel
    {
        public NotificationChannel(string id, string name, NotificationImportance importance) { Id = id; Name = name; Importance = importance; }

        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
        public string Description { get; set; }
        public int LightColor { get; set; }
        public NotificationVisibility LockscreenVisibility { get; set; }
        internal bool Lights { get; private set; }
        internal long[] VibrationPattern { get; private set; }

        public void EnableLights(bool lights) => Lights = lights;
        public void SetVibrationPattern(long[] pattern) => VibrationPattern = pattern;
    }

    public class Notification
    {
        internal sealed class Action
        {
            public int Icon; public string Title; public PendingIntent Intent;
        }

        /// <summary>
        /// Sound, vibration, lights, icons, color, priority and group keys are only stored here:
        /// nothing plays, vibrates or bundles, and a notification only shows as its printed line.
        /// Android acts on each of these settings.
        /// </summary>
        internal string ChannelId, Title, Text, BigText, Group;
        internal PendingIntent ContentIntent;
        internal List<Action> Actions = new();
        internal bool AutoCancel, Ongoing, GroupSummary;
        internal int SmallIcon, Color, Priority;
        internal long When;
        internal long[] Vibrate;
        internal Android.Net.Uri Sound;

        internal Notification Copy()
        {
            var copy = (Notification)MemberwiseClone();
            copy.Actions = Actions.ToList();
            return copy;
        }
    }

    // The system's notification tray: what is shown is printed on the screen and can be tapped by its number.
    public class NotificationManager
    {
        internal sealed class Posted { public int Number, Id; public Notification Notification; }

        readonly Dictionary<string, NotificationChannel> channels = new();
        internal readonly List<Posted> Tray = new();
        int posted;

        internal NotificationManager() { }

        /// <summary>
        /// Here a second channel with the same id replaces the first one whole. Android keeps the
        /// existing channel's importance and sound settings and updates only fields such as name
        /// and description.
        /// </summary>
        public void CreateNotificationChannel(NotificationChannel channel) { lock (Tray) channels[channel.Id] = channel; }

        public void Notify(int id, Notification notification)
        {
            Posted shown;
            lock (Tray)
            {
                if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.O && (notification.ChannelId == null || !channels.ContainsKey(notification.ChannelId)))
                {
                    AndroidDevice.Print($"[notification] not posted: no channel \"{notification.ChannelId}\"");
                    return;
                }
                Tray.RemoveAll(p => p.Id == id);
                Tray.Add(shown = new Posted { Number = ++posted, Id = id, Notification = notification });
            }
            AndroidDevice.Print(Describe(shown));
        }

        public void Cancel(int id) { lock (Tray) Tray.RemoveAll(p => p.Id == id); }
        public void CancelAll() { lock (Tray) Tray.Clear(); }

        internal static string Describe(Posted posted)
        {
            var notification = posted.Notification;
            var line = $"[notification {posted.Number}] {notification.Title}: {notification.BigText ?? notification.Text}";
            return line + string.Concat(notification.Actions.Select(a => $" ({a.Title})"));
        }

        // The user taps a shown notification (its content intent) or one of its action buttons.
        internal void Tap(int number, string action)
        {
            Posted shown;
            lock (Tray) shown = Tray.FirstOrDefault(p => p.Number == number);
            if (shown == null) { AndroidDevice.Print($"[notification] no notification {number} is shown"); return; }
            var notification = shown.Notification;
            if (action != null)
            {
                var button = notification.Actions.FirstOrDefault(a => string.Equals(a.Title, action, StringComparison.OrdinalIgnoreCase));
                if (button == null) AndroidDevice.Print($"[notification {number}] has no action \"{action}\"");
                else button.Intent?.Send();
                return;
            }
            if (notification.ContentIntent == null) { AndroidDevice.Print($"[notification {number}] has no content intent: nothing opens"); return; }
            if (notification.AutoCancel) lock (Tray) Tray.Remove(shown);
            notification.ContentIntent.Send();
        }
    }

    public sealed class PendingIntent
    {
        // Android keeps one PendingIntent per (request code, target); asking again returns the existing one with its first extras.
        static readonly List<PendingIntent> live = new();
        readonly int requestCode;
        readonly Intent intent;
        readonly PendingIntentFlags flags;
        bool cancelled;

        PendingIntent(int requestCode, Intent intent, PendingIntentFlags flags) { this.requestCode = requestCode; this.intent = intent; this.flags = flags; }

        /// <summary>
        /// This stub doesn't check for FLAG_IMMUTABLE or FLAG_MUTABLE. An app targeting Android 12
        /// or later gets an IllegalArgumentException from Android when neither flag is set.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            lock (live)
            {
                var existing = live.FirstOrDefault(p => p.requestCode == requestCode && p.intent.Component == intent.Component);
                if (existing != null) return existing;
                var created = new PendingIntent(requestCode, new Intent(context, intent.Component) { Flags = intent.Flags }, flags);
                foreach (var key in intent.Extras?.KeySet() ?? new string[0]) created.intent.PutExtra(key, intent.GetStringExtra(key));
                live.Add(created);
                return created;
            }
        }

        public void Cancel() { lock (live) { cancelled = true; live.Remove(this); } }

        public void Send()
        {
            lock (live)
            {
                if (cancelled) { AndroidDevice.Print("[notification] the pending intent was cancelled: nothing opens"); return; }
                if ((flags & PendingIntentFlags.OneShot) != 0) { cancelled = true; live.Remove(this); }
            }
            var launch = new Intent(Application.Context, intent.Component) { Flags = intent.Flags | ActivityFlags.NewTask };
            foreach (var key in intent.Extras?.KeySet() ?? new string[0]) launch.PutExtra(key, intent.GetStringExtra(key));
            Application.Context.StartActivity(launch);
        }
    }
}

namespace AndroidX.Core.App
{
    using Android.App;

    public class NotificationCompat
    {
        public abstract class Style
        {
            internal abstract void Apply(Notification notification);
        }

        public class BigTextStyle : Style
        {
            string bigText;
            public BigTextStyle BigText(string cs) { bigText = cs; return this; }
            internal override void Apply(Notification notification) => notification.BigText = bigText;
        }

        public class Builder
        {
            readonly Notification notification = new Notification();
            Style style;

            public Builder(Android.Content.Context context, string channelId) => notification.ChannelId = channelId;

            public Builder SetContentTitle(string title) { notification.Title = title; return this; }
            public Builder SetContentText(string text) { notification.Text = text; return this; }
            public Builder SetStyle(Style style) { this.style = style; return this; }
            public Builder SetSmallIcon(int icon) { notification.SmallIcon = icon; return this; }
            public Builder SetColor(int argb) { notification.Color = argb; return this; }
            public Builder SetWhen(long when) { notification.When = when; return this; }
            public Builder SetPriority(int pri) { notification.Priority = pri; return this; }
            public Builder SetVibrate(long[] pattern) { notification.Vibrate = pattern; return this; }
            public Builder SetSound(Android.Net.Uri sound) { notification.Sound = sound; return this; }
            public Builder SetAutoCancel(bool autoCancel) { notification.AutoCancel = autoCancel; return this; }
            public Builder SetOngoing(bool ongoing) { notification.Ongoing = ongoing; return this; }
            public Builder SetContentIntent(PendingIntent intent) { notification.ContentIntent = intent; return this; }
            public Builder SetGroup(string groupKey) { notification.Group = groupKey; return this; }
            public Builder SetGroupSummary(bool isGroupSummary) { notification.GroupSummary = isGroupSummary; return this; }

            public Builder AddAction(int icon, string title, PendingIntent intent)
            {
                notification.Actions.Add(new Notification.Action { Icon = icon, Title = title, Intent = intent });
                return this;
            }

            // Each Build gives its own Notification, so later changes to the builder don't reach notifications already built.
            public Notification Build()
            {
                style?.Apply(notification);
                return notification.Copy();
            }
        }
    }

    public sealed class NotificationManagerCompat
    {
        readonly NotificationManager manager;
        NotificationManagerCompat(NotificationManager manager) => this.manager = manager;

        public static NotificationManagerCompat From(Android.Content.Context context) =>
            new NotificationManagerCompat((NotificationManager)context.GetSystemService(Android.Content.Context.NotificationService));

        /// <summary>
        /// Posts with no permission check here. On Android 13 and later, the system doesn't show
        /// the notification unless POST_NOTIFICATIONS has been granted.
        /// </summary>
        public void Notify(int id, Notification notification) => manager.Notify(id, notification);
        public void Cancel(int id) => manager.Cancel(id);
        public void CancelAll() => manager.CancelAll();
    }
}
