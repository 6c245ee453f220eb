/*
 * Asks for the device permissions needed to take or pick photos, then runs the caller's allowed or
 * denied callback. Each public method checks and, if needed, requests two permissions one after
 * another, then treats the outcome as granted only when both are Granted.
 */
using System.Threading.Tasks;
using System;
using Xamarin.Essentials;

namespace DorlaDex.Controls
{
    internal static class PhotoBundlePermissions
    {
        internal static async Task GetCameraAsync(Action onPermissionAllowedAction, Action onPermissionDeniedAction)
        {

            // Camera is asked first and storage second, and both requests always run, even when
            // the camera permission was refused.
            var cameraStatus = await CheckAndRequestPermissionAsync(new Permissions.Camera());
            var storageStatus = await CheckAndRequestPermissionAsync(new Permissions.StorageWrite());

            var permissionSucceeded = cameraStatus == PermissionStatus.Granted && storageStatus == PermissionStatus.Granted;

            if (!permissionSucceeded)
            {
                // With no denied callback, a refusal here throws instead of returning quietly,
                // while GetLibraryAsync just skips a null callback.
                if (onPermissionDeniedAction == null)
                    throw new Exception("You should call CrossPermissions.Current.OpenAppSettings()");

                onPermissionDeniedAction();
            }
            else
            {
                onPermissionAllowedAction?.Invoke();
            }
        }

        internal static async Task GetLibraryAsync(Action onPermissionAllowedAction, Action onPermissionDeniedAction)
        {
            var storageStatus = await CheckAndRequestPermissionAsync(new Permissions.Photos());
            var writeStatus = await CheckAndRequestPermissionAsync(new Permissions.StorageWrite());

            var permissionSucceeded = storageStatus == PermissionStatus.Granted && writeStatus == PermissionStatus.Granted;

            if (!permissionSucceeded)
            {
                onPermissionDeniedAction?.Invoke();
            }
            else
            {
                onPermissionAllowedAction?.Invoke();
            }
        }

        /// <summary>
        /// Prompts only when the current status is not Granted, so the user isn't asked again for a
        /// permission already held; the result is the checked status or the status returned by the
        /// request.
        /// </summary>
        internal static async Task<PermissionStatus> CheckAndRequestPermissionAsync<T>(T permission)
                where T : Permissions.BasePermission
        {
            var status = await permission.CheckStatusAsync();
            
            if (status != PermissionStatus.Granted)
                status = await permission.RequestAsync();
            
            return status;
        }
    }
}
