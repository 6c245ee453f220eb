// Stand-in for the smaller Android namespaces the app names: Net (Uri), Media (EXIF orientation), Hardware (the legacy camera, taking the host's picture), Provider, Gms (maps bounds, task awaiting), and namespaces only imported.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Android.Runtime;

namespace Android.Net
{
    public sealed class Uri : Java.Lang.Object
    {
        readonly string value;
        Uri(string value) { this.value = value; }
        public static Uri Parse(string uriString) => new Uri(uriString);
        public static Uri FromFile(Java.IO.File file) => new Uri("file://" + file.AbsolutePath);
        public string Scheme => value.Contains(':') ? value.Substring(0, value.IndexOf(':')) : null;
        /// <summary>The path; for a file URI, the file's path.</summary>
        public string Path => value.StartsWith("file://") ? value.Substring(7) : System.Uri.TryCreate(value, UriKind.Absolute, out var u) ? u.AbsolutePath : value;
        public override string ToString() => value;
    }
}

namespace Android.Media
{
    /// <summary>Reads the orientation tag of a JPEG's EXIF block.</summary>
    public class ExifInterface : Java.Lang.Object
    {
        public const string TagOrientation = "Orientation";
        readonly Dictionary<string, string> tags = new Dictionary<string, string>();

        public ExifInterface(string filename)
        {
            var b = File.ReadAllBytes(filename);
            for (int i = 2; i + 10 < b.Length && b[i] == 0xFF;)
            {
                int len = b[i + 2] << 8 | b[i + 3];
                if (b[i + 1] == 0xE1 && b[i + 4] == 'E' && b[i + 5] == 'x' && b[i + 6] == 'i' && b[i + 7] == 'f') { ReadTiff(b, i + 10); break; }
                i += 2 + len;
            }
        }

        void ReadTiff(byte[] b, int t)
        {
            bool le = b[t] == 'I';
            int U16(int p) => le ? b[p] | b[p + 1] << 8 : b[p] << 8 | b[p + 1];
            int U32(int p) => le ? b[p] | b[p + 1] << 8 | b[p + 2] << 16 | b[p + 3] << 24 : b[p] << 24 | b[p + 1] << 16 | b[p + 2] << 8 | b[p + 3];
            int ifd = t + U32(t + 4);
            for (int n = U16(ifd), e = ifd + 2; n-- > 0 && e + 12 <= b.Length; e += 12)
                if (U16(e) == 0x0112) tags[TagOrientation] = U16(e + 8).ToString();
        }

        public string GetAttribute(string tag) => tags.TryGetValue(tag, out var v) ? v : null;
    }
}

namespace Android.Media
{
    /// <summary>Plays a raw sound resource: the host has no speaker, so the sound is written to the screen log.</summary>
    public class MediaPlayer : Java.Lang.Object
    {
        readonly string name;
        MediaPlayer(string name) { this.name = name; }
        public static MediaPlayer Create(Android.Content.Context context, int resid) => new MediaPlayer(Android.Content.Res.Resources.NameOf(resid) ?? resid.ToString());
        public void Start() => Android.App.ScreenLog.Add("sound", name);
    }
}

namespace Android.Hardware
{
    /// <summary>The legacy camera: a picture taken is the image file the host names in <see cref="PicturePath"/>.</summary>
    public class Camera : Java.Lang.Object
    {
        public static string PicturePath = Environment.GetEnvironmentVariable("ANDROID_CAMERA_PICTURE");
        readonly Parameters parameters = new Parameters();

        public static Camera Open(int cameraId) => new Camera();
        public static void GetCameraInfo(int cameraId, CameraInfo cameraInfo) => cameraInfo.Orientation = 90;
        public Parameters GetParameters() => parameters;
        public void SetParameters(Parameters p) { }
        public void SetPreviewDisplay(Android.Views.ISurfaceHolder holder) { }
        public void SetDisplayOrientation(int degrees) { }
        public void StartPreview() { }
        public void StopPreview() { }
        public void Release() { }

        public void TakePicture(IShutterCallback shutter, IPictureCallback raw, IPictureCallback jpeg)
        {
            shutter?.OnShutter();
            if (PicturePath != null) jpeg?.OnPictureTaken(File.ReadAllBytes(PicturePath), this);
        }

