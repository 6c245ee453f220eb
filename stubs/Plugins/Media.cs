// Stand-in for Plugin.Media: the camera and the gallery give the picture the host names.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;
using Xamarin.Essentials;

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize { Medium, Full }

    public enum CameraDevice { Rear, Front }

    public class StoreCameraMediaOptions
    {
        public string Directory { get; set; }
        public string Name { get; set; }
        public PhotoSize PhotoSize { get; set; } = PhotoSize.Full;
        public int? MaxWidthHeight { get; set; }
        public CameraDevice DefaultCamera { get; set; }
        public bool? AllowCropping { get; set; }
    }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; } = PhotoSize.Full;
        public int? MaxWidthHeight { get; set; }
        public bool SaveMetaData { get; set; } = true;
        public int CompressionQuality { get; set; } = 100;
    }

    public sealed class MediaFile : IDisposable
    {
        public MediaFile(string path) => Path = path;

        public string Path { get; }

        public Stream GetStream() => File.OpenRead(Path);

        /// <summary>The picture as stored; pictures here carry no rotation to undo.</summary>
        public Stream GetStreamWithImageRotatedForExternalStorage() => GetStream();

        public void Dispose()
        {
        }
    }
}

namespace Plugin.Media
{
    public class CrossMedia
    {
        public static CrossMedia Current { get; } = new CrossMedia();

        /// <summary>The picture the camera takes or the user picks next (host setting); null means the user cancels.
        /// It is used once.</summary>
        public static string NextPicture { get; set; }

        public bool IsCameraAvailable => true;
        public bool IsTakePhotoSupported => true;

        /// <summary>The photo is stored as Directory/Name under the app's pictures folder.</summary>
        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            var folder = Path.Combine(FileSystem.CacheDirectory, "..", "Pictures", options?.Directory ?? "");
            var name = options?.Name ?? $"IMG_{DateTime.Now:yyyyMMdd_HHmmss}.jpg";
            return Task.FromResult(Deliver("camera", Path.Combine(folder, name)));
        }

        /// <summary>The picked picture is copied to the app's cache, as the gallery hands out a copy.</summary>
        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null) =>
            Task.FromResult(Deliver("gallery", Path.Combine(FileSystem.CacheDirectory, "picked_" + Path.GetFileName(NextPicture ?? ""))));

        static MediaFile Deliver(string source, string destination)
        {
            var picture = NextPicture;
            NextPicture = null;
            if (picture == null)
            {
                DeviceActions.Record(source + " cancelled");
                return null;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(destination)));
            // A picture still open from the last one is replaced, as Android's files have no locks.
            File.Delete(destination);
            File.Copy(picture, destination);
            DeviceActions.Record($"{source} gave {picture}");
            return new MediaFile(Path.GetFullPath(destination));
        }
    }
}
