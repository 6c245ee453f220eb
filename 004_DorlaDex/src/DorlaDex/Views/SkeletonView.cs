using System.Threading;
using Xamarin.Forms;

namespace DorlaDex.Views
{
    public class SkeletonView : BoxView
    {
        private Timer _pulseTimer;

        public SkeletonView()
        {
            // Period 1200 ms equals the two 600 ms fades, so each tick runs one pulse.
            _pulseTimer = new Timer((t) =>
            {
                // Timer ticks arrive off the UI thread; animations start on it.
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.FadeTo(0.5, 600, Easing.CubicInOut).ContinueWith(x => {
                        this.FadeTo(1, 600, Easing.CubicInOut);
                    });
                });

            }, null, 0, 1200);
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            if (Parent == null)
                _pulseTimer.Change(Timeout.Infinite, Timeout.Infinite);
            else
                _pulseTimer.Change(0, 1200);
        }
    }
}
