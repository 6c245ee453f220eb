// Stand-in for Xamarin.Essentials' Android hooks (Platform.Init, OnRequestPermissionsResult).
using Android.Content.PM;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        /// <summary>Takes the app's version from its package, as the manifest gives it.</summary>
        public static void Init(Android.App.Application application) =>
            AppInfo.VersionString = application.PackageManager.GetPackageInfo(application.PackageName, 0).VersionName;

        /// <summary>Permissions are granted as they are asked for (Permissions), so no request waits for this answer.</summary>
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }
    }
}
