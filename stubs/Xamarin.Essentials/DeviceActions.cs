// Stand-in for Xamarin.Essentials Launcher, Share, PhoneDialer and Vibration: what the app asks the device to do is recorded and printed.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>The device actions the app asked for, in order (the host and the tests read them).</summary>
    public static class DeviceActions
    {
        static readonly List<string> _log = new List<string>();

        public static IReadOnlyList<string> Log
        {
            get { lock (_log) return _log.ToArray(); }
        }

        public static void Record(string action)
        {
            lock (_log) _log.Add(action);
            Console.WriteLine("[device] " + action);
        }
    }

    public static class Launcher
    {
        /// <summary>
        /// Any absolute URI counts as openable here, while Xamarin.Essentials asks the device
        /// whether an app can handle it.
        /// </summary>
        public static Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(uri != null && uri.IsAbsoluteUri);

        public static Task OpenAsync(string uri) => OpenAsync(new Uri(uri));

        public static Task OpenAsync(Uri uri)
        {
            // The URI is only recorded; unlike Xamarin.Essentials, nothing is launched.
            DeviceActions.Record("open " + uri.AbsoluteUri);
            return Task.CompletedTask;
        }
    }

    public class ShareFile
    {
        public ShareFile(string fullPath) => FullPath = fullPath;

        public string FullPath { get; }
    }

    public class ShareFileRequest
    {
        public string Title { get; set; }
        public ShareFile File { get; set; }
        public System.Drawing.Rectangle PresentationSourceBounds { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareFileRequest request)
        {
            DeviceActions.Record($"share \"{request.Title}\" {request.File.FullPath}");
            return Task.CompletedTask;
        }
    }

    public static class PhoneDialer
    {
        public static void Open(string number) => DeviceActions.Record("dial " + number);
    }

    public static class Vibration
    {
        public static void Vibrate() => Vibrate(TimeSpan.FromMilliseconds(500));

        public static void Vibrate(TimeSpan duration) => DeviceActions.Record($"vibrate {duration.TotalMilliseconds:0} ms");
    }
}
