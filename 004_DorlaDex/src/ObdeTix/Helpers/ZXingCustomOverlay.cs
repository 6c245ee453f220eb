using Android.Content;
using Android.Graphics;
using Android.Views;

namespace ObdeTix.Helpers
{
    /// <summary>
    /// Drawn over the camera preview while a code is scanned: a red line across the middle of the
    /// screen, where the code is to be held.
    /// </summary>
    public class ZXingCustomOverlay : View
    {
        public enum ScannerTargetType
        {
            Line
        }

        readonly ScannerTargetType _scannerTargetType;
        readonly Paint _targetPaint = new Paint { Color = Color.Red, StrokeWidth = 4, AntiAlias = true };

        public ZXingCustomOverlay(Context context, ScannerTargetType scannerTargetType) : base(context)
        {
            _scannerTargetType = scannerTargetType;
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);

            if (_scannerTargetType == ScannerTargetType.Line)
            {
                // The line spans the middle 80 % of the width, at half height.
                var y = Height / 2f;
                canvas.DrawLine(Width * 0.1f, y, Width * 0.9f, y, _targetPaint);
            }
        }
    }
}
