using System.Threading.Tasks;
using ObdeTix.Extensions;
using Plugin.CurrentActivity;
using Plugin.Permissions;
using Xamarin.Essentials;

namespace VallaVel.Helpers
{
    public static class LocationHelper
    {
        /// <summary>
        /// True when the app may use the location; asks for the permission when it was not given
        /// yet.
        /// </summary>
        public static async Task<bool> HasLocationAccess()
        {
            var status = await MainThread.InvokeOnMainThreadAsync(() => Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>());
            if (status != PermissionStatus.Granted)
            {
                status = await MainThread.InvokeOnMainThreadAsync(() => Permissions.RequestAsync<Permissions.LocationWhenInUse>());
            }
            return status == PermissionStatus.Granted;
        }

        /// <summary>
        /// Tells the user the location is needed, with a way to the app settings.
        /// </summary>
        public static void ShowLocationRequiredMessage()
        {
            var activity = CrossCurrentActivity.Current.Activity;
            if (activity == null)
                return;

            Config_And.ShowAlertViewWithButtons(activity, null, "enable_gps_message".t(), "ok".t(), null, "settings".t(), () =>
            {
                CrossPermissions.Current.OpenAppSettings();
            });
        }
    }
}
