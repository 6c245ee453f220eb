/*
 * Reads image dimensions from encoded bytes without decoding the pixels. It then decodes the
 * largest image that fits in memory by doubling the sample size after each OutOfMemoryError.
 */
using System;
using Android.Graphics;
using Java.Lang;

namespace PribeNia.Android.Utils
{
    public static class BitmapUtils
    {
        public static (int, int)? GetBitmapSize(byte[] bytes)
        {
            if (bytes == null)
                return null;

            // InJustDecodeBounds makes the decoder fill OutWidth and OutHeight without building a
            // bitmap.
            var options = new BitmapFactory.Options { InJustDecodeBounds = true };
            BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length, options);
            
            return options == null ? null : new ValueTuple<int, int>?((options.OutWidth, options.OutHeight));
        }

        public static Bitmap DecodeBitmapLargestPossible(byte[] bytes)
        {
            var size = GetBitmapSize(bytes);

            if (!size.HasValue)
                return null;

            var (width, height) = size.Value;

            var sampleSize = 1;
            // Tries sample sizes 1, 2, 4 and so on while they stay below the smaller side; for a
            // 1000 by 600 image that goes up to 512. If that side is 1 or less, the loop never
            // runs and null comes back.
            while (sampleSize < System.Math.Min(width, height))
                try
                {
                    return BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length, new BitmapFactory.Options
                    {
                        InSampleSize = sampleSize,
                    });
                }
                catch (OutOfMemoryError)
                {
                    sampleSize *= 2;
                }

            return null;
        }
    }
}
