/*
 * Converts between density-independent pixels and physical pixels using the display metrics of the
 * current activity, so an activity must be available; DpToPx rounds through Convert.ToInt32 while
 * PxToDp truncates toward zero.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace PribeNia.Essentials.Extensions
{
    public static class AndroidExtensions
    {
        public static int DpToPx(this int dp)
        {
            var resources = PribeNia.Essentials.Platform.CurrentPlatform.CurrentActivity.Resources;
            return Convert.ToInt32(Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, dp, resources.DisplayMetrics));
        }

        public static int PxToDp(this int px)
        {
            var resources = PribeNia.Essentials.Platform.CurrentPlatform.CurrentActivity.Resources;
            return (int)(px / resources.DisplayMetrics.Density);
        }
    }
}
