// Stand-in for Xamarin.Forms.Platform.Android: Forms.Init and FormsAppCompatActivity, over the console screen.
using System;
using Xamarin.Forms.Platform.ConsoleRenderer;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        // Sets up the platform: the console screen becomes the main thread and Device.PlatformServices; the device's commands join it.
        public static void Init(global::Android.Content.Context activity, global::Android.OS.Bundle bundle)
        {
            if (IsInitialized) return;
            var screen = ConsoleScreen.Current ?? new ConsoleScreen(Console.In, Console.Out);
            screen.Init();
            global::Android.App.AndroidDevice.Attach(screen);
            IsInitialized = true;
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        protected void LoadApplication(Application application)
        {
            if (application == null) throw new ArgumentNullException(nameof(application));
            if (!Forms.IsInitialized) throw new InvalidOperationException("call Forms.Init() before LoadApplication");
            application.SendStart();
            ConsoleScreen.Current.Show(application);
        }
    }
}
