// The Android head's platform services that the shared code asks DependencyService for, in their plainest working form.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Android.Widget;
using Firebase.Iid;
using jalvoVan.Core;
using jalvoVan.Core.Interfaces;
using jalvoVan.Droid;
using jalvoVan.Interfaces;
using SkiaSharp;
using Xamarin.Forms;
using Xamarin.Forms.Platform.ConsoleRenderer;

[assembly: Dependency(typeof(CoreToastMessage))]
[assembly: Dependency(typeof(CloseApplication))]
[assembly: Dependency(typeof(LoadingPageService))]
[assembly: Dependency(typeof(FcmService))]
[assembly: Dependency(typeof(AppRegistration))]
[assembly: Dependency(typeof(DeviceHelper))]
[assembly: Dependency(typeof(ImageService))]
[assembly: Dependency(typeof(Downloader))]
[assembly: Dependency(typeof(ShareService))]
[assembly: Dependency(typeof(ReadWritePermission))]
[assembly: Dependency(typeof(FileHelper))]
[assembly: Dependency(typeof(ForceKeyboardDismissalService))]
[assembly: Dependency(typeof(OpenAppService))]
[assembly: Dependency(typeof(GpsService))]

namespace jalvoVan.Droid
{
    // What the system shows outside the app's pages (store, settings, share sheet, files) is a line on the screen.
    static class PlatformScreen
    {
        public static void Print(string line)
        {
            if (ConsoleScreen.Current != null) ConsoleScreen.Current.Print(line);
            else Console.WriteLine(line);
        }

        // The app's external storage: a folder under the user's home.
        public static string Folder(string name)
        {
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile, Environment.SpecialFolderOption.DoNotVerify), "jalvoVan", name);
            Directory.CreateDirectory(folder);
            return folder;
        }
    }

    public class CoreToastMessage : ICoreToastMessage
    {
        public void ShowToast(string message) => Toast.MakeText(Android.App.Application.Context, message, ToastLength.Short).Show();
    }

    public class CloseApplication : ICloseApplication
    {
        public void ExitApplication() => MainActivity.Current?.FinishAffinity();
    }

    // Android shows it as a dialog over the app, outside Forms' page and popup stacks; here that dialog is a line on the screen.
    public class LoadingPageService : ILodingPageService
    {
        bool shown;

        public void ShowLoadingPage()
        {
            if (shown) return;
            shown = true;
            PlatformScreen.Print("[loading] please wait");
        }

        public void HideLoadingPage()
        {
            if (!shown) return;
            shown = false;
            PlatformScreen.Print("[loading] done");
        }
    }

    public class FcmService : IFcmInterface
    {
        public void CallFCM() => CoreAppData.FCMToken = FirebaseInstanceId.Instance.Token;
    }

    // Registers the install for push messages: on Android, its Firebase token.
    public class AppRegistration : IAppRegistration
    {
        public Task GetAppRegistered()
        {
            CoreAppData.FCMToken = FirebaseInstanceId.Instance.Token;
            return Task.CompletedTask;
        }
    }

    public class DeviceHelper : IDeviceHelper
    {
        public void GoToSettingsPage() => PlatformScreen.Print("[settings] opens the app's settings: package:" + MainActivity.PackageName);
    }

    public class ImageService : IImageService
    {
        // Shrinks the image to fit width x height (aspect kept) as JPEG; null when it isn't an image or is smaller than the box both ways (it would have to be enlarged).
        public Task<byte[]> ImageResizeAnd(byte[] imageData, int width, int height) => Task.Run(() =>
        {
            using var codec = imageData == null ? null : SKCodec.Create(new SKMemoryStream(imageData));
            using var original = codec == null ? null : SKBitmap.Decode(codec);
            if (original == null || (original.Width < width && original.Height < height)) return null;
            var scale = Math.Min((double)width / original.Width, (double)height / original.Height);
            var info = new SKImageInfo(Math.Max(1, (int)Math.Round(original.Width * scale)), Math.Max(1, (int)Math.Round(original.Height * scale)));
            using var resized = original.Resize(info, SKFilterQuality.High);
            using var image = SKImage.FromBitmap(resized);
            using var data = image.Encode(SKEncodedImageFormat.Jpeg, 90);
            return data.ToArray();
        });
    }

    public class Downloader : IDownloader
    {
        static readonly HttpClient http = new HttpClient();

        public event EventHandler<DownloadEventArgs> OnFileDownloaded;

        public void DownloadFile(string url) => Task.Run(async () =>
        {
            var saved = false;
            try
            {
                var bytes = await http.GetByteArrayAsync(url);
                var name = Path.GetFileName(new Uri(url).LocalPath);
                var path = Path.Combine(PlatformScreen.Folder("Download"), string.IsNullOrEmpty(name) ? "download" : name);
                File.WriteAllBytes(path, bytes);
                PlatformScreen.Print("[download] saved " + path);
                saved = true;
            }
            catch (Exception e)
            {
                PlatformScreen.Print("[download] failed: " + url + ": " + e.Message);
            }
            Device.BeginInvokeOnMainThread(() => OnFileDownloaded?.Invoke(this, new DownloadEventArgs(saved)));
        });
    }

    public class ShareService : IShare
    {
        public Task Show(string title, string message, string filePath)
        {
            PlatformScreen.Print("[share] " + string.Join(" | ", new[] { title, message, filePath }.Where(s => !string.IsNullOrEmpty(s))));
            return Task.CompletedTask;
        }
    }

    // The storage folder is the process's own, so reading and writing it is granted.
    public class ReadWritePermission : IReadWritePermission
    {
        public void AllowReadWritePermission() => PlatformScreen.Print("[permission] storage read/write granted: " + PlatformScreen.Folder("Download"));
    }

    public class FileHelper : IFileHelper
    {
        public void LogFile(List<string> lines, string fileName)
        {
            var path = Path.Combine(PlatformScreen.Folder("Logs"), fileName);
            File.WriteAllLines(path, lines);
            PlatformScreen.Print("[file] wrote " + lines.Count + " lines to " + path);
        }
    }

    public class ForceKeyboardDismissalService : IForceKeyboardDismissalService
    {
        public void DismissKeyboard() => PlatformScreen.Print("[keyboard] hidden");
    }

    // No other app is installed on this device, so Android sends the user to the app's store page.
    public class OpenAppService : IOpenAppService
    {
        public Task Launch(string packageName)
        {
            PlatformScreen.Print("[store] " + packageName + " is not installed: opens market://details?id=" + packageName);
            return Task.CompletedTask;
        }
    }

    public class GpsService : IGpsService
    {
        public void TurnOnGps() => PlatformScreen.Print("[settings] opens the location settings to turn on GPS");
    }
}
