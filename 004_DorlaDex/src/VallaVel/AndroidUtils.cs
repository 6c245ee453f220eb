/*
 * Android helpers for a Xamarin.Forms app that look up string and drawable resources by name at
 * runtime through Resources.GetIdentifier, start activities for an in-app web view or an external
 * viewer, and resize, recompress or serialize bitmaps. Name lookups never throw for a missing
 * name; they fall back to a default string, the key itself, or null. The bitmap helpers catch any
 * exception and return the input image, or null for bytes. The T extensions use the application
 * context, so callers need no Context.
 */
using Android.Content;
using Android.Webkit;
using ObdeTix.Extensions;
using System;
using System.Linq;
using System.Text;
using Xamarin.Forms;

using Android.Graphics;

using Android.Graphics.Drawables;
using System.IO;
using Java.IO;
using Android.Hardware;
using Xamarin.Forms.Platform.Android;
using ZXing.Mobile;
using ZXing;
using Android.App;
using VallaVel.DependencyServices;
using AndroidHUD;
using Newtonsoft.Json;
using Plugin.CurrentActivity;

using Android.Net;
using File = Java.IO.File;
using Plugin.Permissions.Abstractions;
using Plugin.Media;
using Android.Provider;

namespace VallaVel
{
    public static class AndroidUtils
    {
        /// <summary>
        /// Get the localized label for a document gender code
        /// </summary>
        /// <param name="genderCode">Document Gender Code</param>
        /// <returns>Localized label</returns>
        public static string GetLabelFromGenderCode(Context context, string genderCode, bool part = false)
        {
            int resID = 0;
            // The part flag only chooses the key prefix; for code X it looks up
            // "document_part_label_X" instead of "document_label_X".
            if (part)
            {
                resID = context.Resources.GetIdentifier("document_part_label_" + genderCode, "string", context.PackageName);
            }
            else
            {
                resID = context.Resources.GetIdentifier("document_label_" + genderCode, "string", context.PackageName);
            }


            // GetIdentifier returns 0 when no string resource has that name, so an unrecognised
            // code falls back to the shared unknown label rather than throwing.
            if (resID != 0)
                return context.Resources.GetString(resID);

            return context.Resources.GetString(Resource.String.uknown);
        }

        /// <summary>
        /// Get an Android Drawable from an image name
        /// </summary>
        /// <param name="context">The application context</param>
        /// <param name="imageName">Image name</param>
        /// <returns></returns>
        public static Drawable GetDrawableFromImageName(Context context, string imageName)
        {
            // A null context or a blank name returns null before Resources is touched.
            if (context == null || string.IsNullOrWhiteSpace(imageName))
                return null;

            int resID = context.Resources.GetIdentifier(imageName, "drawable", context.PackageName);

            if (resID != 0)
                return context.GetDrawable(resID);


            return null;
        }

        /// <summary>
        /// Returns the localized string corresponding to the int passed
        /// </summary>
        /// <param name="strLoc"></param>
        /// <returns></returns>
        public static string T(this int strLoc) =>
                (Android.App.Application.Context.GetString(strLoc));

        /// <summary>
        /// Returns the localized string corresponding to the string passed
        /// </summary>
        /// <param name="strLoc"></param>
        /// <returns></returns>
        public static string T(this string strLoc)
        {
            // The argument is treated as a string resource name; if none matches, the text itself
            // is returned unchanged, so unlocalised strings pass through as they are.
            int resID = Android.App.Application.Context.Resources.GetIdentifier(strLoc, "string", Android.App.Application.Context.PackageName);

            if (resID == 0)
                return strLoc;

            return resID.T();
        }



        /// <summary>
        /// Launch the HorseWebviewActivity (activity with a WebView inside it)
        /// </summary>
        public static void OpenUrlInActivity(Context context, string title, string url, bool openUrlsInExternalBrowser = true)
        {
            var intent = new Intent(context, typeof(HorseWebviewActivity));
            // The three extras travel under these exact keys, so renaming one changes what the
            // receiving activity gets.
            intent.PutExtra("Title", title);
            intent.PutExtra("URL", url);
            intent.PutExtra("OpenUrlsInExternalBrowser", openUrlsInExternalBrowser);

            context.StartActivity(intent);
        }

        /// <summary>
        /// Open the service chosen by the user (eg Chrome browser) to see the content of url
        /// </summary>
        public static void OpenExternalUrl(Activity activity, string url)
        {
            var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
            // NewTask starts the chosen viewer in its own task.
            intent.AddFlags(ActivityFlags.NewTask);
            activity.StartActivity(intent);
        }

        public static Bitmap GetResizedBitmap(Bitmap image, int maxSize)
        {
            try
            {
                int width = image.Width;
                int height = image.Height;

                // Images already within the limit are returned as the same instance, never
                // upscaled or copied.
                if (width <= maxSize && height <= maxSize)
                {
                    return image;
                }

                // Landscape images fix width at maxSize: 4000x3000 with maxSize 1000 gives ratio
                // 1.333 and 1000x750. Portrait and square images fix height instead: 3000x4000
                // gives 750x1000.
                float bitmapRatio = (float)width / (float)height;

                if (bitmapRatio > 1)
                {
                    width = maxSize;
                    height = (int)(width / bitmapRatio);
                }
                else
                {
                    height = maxSize;
                    width = (int)(height * bitmapRatio);
                }

                return Bitmap.CreateScaledBitmap(image, width, height, true);
            }
            catch (Exception)
            {
                // Any failure leaves the caller with the original, unscaled bitmap.
                return image;
            }
        }

        public static Bitmap GetCompressedBitmap(Bitmap image, int quality)
        {
            try
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    // Compressing to JPEG and decoding it back keeps the dimensions but applies
                    // JPEG loss at the given quality; JPEG stores no alpha channel.
                    image.Compress(Bitmap.CompressFormat.Jpeg, quality, stream);

                    return BitmapFactory.DecodeByteArray(stream.ToArray(), 0, Convert.ToInt32(stream.Length));
                }
            }
            catch (Exception)
            {
                return image;
            }
        }

        public static byte[] GetBytesFromBitmap(Bitmap image)
        {
            try
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    // Quality 100 keeps the least JPEG loss; on failure the method returns null,
                    // so callers must check the result before using it.
                    image.Compress(Bitmap.CompressFormat.Jpeg, 100, stream);

                    return stream.ToArray();
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
