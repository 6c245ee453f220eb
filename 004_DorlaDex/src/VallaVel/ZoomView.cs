/*
 * Draws a magnifier: a ZoomItem carries a bitmap and a point, and ZoomView shows the bitmap around
 * that point at twice its size inside a circle pinned near the view's top-right corner, with a
 * crosshair on the point. Setting ZoomItem rebuilds the shader and its scale matrix, which OnDraw
 * then uses, and setting it to null makes the view draw only transparency.
 */
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.Util;
using Android.Views;

namespace VallaVel
{
    public class ZoomItem
    {
        public Bitmap image;
        public PointF pointF;

        public ZoomItem(Bitmap image, PointF pointF)
        {
            this.image = image;
            this.pointF = pointF;
        }
    }

    public class ZoomView : View
    {
        private ZoomItem _zoomItem;
        private Matrix matrix;
        private BitmapShader shader;
        private Paint shaderPaint;
        private Paint backgroundCirclePaint;
        private Paint blackFocusPaint;
        /// <summary>
        /// Distance, in pixels, from the right edge and from the top edge to the magnifier's
        /// centre.
        /// </summary>
        private int circleCenterTopRightMargin = 70.DpToPx();
        private int radius = 50.DpToPx();
        private int lineWidth = 20;

        public ZoomItem ZoomItem
        {
            set
            {
                // Resetting first keeps the 2x scale from compounding across successive updates.
                if (matrix != null)
                {
                    matrix.Reset();
                }
                _zoomItem = value;
                Invalidate();

                if (value == null)
                {
                    return;
                }

                shader = new BitmapShader(_zoomItem.image, Shader.TileMode.Clamp, Shader.TileMode.Clamp);

                // The matrix and both circle and line paints are created once and reused;
                // blackFocusPaint keeps Paint's default colour.
                if (matrix == null)
                {
                    matrix = new Matrix();
                    backgroundCirclePaint = new Paint();
                    backgroundCirclePaint.Color = Color.White;
                    blackFocusPaint = new Paint();
                    blackFocusPaint.StrokeWidth = 5;
                }

                shaderPaint = new Paint();
                shaderPaint.SetShader(shader);

                // Scaling about the touch point keeps that pixel fixed under the circle's centre
                // while its surroundings double in size.
                matrix.PostScale(2, 2, _zoomItem.pointF.X, _zoomItem.pointF.Y);
                shader.SetLocalMatrix(matrix);
                Invalidate();
            }
        }

        public ZoomView(Context context) : base(context)
        {
            Initialize();
        }

        //override the 3 constructor
        public ZoomView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public ZoomView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);

            if (shaderPaint != null && _zoomItem != null && _zoomItem.pointF != null)
            {
                // Moves the touch point to (Width - margin, margin); for example, with Width 1080,
                // margin 210 and point (400,600), the translation is (470, -390), so the circles
                // drawn at (400,600) appear at (870,210).
                canvas.Translate(Width - circleCenterTopRightMargin - _zoomItem.pointF.X, -(_zoomItem.pointF.Y - circleCenterTopRightMargin));
                canvas.DrawCircle(_zoomItem.pointF.X, _zoomItem.pointF.Y, radius + 10, backgroundCirclePaint);
                canvas.DrawCircle(_zoomItem.pointF.X, _zoomItem.pointF.Y, radius, shaderPaint);
                canvas.DrawLine(_zoomItem.pointF.X - lineWidth, _zoomItem.pointF.Y, _zoomItem.pointF.X + lineWidth, _zoomItem.pointF.Y, blackFocusPaint);
                canvas.DrawLine(_zoomItem.pointF.X, _zoomItem.pointF.Y - lineWidth, _zoomItem.pointF.X, _zoomItem.pointF.Y + lineWidth, blackFocusPaint);
            }
            else
            {
                // A null item or point leaves the view transparent, which hides the magnifier.
                canvas.DrawColor(Color.Transparent);
            }
        }
    }
}
