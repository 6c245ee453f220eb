/*
 * Pulses a box's opacity down to half and back every 1.2 seconds, using a timer that runs each
 * animation on the UI thread.
 */
using System.Threading;
using Xamarin.Forms;

namespace DorlaDex.Views
{
    public class SkeletonView : BoxView
    {
        public SkeletonView()
        {
            var ti = new Timer((t) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.FadeTo(0.5, 600, Easing.CubicInOut).ContinueWith(x => {
                        this.FadeTo(1, 600, Easing.CubicInOut);
                    });
                });

            }, null, 0, 1200);
        }
    }
}
