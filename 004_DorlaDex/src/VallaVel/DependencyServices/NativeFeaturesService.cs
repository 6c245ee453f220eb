/*
 * Gives shared code Android image capture, a loading overlay and alert dialogs, all tied to the
 * CurrentActivity field. That field must be set before the image and alert methods are called, and
 * ShowLoaderOnMainThread does nothing without it. Image picks go to CropImageForFormsActivity
 * through a static TaskCompletionSource that the caller awaits. A missing permission is requested
 * first, and a grant makes the method call itself again. A refusal shows an alert with a link to
 * app settings and returns null.
 */
using DalviZo.Interfaces;
using DorlaDex;
using DorlaDex.Interfaces;
using Xamarin.Forms;
using Xamarin.Essentials;
using Plugin.Permissions;
using System.Collections.Generic;

using Application = Android.App.Application;
using Environment = Android.OS.Environment;
using Uri = Android.Net.Uri;
using AndroidHUD;
using System.Threading.Tasks;
using Google.Android.Material.Dialog;
using DalviZo;
using AndroidX.Fragment.App;
using Android.Content.PM;
using Android.Content;

[assembly: Xamarin.Forms.Dependency(typeof(VallaVel.DependencyServices.NativeFeaturesService))]
namespace VallaVel.DependencyServices
{
    public class NativeFeaturesService : INativeFeaturesService
    {
        public FragmentActivity CurrentActivity;

        public async Task<ImageFromNative> GetImageFromCamera()
        {
            List<string> storagePermissions = new List<string>()
            {
                Android.Manifest.Permission.ReadExternalStorage,
                Android.Manifest.Permission.WriteExternalStorage
            };
            // The crop screen opens only when all three permissions are already granted; if any is
            // missing, control goes to the request branch.
            if (CurrentActivity.CheckSelfPermission(Android.Manifest.Permission.Camera) == Permission.Granted &&
                CurrentActivity.CheckSelfPermission(Android.Manifest.Permission.ReadExternalStorage) == Permission.Granted &&
                CurrentActivity.CheckSelfPermission(Android.Manifest.Permission.WriteExternalStorage) == Permission.Granted)
            {
                // A new completion source is stored before the activity starts, so the activity
                // completes this call's task and not an earlier one. The await ends only when that
                // happens.
                CropImageForFormsActivity.PickImageTaskCompletionSource = new TaskCompletionSource<ImageFromNative>();

                Intent intent = new Intent(CurrentActivity, typeof(CropImageForFormsActivity));
                // The "library" extra is false here and true in the gallery path; that is the only
                // difference between the two launches.
                intent.PutExtra("library", false);
                CurrentActivity.StartActivity(intent);
                return await CropImageForFormsActivity.PickImageTaskCompletionSource.Task;
            }
            else
            {
                // Set only when the camera request is refused, so that a refusal returns null
                // without also asking for storage.
                bool errorOccurred = false;
                if (CurrentActivity.CheckSelfPermission(Android.Manifest.Permission.Camera) != Permission.Granted)
                {
                    PermissionStatus newStatus = await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.Camera>();
                    if (newStatus == PermissionStatus.Granted)
                    {
                        // The recursive call checks every permission again, so a storage
                        // permission that is still missing gets requested on that pass.
                        return await GetImageFromCamera();
                    }
                    else
                    {
                        // The alert's action opens the app settings page, where a permission
                        // refused for good can still be granted.
                        Config_And.ShowAlertView(null, AndroidUtils.T("camera_no_permission"), CurrentActivity,
                            () =>
                            {
                                Plugin.Permissions.CrossPermissions.Current.OpenAppSettings();
                            }, true);
                        errorOccurred = true;
                    }
                }
                
                if (errorOccurred)
                {
                    return null;
                }

                // Reached with camera access already held. Only storage-write is requested here,
                // and a grant re-enters the method to check all three permissions again.
                PermissionStatus newStatus2 = await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.StorageWrite>();
                if (newStatus2 == PermissionStatus.Granted)
                {
                    return await GetImageFromCamera();
                }
                else
                {
                    Config_And.ShowAlertView(null, AndroidUtils.T("storage_no_permission"), CurrentActivity,
                        () =>
                        {
                            Plugin.Permissions.CrossPermissions.Current.OpenAppSettings();
                        }, true);
                }
                return null;
            }
        }

        public async Task<ImageFromNative> GetImageFromGallery()
        {
            List<string> storagePermissions = new List<string>()
            {
                Android.Manifest.Permission.ReadExternalStorage,
                Android.Manifest.Permission.WriteExternalStorage
            };
            if (CurrentActivity.CheckSelfPermission(Android.Manifest.Permission.ReadExternalStorage) == Permission.Granted &&
                CurrentActivity.CheckSelfPermission(Android.Manifest.Permission.WriteExternalStorage) == Permission.Granted)
            {
                CropImageForFormsActivity.PickImageTaskCompletionSource = new TaskCompletionSource<ImageFromNative>();

                Intent intent = new Intent(CurrentActivity, typeof(CropImageForFormsActivity));
                intent.PutExtra("library", true);
                CurrentActivity.StartActivity(intent);
                return await CropImageForFormsActivity.PickImageTaskCompletionSource.Task;
            }
            else
            {
                // Follows the camera path with storage only: one request, a recursive retry on
                // grant, and otherwise an alert and null.
                PermissionStatus newStatus = await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.StorageWrite>();
                if (newStatus == PermissionStatus.Granted)
                {
                    return await GetImageFromGallery();
                }
                else
                {
                    Config_And.ShowAlertView(null, AndroidUtils.T("storage_no_permission"), CurrentActivity,
                        () =>
                        {
                            Plugin.Permissions.CrossPermissions.Current.OpenAppSettings();
                        }, true);
                }
                return null;
            }
        }

        public void ShowLoaderOnMainThread(string cancelActionTitle = null, System.Action cancelAction = null)
        {
            // A missing or finishing activity makes the call do nothing, so no overlay is shown on
            // a screen that is closing.
            if (CurrentActivity != null && !CurrentActivity.IsFinishing)
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    AndHUD.Shared.Show(CurrentActivity, cancelActionTitle, -1, MaskType.Black,
                        clickCallback: () =>
                        {
                            // Taps are ignored when there is no cancel action. When there is one,
                            // the overlay is hidden before the action runs.
                            if (cancelAction != null)
                            {
                                HideLoaderOnMainThread();
                                cancelAction?.Invoke();
                            }
                        });
                });
            }
        }

        public void HideLoaderOnMainThread()
        {
            // Dismissal is posted to the main thread and does not check CurrentActivity.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                AndHUD.Shared.Dismiss(null);
            });
        }

        public void ShowAlertView(string title, string message)
        {
            Config_And.ShowAlertView(title, message, CurrentActivity);
        }

        public void ShowAlertViewWithButtons(string title, string message, string leftButtonText, System.Action leftButtonAction, string rightButtonText, System.Action rightButtonAction, string middleButtonText = null, System.Action middleButtonAction = null)
        {
            // The right button pair is passed before the left pair, followed by the middle pair,
            // and the last flag is always false.
            Config_And.ShowAlertViewWithButtons(CurrentActivity, title, message, rightButtonText, rightButtonAction, leftButtonText, leftButtonAction, middleButtonText, middleButtonAction, false);
        }
    }
}
