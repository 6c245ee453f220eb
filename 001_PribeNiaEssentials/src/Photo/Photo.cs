/*
 * Gives static entry points for getting and editing photos. The two take methods first ask
 * PhotoPermissions for the permissions they need. When those are granted, they open the camera or
 * gallery through the media plugin and hand the resulting MediaFile to the caller's callback; when
 * they are refused, the denial callback runs instead. The two EditAsync overloads push a
 * PhotoCroppingPage onto the given navigation stack. The cropped JPEG bytes come back later
 * through the page's callback rather than as a return value, so the returned task completes once
 * the page is pushed.
 */
using System;
using System.Threading.Tasks;

using Plugin.Media;
using Plugin.Media.Abstractions;

using Xamarin.Forms;

namespace PribeNia.Essentials.Photo
{
    public static class Photo
    {
        /// <summary>
        /// Completes only after the permission checks and, when they are granted, after the capture
        /// ends and the callback has run. If camera or storage write is denied and there is no
        /// denial callback, the permission step throws and the exception propagates.
        /// </summary>
        public static async Task TakeFromCameraAsync(
            PhotoSize size = PhotoSize.Medium,
            int? maxWidthHeight = null,
            CameraDevice defaultCameraToOpen = CameraDevice.Rear,
            Action<MediaFile> onImageCapturedAction = null,
            Action onPermissionDeniedAction = null)
            {
                try
                {
                    Task captureTask = null;
                    await PhotoPermissions.GetCameraAsync(() => captureTask = ((Func<Task>)(async () => {
                        // GetCameraAsync takes an Action, so the capture task is kept and awaited
                        // below, letting exceptions thrown inside it reach this try block.
                        MediaFile result = await CrossMedia.Current.TakePhotoAsync(
                                        new StoreCameraMediaOptions()
                                        {
                                            PhotoSize = size,
                                            MaxWidthHeight = maxWidthHeight,
                                            DefaultCamera = defaultCameraToOpen,
                                            AllowCropping = false
                                        }
                                        );

                        // The callback receives whatever the plugin returns, passed on without any
                        // check.
                        onImageCapturedAction?.Invoke(result);

                    }))(), onPermissionDeniedAction
                    );
                    // captureTask stays null when permission was refused, because the lambda never
                    // ran.
                    if (captureTask != null) await captureTask;
                }
                catch(Exception ex)
                {
                    throw ex;
                }
            }

        /// <summary>
        /// Unlike the camera path, a refused permission with no denial callback returns without an
        /// error. compressionQuality goes straight to the plugin, and image metadata is kept.
        /// </summary>
        public static async Task TakeFromGalleryAsync(
            PhotoSize size = PhotoSize.Medium,
            int? maxWidthHeight = null,
            int compressionQuality = 100,
            Action<MediaFile> onImagePickedAction = null,
            Action onPermissionDeniedAction = null
            )
            {
                try
                {
                    Task pickTask = null;
                    await PhotoPermissions.GetLibraryAsync(() => pickTask = ((Func<Task>)(async () => {
                        // As with the camera, the pick task is kept and awaited below, so this
                        // method does not finish before the picker returns.
                        MediaFile result = await CrossMedia.Current.PickPhotoAsync(
                            new PickMediaOptions()
                            {
                                    PhotoSize = size,
                                    MaxWidthHeight = maxWidthHeight,
                                    SaveMetaData = true,
                                    CompressionQuality = compressionQuality,
                            });

                            onImagePickedAction?.Invoke(result);

                    }))(), onPermissionDeniedAction
                    );
                    if (pickTask != null) await pickTask;
                }
                catch(Exception ex)
                {
                    throw ex;
                }
            }

            /// <summary>
            /// Returns once the cropping page is pushed with animation; the crop result arrives
            /// only when the user taps Done there, through onImageCroppedAction.
            /// </summary>
            public static async Task EditAsync(
                INavigation navigationPage,
                string title,
                byte[] image,
                PhotoCropperCanvasView.CropStyle cropStyle,
                bool canRotate = true,
                int? initialWidth = null,
                float? aspectRatio = null,
                Action<byte[]> onImageCroppedAction = null)
            {
                // Checked before any navigation, so no page is pushed for a missing image.
                if (image == null) throw new NullReferenceException("LanlaVioMobile.PhotoBundle.Photo.Edit: image is null");
                try
                {
                    await navigationPage.PushAsync(
                        new PhotoCroppingPage(title, image, cropStyle, canRotate, initialWidth, aspectRatio, onImageCroppedAction),
                        true);
                }
                catch (Exception)
                {
                    throw;
                }
            }

            /// <summary>
            /// Same as the byte-array overload, except that the page decodes the photo from the
            /// MediaFile.
            /// </summary>
            public static async Task EditAsync(
                INavigation navigationPage,
                string title,
                MediaFile image,
                PhotoCropperCanvasView.CropStyle cropStyle,
                bool canRotate = true,
                int? initialWidth = null,
                float? aspectRatio = null,
                Action<byte[]> onImageCroppedAction = null
                )
            {
                if (image == null) throw new NullReferenceException("LanlaVioMobile.PhotoBundle.Photo.Edit: image is null");
                try
                {
                    await navigationPage.PushAsync(
                        new PhotoCroppingPage(title, image, cropStyle, canRotate, initialWidth, aspectRatio,  onImageCroppedAction),
                        true);
                }
                catch (Exception)
                {
                    throw;
                }
            }
    }
}
