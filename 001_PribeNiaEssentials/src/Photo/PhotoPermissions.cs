/*
 * Checks the runtime permissions for the camera or the photo library, each paired with storage
 * write, and requests any that are not yet granted. It then runs the caller's granted or denied
 * callback. The callbacks run synchronously and are not awaited.
 */
using System;
using System.Threading.Tasks;

using PribeNia.Essentials.Extensions;

using Plugin.Media.Abstractions;
using Plugin.Permissions;

using Xamarin.Essentials;

namespace PribeNia.Essentials.Photo
{
    public static class PhotoPermissions
    {
        /// <summary>
        /// Both permissions are requested in turn, even when the first is refused. A refusal with
        /// no denial callback throws instead of returning quietly.
        /// </summary>
        internal static async Task GetCameraAsync(Action onPermissionAllowedAction, Action onPermissionDeniedAction)
        {
            var cameraStatus = await CheckAndRequestPermissionAsync(new Permissions.Camera());
            var writeStatus = await CheckAndRequestPermissionAsync(new Permissions.StorageWrite());

            if (cameraStatus != PermissionStatus.Granted || writeStatus != PermissionStatus.Granted)
            {
                    if(onPermissionDeniedAction is null)
                    {
                        throw new Exception("You should call CrossPermissions.Current.OpenAppSettings()");
                    }
                    onPermissionDeniedAction.Invoke();
                    return;
            }

            onPermissionAllowedAction?.Invoke();
        }

        /// <summary>
        /// Like the camera check, except that a refusal with no callback just returns.
        /// </summary>
        internal static async Task GetLibraryAsync(Action onPermissionAllowedAction, Action onPermissionDeniedAction)
        {
            var photoStatus = await CheckAndRequestPermissionAsync(new Permissions.Photos());
            var writeStatus = await CheckAndRequestPermissionAsync(new Permissions.StorageWrite());

            if (photoStatus != PermissionStatus.Granted || writeStatus != PermissionStatus.Granted)
            {
                onPermissionDeniedAction?.Invoke();
                return;
            }
            
            onPermissionAllowedAction?.Invoke();
        }

        /// <summary>
        /// Requests only when the current status is not granted, so a permission that is already
        /// granted shows no prompt; returns the final status.
        /// </summary>
        internal static async Task<PermissionStatus> CheckAndRequestPermissionAsync<T>(T permission)
            where T : Xamarin.Essentials.Permissions.BasePermission
        {
            var status = await permission.CheckStatusAsync();
            if (status != PermissionStatus.Granted)
            {
                status = await permission.RequestAsync();
            }

            return status;
        }

        /// <summary>
        /// Opens the app's system settings page, where the user can grant a refused permission.
        /// </summary>
        public static void OpenAppSettings()
        {
            CrossPermissions.Current.OpenAppSettings();
        }
    }
}
