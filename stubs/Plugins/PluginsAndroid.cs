// Stand-in for the Android halves of Plugin.Fingerprint (activity resolver) and Plugin.Permissions (permission results).
using System;
using Android.App;
using Android.Content.PM;

namespace Plugin.Fingerprint
{
    public partial class CrossFingerprint
    {
        static Func<Activity> _activityResolver;

        /// <summary>The activity the fingerprint prompt is shown over.</summary>
        public static void SetCurrentActivityResolver(Func<Activity> resolver) => _activityResolver = resolver;
    }
}

namespace Plugin.Permissions
{
    public class PermissionsImplementation
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        /// <summary>This plug-in only opens the settings screen here and asks for nothing, so no request waits for this answer.</summary>
        public void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }
    }
}
