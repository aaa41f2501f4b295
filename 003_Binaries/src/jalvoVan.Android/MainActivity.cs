// The Android head's start: the launcher activity that hosts the Xamarin.Forms app (MyMessagingService's notifications open it too).
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using jalvoVan.Core;
using Prism;
using Prism.Ioc;

namespace jalvoVan.Droid
{
    [Activity(Label = "jalvoVan", MainLauncher = true, LaunchMode = LaunchMode.SingleTop, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        public const string PackageName = "di.dev.garnorex.jalvoVan";

        // The running activity, for the platform services that close the app.
        internal static MainActivity Current { get; private set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Current = this;
            // The installed package's versionName (the head's <Version>), which the app sends and compares with the store's.
            CoreAppData.BuildVersion = typeof(MainActivity).Assembly.GetName().Version.ToString(2);
            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);
            LoadApplication(new App(new AndroidInitializer()));
        }

        // A notification tapped while the app runs: the activity is reused (singleTop) and keeps the newest intent.
        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            Intent = intent;
        }
    }

    public class AndroidInitializer : IPlatformInitializer
    {
        public void RegisterTypes(IContainerRegistry containerRegistry) { }
    }
}
