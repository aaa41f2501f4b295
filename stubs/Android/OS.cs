// Stand-in for Mono.Android (Android.OS, Android.Graphics, Android.Media, Android.Net): Bundle, the API level, colours, the ringtone setting and Uri.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Android.OS
{
    public enum BuildVersionCodes { Lollipop = 21, O = 26, Q = 29 }

    public class Build
    {
        public class VERSION
        {
            /// <summary>
            /// The API level is fixed at Q (29) here, whereas Android reports the level of the
            /// device the app runs on.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Q;
        }
    }

    public sealed class Bundle
    {
        readonly Dictionary<string, string> values;

        public Bundle() => values = new Dictionary<string, string>();
        public Bundle(Bundle b) => values = new Dictionary<string, string>(b.values);

        public bool ContainsKey(string key) => values.ContainsKey(key);
        public string GetString(string key) => values.TryGetValue(key, out var value) ? value : null;
        public void PutString(string key, string value) => values[key] = value;
        public ICollection<string> KeySet() => values.Keys;
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        readonly int argb;
        public Color(int argb) => this.argb = argb;

        public byte A => (byte)(argb >> 24);
        public byte R => (byte)(argb >> 16);
        public byte G => (byte)(argb >> 8);
        public byte B => (byte)argb;

        public static Color Blue => new Color(unchecked((int)0xFF0000FF));

        public static implicit operator int(Color color) => color.argb;

        // #RRGGBB or #AARRGGBB, as android.graphics.Color.parseColor takes them.
        public static Color ParseColor(string colorString)
        {
            // Only hex strings pass in this stub: colour names such as "red", which Android's
            // parseColor also accepts, throw ArgumentException here.
            if (colorString != null && colorString.StartsWith("#") && (colorString.Length == 7 || colorString.Length == 9)
                && uint.TryParse(colorString.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var value))
                return new Color(unchecked((int)(colorString.Length == 7 ? value | 0xFF000000 : value)));
            throw new ArgumentException("Unknown color");
        }

        public override string ToString() => "#" + ((uint)argb).ToString("X8");
    }
}

namespace Android.Media
{
    public enum RingtoneType { Notification = 2 }

    public class RingtoneManager
    {
        // The device has no ringtone chosen for notifications: the system default setting's uri stands.
        public static Android.Net.Uri GetActualDefaultRingtoneUri(Android.Content.Context context, RingtoneType type) =>
            type == RingtoneType.Notification ? Android.Net.Uri.Parse("content://settings/system/notification_sound") : null;
    }
}

namespace Android.Net
{
    public sealed class Uri
    {
        readonly string text;
        Uri(string text) => this.text = text;
        public static Uri Parse(string uriString) => new Uri(uriString);
        public override string ToString() => text;
    }
}
