// Stand-in for Xamarin.Essentials AppInfo, VersionTracking, DeviceInfo and DeviceDisplay: facts about the app and this device.
using System;
using System.Linq;
using System.Reflection;

namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        static string _versionString, _buildString;

        static Version EntryVersion => Assembly.GetEntryAssembly()?.GetName().Version ?? new Version(1, 0, 0, 0);

        /// <summary>The app's version name; Platform.Init reads it from the package, else the entry assembly's version.</summary>
        public static string VersionString
        {
            get => _versionString ?? EntryVersion.ToString(3);
            internal set => _versionString = value;
        }

        /// <summary>The app's version code.</summary>
        public static string BuildString
        {
            get => _buildString ?? EntryVersion.Revision.ToString();
            internal set => _buildString = value;
        }
    }

    public static class VersionTracking
    {
        const string VersionsKey = "VersionTracking.Versions";

        public static string CurrentVersion => AppInfo.VersionString;

        /// <summary>Adds the current version to the versions this install has run, kept in the preferences.</summary>
        public static void Track()
        {
            var versions = (Preferences.Get(VersionsKey, null) ?? "").Split('|', StringSplitOptions.RemoveEmptyEntries).ToList();
            if (!versions.Contains(CurrentVersion))
            {
                versions.Add(CurrentVersion);
                Preferences.Set(VersionsKey, string.Join("|", versions));
            }
        }
    }

    public enum DevicePlatform { Android, iOS }

    public static class DeviceInfo
    {
        public static DevicePlatform Platform => DevicePlatform.Android;

        public static Version Version => Environment.OSVersion.Version;
    }

    public enum DisplayOrientation { Portrait, Landscape }

    public struct DisplayInfo
    {
        public DisplayInfo(double width, double height, DisplayOrientation orientation)
        {
            Width = width;
            Height = height;
            Orientation = orientation;
        }

        public double Width { get; }
        public double Height { get; }
        public DisplayOrientation Orientation { get; }
    }

    public static class DeviceDisplay
    {
        /// <summary>The screen in pixels; the host may set another.</summary>
        public static DisplayInfo MainDisplayInfo { get; set; } = new DisplayInfo(1080, 1920, DisplayOrientation.Portrait);
    }
}
