// Stand-in for Mono.Android (Android.Content.PM): the activity manifest values.
using System;

namespace Android.Content.PM
{
    public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }

    /// <summary>
    /// This stub has only these members; Android's ConfigChanges has more, such as Locale and
    /// Keyboard.
    /// </summary>
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 128,
        ScreenLayout = 256,
        UiMode = 512,
        ScreenSize = 1024,
        SmallestScreenSize = 2048,
    }
}
