// Stand-in for Xamarin.Forms.Platform.Android: Forms.Init, FormsAppCompatActivity and the Deserializer of Application.Properties, over the console screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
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
            DependencyService.Register<Platform.Android.Deserializer>();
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
            // Xamarin.Forms sends Start from the activity's OnStart. This stub sends it here,
            // before the application is shown.
            application.SendStart();
            ConsoleScreen.Current.Show(application);
        }
    }

    // Application.Properties between starts, written with a DataContractSerializer as Xamarin.Forms does (on Android to PropertyStore.forms
    // in the app's storage); here kept in the preferences file, in a store of their own.
    class Deserializer : Internals.IDeserializer
    {
        const string PropertyStoreFile = "PropertyStore.forms";

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            var xml = Xamarin.Essentials.Preferences.Get(PropertyStoreFile, null, PropertyStoreFile);
            if (string.IsNullOrEmpty(xml)) return Task.FromResult<IDictionary<string, object>>(null);
            using var reader = XmlReader.Create(new StringReader(xml));
            return Task.FromResult((IDictionary<string, object>)new DataContractSerializer(typeof(Dictionary<string, object>)).ReadObject(reader));
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            var xml = new StringBuilder();
            using (var writer = XmlWriter.Create(xml)) new DataContractSerializer(typeof(Dictionary<string, object>)).WriteObject(writer, new Dictionary<string, object>(properties));
            Xamarin.Essentials.Preferences.Set(PropertyStoreFile, xml.ToString(), PropertyStoreFile);
            return Task.CompletedTask;
        }
    }
}
