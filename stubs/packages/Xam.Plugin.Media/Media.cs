// Stand-in for Xam.Plugin.Media (Plugin.Media): the camera and the gallery hand over the image file named by JALVOVAN_PHOTO, else the user cancelled (null).
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize { Custom = 4 }

    public class StoreMediaOptions
    {
        public string Directory { get; set; }
    }

    public class StoreCameraMediaOptions : StoreMediaOptions
    {
        public bool SaveToAlbum { get; set; }
        public int CompressionQuality { get; set; }
        public int CustomPhotoSize { get; set; }
        public int? MaxWidthHeight { get; set; }
        public bool SaveMetaData { get; set; }
    }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }
        public int CompressionQuality { get; set; }
        public int CustomPhotoSize { get; set; }
        public bool RotateImage { get; set; }
        public bool SaveMetaData { get; set; }
    }

    public sealed class MediaFile : IDisposable
    {
        bool disposed;

        public MediaFile(string path) { Path = path; }

        public string Path { get; }

        public Stream GetStreamWithImageRotatedForExternalStorage()
        {
            if (disposed) throw new ObjectDisposedException(nameof(MediaFile));
            return File.OpenRead(Path);
        }

        public void Dispose() => disposed = true;
    }

    public interface IMedia
    {
        Task<bool> Initialize();
        bool IsCameraAvailable { get; }
        bool IsTakePhotoSupported { get; }
        bool IsPickPhotoSupported { get; }
        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null, CancellationToken token = default(CancellationToken));
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options, CancellationToken token = default(CancellationToken));
    }
}

namespace Plugin.Media
{
    public class MediaImplementation : IMedia
    {
        public Task<bool> Initialize() => Task.FromResult(true);
        /// <summary>
        /// The camera and both photo features are reported present whatever the machine has, where
        /// the library asks the device.
        /// </summary>
        public bool IsCameraAvailable => true;
        public bool IsTakePhotoSupported => true;
        public bool IsPickPhotoSupported => true;

        static MediaFile Photo(string device, string verb)
        {
            var path = Environment.GetEnvironmentVariable("JALVOVAN_PHOTO");
            if (string.IsNullOrWhiteSpace(path) || !File.Exists(path))
            {
                Console.WriteLine($"[{device}] cancelled (no photo file in JALVOVAN_PHOTO)");
                return null;
            }
            Console.WriteLine($"[{device}] {verb} {path}");
            return new MediaFile(path);
        }

        /// <summary>
        /// The options and the token are ignored here, so the file comes back unchanged; the
        /// library resizes, compresses, rotates and saves to the album as the options ask.
        /// </summary>
        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null, CancellationToken token = default(CancellationToken)) => Task.FromResult(Photo("gallery", "picked"));

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options, CancellationToken token = default(CancellationToken)) => Task.FromResult(Photo("camera", "took"));
    }

    public static class CrossMedia
    {
        static readonly Lazy<IMedia> implementation = new Lazy<IMedia>(() => new MediaImplementation());
        public static IMedia Current => implementation.Value;
    }
}
