/*
 * Crop screen that hands its result back through a static TaskCompletionSource. The caller sets
 * PickImageTaskCompletionSource, starts the activity and awaits the task, which completes with the
 * cropped image bytes or with null.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.OS;
using VallaVel;
using VallaVel.Usefull_Class;
using DorlaDex.Interfaces;

namespace VallaVel
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class CropImageForFormsActivity : CropImageActivity
    {
        public static TaskCompletionSource<ImageFromNative> PickImageTaskCompletionSource { set; get; }

        protected override void ShowImageInFragment()
        {
            // Return the bitmap
            try
            {
                // The cropped bitmap is passed to AndroidUtils with 1500 and then 75, turned into
                // bytes and wrapped as an ImageFromNative labelled document. Any exception
                // completes the task with null instead.
                var bitmap = imageViewToCrop.getCropImage();
                var resizedBitmap = AndroidUtils.GetResizedBitmap(bitmap, 1500);
                var compressedBitmap = AndroidUtils.GetCompressedBitmap(resizedBitmap, 75);
                var imageBytes = AndroidUtils.GetBytesFromBitmap(compressedBitmap);

                PickImageTaskCompletionSource.SetResult(new ImageFromNative(imageBytes, "document"));
            }
            catch (Exception)
            {
                PickImageTaskCompletionSource.SetResult(null);
            }

            Finish();
        }

        /// <summary>
        /// When Finish leads here, SetResult has already completed the task. TrySetResult then just
        /// returns false, where SetResult would throw.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Cancelled, refused or no picture: the caller gets null instead of waiting for ever.
            PickImageTaskCompletionSource?.TrySetResult(null);
        }
    }
}