        public class CameraInfo : Java.Lang.Object { public int Orientation { get; set; } }

        public class Size : Java.Lang.Object
        {
            public Size(int width, int height) { Width = width; Height = height; }
            public int Width { get; }
            public int Height { get; }
        }

        public class Parameters : Java.Lang.Object
        {
            public IList<Size> SupportedPreviewSizes { get; } = new List<Size> { new Size(1920, 1080), new Size(1280, 720) };
            public IList<Size> SupportedPictureSizes { get; } = new List<Size> { new Size(4000, 3000), new Size(1920, 1080) };
            public IList<string> SupportedFocusModes { get; } = new List<string> { "auto", "continuous-picture" };
            public string FocusMode { get; set; }
            public Android.Graphics.ImageFormatType PictureFormat { get; set; }
            public void SetPictureSize(int width, int height) { }
            public void SetPreviewSize(int width, int height) { }
        }

        public interface IShutterCallback : IJavaObject { void OnShutter(); }
        public interface IPictureCallback : IJavaObject { void OnPictureTaken(byte[] data, Camera camera); }
    }
}

namespace Android.Hardware.Camera2 { public class CameraManager : Java.Lang.Object { } }
namespace Android.Provider { public static class MediaStore { public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE"; } }
namespace Android.Locations { public class LocationManager : Java.Lang.Object { } }
namespace Android.Animation { public class ValueAnimator : Java.Lang.Object { } }
namespace Android.Transitions { public class Transition : Java.Lang.Object { } }
namespace Android.OS.Storage { public class StorageManager : Java.Lang.Object { } }
namespace Android.Views.Animations { public class Animation : Java.Lang.Object { } }
namespace Android.Annotation { [AttributeUsage(AttributeTargets.All)] public sealed class TargetApiAttribute : Attribute { public int Value { get; set; } } }

namespace Android.Gms.Tasks
{
    /// <summary>A Play services task: the outcome of work that runs in the background.</summary>
    public class Task : Java.Lang.Object
    {
        internal readonly Task<object> Work;
        public Task(Task<object> work) { Work = work; }
    }
}

namespace Android.Gms.Extensions
{
    public static class TasksExtensions
    {
        public static TaskAwaiter<object> GetAwaiter(this Android.Gms.Tasks.Task task) => task.Work.GetAwaiter();
    }
}

namespace Android.Gms.Maps
{
    /// <summary>The map's camera: where it looks is kept, nothing is drawn.</summary>
    public class GoogleMap : Java.Lang.Object
    {
        public Model.LatLngBounds VisibleBounds { get; private set; }
        /// <summary>The camera has stopped where it was moved to.</summary>
        public event EventHandler CameraIdle;
        public void AnimateCamera(CameraUpdate update)
        {
            VisibleBounds = update.Bounds;
            CameraIdle?.Invoke(this, EventArgs.Empty);
        }
    }

    public sealed class CameraUpdate : Java.Lang.Object
    {
        internal CameraUpdate(Model.LatLngBounds bounds) { Bounds = bounds; }
        internal Model.LatLngBounds Bounds { get; }
    }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewLatLngBounds(Model.LatLngBounds bounds, int padding) => new CameraUpdate(bounds);
    }
}

namespace Android.Gms.Maps.Model
{
    public sealed class LatLng : Java.Lang.Object
    {
        public LatLng(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public double Latitude { get; }
        public double Longitude { get; }
    }

    public sealed class LatLngBounds : Java.Lang.Object
    {
        LatLngBounds(LatLng southwest, LatLng northeast) { Southwest = southwest; Northeast = northeast; }
        public LatLng Southwest { get; }
        public LatLng Northeast { get; }

        public sealed class Builder : Java.Lang.Object
        {
            double south = double.MaxValue, west = double.MaxValue, north = double.MinValue, east = double.MinValue;
            public Builder Include(LatLng point)
            {
                south = Math.Min(south, point.Latitude); north = Math.Max(north, point.Latitude);
                west = Math.Min(west, point.Longitude); east = Math.Max(east, point.Longitude);
                return this;
            }
            public LatLngBounds Build()
            {
                if (south > north) throw new Java.Lang.RuntimeException("no included points");
                return new LatLngBounds(new LatLng(south, west), new LatLng(north, east));
            }
        }
    }
}
